using UnityEngine;
using System.Collections;

/// <summary>
/// Works out how many seconds have passed since the last stored online time.
/// </summary>
public class showTime : MonoBehaviour {
	private int currentSecond;
	private string fnowTime;
	private string lastTime;
	private double subTime;
	


	private int maxSecond = 119;
	private int addIntents;
	private int infinite;
	//文本 暂时为空
	private string serviceTime = string.Empty;
	private int currentIntents = 30;
	private int maxIntents = 30;

	// Use this for initialization
	void Start () {
				//获取存储的体力值，获取不到的话默认为30
				currentIntents = PlayerPrefs.GetInt ("_Stamina", currentIntents);
				// 开始从网络读取系统时间
				StartCoroutine (getServerDate (serviceTime));
	  			// 服务器时间读取后的处理从update中移动到这里。		
				if (infinite == 0) {
						//获取服务器当前时间
						if (serviceTime == string.Empty) {
								// The H format gives an unpadded 24-hour hour. These strings are
								// later read by DateTime.Parse, so keep them parseable in the
								// device culture. For example, "2000-01-01 9:58:00" to "2000-01-01
								// 10:00:00" is 120 seconds.
								fnowTime = System.DateTime.Now.ToString ("yyyy-MM-dd H:mm:ss"); // DateTime.Now 程序执行到此处时的系统时间
						} else {
								fnowTime = serviceTime;
						}
						//获取存储的最后在线时间，获取不到的话默认为当前系统时间
						lastTime = PlayerPrefs.GetString ("lastTime", System.DateTime.Now.ToString ("yyyy-MM-dd H:mm:ss"));
						
						//将之前的最后在线时间存储为前次登录时间
						PlayerPrefs.SetString ("lastTimes", lastTime);
						//将当前时间设置为最后在线时间
						PlayerPrefs.SetString ("fnowTime", fnowTime);
						//计算最后在线时间和当前时间的差值
						subTime = System.DateTime.Parse (fnowTime).Subtract (System.DateTime.Parse (lastTime)).TotalSeconds;
				} 
				
	}
    
	
	
	// Update is called once per frame
	void Update () {
		
	}

  // 向服务器请求当前时间的协程
  //参数为文本string
	//服务器大约10秒失联，所以体力恢复时不能直接读服务器时间
IEnumerator getServerDate(string _result)
	{

    	   // url for HTTP request
	    string url = "http://rank.example:8090/HuocheRank/TimeNow";

        // Yielding on this WWW waits for the request to finish. A null error means it succeeded.
        WWW getData = new WWW( url );
        // yield return the data
        yield return getData;
  
        // if the requset didn't fail...
         if ( getData.error == null ) {

           //结果转换为string
           serviceTime =  getData.text;     


         } else
         {
           serviceTime = string.Empty;
          Debug.Log("联网失败！");
         }


  }
}
