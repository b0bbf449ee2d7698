using System;
using UnityEngine;
/// <summary>
/// リスナー(訂阅者):Aerivedへ送るイベントを管理
/// 監視したイベントが発生したらHandlerに通知
/// </summary>
public class MesManager : MonoSingletion<MesManager> {

    public event EventHandler<TaskEventArgs> checkEvent;
    
    /// <summary>
    /// メッセージを了受けったらi出席點名
    /// </summary>
    /// <param name="e"></param>
    public void Check(TaskEventArgs e) {

        // Listeners run synchronously in subscription order, and Check requires at least one
        // subscriber.
        checkEvent(this, e);  

    }

    

}
