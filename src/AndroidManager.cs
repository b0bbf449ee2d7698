/*
 * Connects the game to the Android activity and turns payment results into in-game rewards. Awake
 * caches the current activity in a static field, and each public bridge method forwards one call
 * to that activity by Java method name, silently doing nothing off Android or before the activity
 * is found. A payment result arrives as a string in GetJavaResulte_DX, which stores it in the
 * static Resulte and runs UpdateData. UpdateData reads the product key saved under the "buyName"
 * preference, raises scVars flags or adds items to the root Inventory, then clears the result and
 * the key. A successful purchase creates the "isShowAD" preference, and the ad methods show
 * nothing once that key exists.
 */
using UnityEngine;

public class AndroidManager : MonoBehaviour{
	/// <summary>
	/// Shared by all instances and null until Awake runs on Android, which is why every bridge
	/// method checks it before calling.
	/// </summary>
	private static AndroidJavaObject _plugins;
	/// <summary>
	/// Holds the latest payment result string, and is reset to null once UpdateData has handled a
	/// matching result.
	/// </summary>
	public static string Resulte = "STATE_PENDING";
	/// <summary>
	/// Written only by GetJavaUI; nothing in this class reads it.
	/// </summary>
	public static string UIControl = "SECONDCHOOSE";
	private static AndroidManager _instance;
	
	/// <summary>
	/// Creates the instance on the first call and returns that same object on later calls.
	/// </summary>
	public static AndroidManager GetInstance(){
		
		if(_instance == null){
			_instance = new AndroidManager();		
		}
		return _instance;
	}
	
	private Inventory InventoryConnect;
	//获取插件的引用
	void Awake(){
		// AndroidJavaClass works only on an Android device, so on other platforms _plugins stays
		// null and every bridge call becomes a no-op.
		if(Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		// UnityPlayer's static currentActivity is the object that receives every later Java call
		// in this class.
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		_plugins = jc.GetStatic<AndroidJavaObject>("currentActivity");
		_plugins.Call("javaResluteFunc","aaaaaaaa");
	}
	
	void Start(){
		// Runs in Start so that Awake has already cached the activity before the pay check is
		// requested.
		GetJavaFuncCheckPay ();
		// The payment-success branch of UpdateData dereferences this, so it must be assigned
		// before a payment result is handled; it is found by the absolute path of a root object
		// named Inventory.
		InventoryConnect = GameObject.Find("/Inventory").GetComponent<Inventory>();
	}
	
	//应用版本支付功能
	//向Java传入支付费用
	public void GetJavaFunc(int num)
	{
		// If either guard fails, the order is dropped without an error, so the caller gets no sign
		// that no price was sent.
		if(Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		if(null == _plugins)
		{
			return;
		}
		//传入的是支付费用值
		_plugins.Call("OrderPrice",num);
		
		
	}
	
	
	//金立版本支付功能
	//向Java传入支付费用
	public void GetJavaFunc_JinLi(int num)
	{
		// Differs from GetJavaFunc only in the Java method that receives the price.
		if(Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		if(null == _plugins)
		{
			return;
		}
		//传入的是支付费用值
		_plugins.Call("OrderPrice_JL",num);
	}
	
	//4399版本支付功能
	//向Java传入支付费用
	public void GetJavaFunc_4399(int num)
	{
		if(Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		if(null == _plugins)
		{
			return;
		}
		//传入的是支付费用值
		_plugins.Call("Mi_Pay",num);
	}
	
	//华为sdk接入
	//向java传入华为的登录
	public void GetJavaFuncLogin(){
		if(Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		if(null == _plugins)
		{
			return;
		}
		// Takes no arguments; any login outcome is left to the Java side.
		_plugins.Call("HuaWweiLogin");
	}
	
	//华为支付的关键点，确定是否已经支付
	public void GetJavaFuncCheckPay(){
		if(Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		if(null == _plugins)
		{
			return;
		}
		_plugins.Call("checkPay");
	}
	

	
	
	//华为支付结果值的返回方法
	public void GetJavaResulte_DX(string strJavaresult)
	{
		
			// The stored string is compared by value with scVars.buyOK and scVars.payOK; any other
			// value stays in Resulte and grants nothing.
			Resulte = strJavaresult;
			UpdateData();
	}
	
	//调用java值，控制游戏UI是否隐藏的方法 
	public void GetJavaUI(string uiChoose){
		UIControl = uiChoose;
	}

	
	//分析支付的结果值，不同关卡不同商品对应的结果
	//从而让不同物品的数目发生变化
	private void UpdateData(){
		
		//支付成功获得的计费点
		if(Resulte == scVars.buyOK)
		{
			//支付成功后，去掉相应的广告
			if(!PlayerPrefs.HasKey("isShowAD"))
			{
				// Only the key's existence matters, because the ad methods test HasKey and never
				// read the "AD" value.
				PlayerPrefs.SetString("isShowAD", "AD");
			}
			//关闭维多利亚面板
			PayScript.isClosePayPanel = true;
			// The product key comes from PlayerPrefs, not from scVars.buyName, and a key that
			// matches no case still closes the panel and clears the result.
			string buyName = PlayerPrefs.GetString("buyName");
			// In this branch each product only raises a flag in scVars, so granting the goods is
			// left to whatever code reads those flags.
			switch(buyName){
			case "20yuanCJLB":   							//超值礼包
				scVars.isCZLBBuyOk = true;
				break;
			
			case "30yuanVIPLB": 								//特价VIP礼包 
				
				scVars.isVIPBuyOk = true;
				break;
			
			case "6yuanHJ": 						//6元，60晶钻
				scVars.isBuyOk = true;
				break;
			
			case "10yuanHJ": 						//10元，1088晶钻
				
				scVars.isShiYuanBuyOk = true;
				break;

		    case "15yuanHJ": 						//15元，180晶钻
				scVars.isShiWuBuyOk = true;
				break;

		    case "20yuanHJ": 						//20元，1688晶钻
				scVars.isErShiBuyOk = true;
				break;

			case "30yuanHJ": 						//30元，400晶钻
				scVars.isSanShiBuyOk = true;
				break;

		    case "30yuanHJGift": 					//特价礼包 30元，400晶钻
				scVars.isSanShiBuyGiftOk = true;
				break;

		    case "8yuantili": 							//体力礼包
				scVars.isTiLiBuyOk = true;
				break;
			
			case "8yuanQuanBuTilLi": 					//全部体力
				scVars.isWXTLBuyOk = true;
				break;

			case "10yuanQuanBuGuanQia": 				//全部关卡
				scVars.isQUGQBuyOk = true;
				break;
			
			case "30yuanVIPLBM": 							//特价VIP礼包1
				scVars.isTSVIPBuyOk = true;
				break;
			
			case "20yuantCZLBM": 							//特价超值礼包1
				scVars.isTSZJLBBuyOk = true;
				break;

			case "Reborn":								//复活回合
				scVars.isBuyReborn = true;
				break;

		    case "NewPalyerGift":						//新手礼包 
				scVars.isBuyNewPayerGift = true;
				break;

			case "SixYuanGift":							//六元礼包
				scVars.IsBuySixYuanGift = true;
				break;

			case "Dynamite":
				scVars.isDynamite = true;
				break;
			case "StopTime":
				scVars.isStopTime = true;
				break;
			case "Score2x":
				scVars.isScore2x = true;
				break;
		    case "FreeFloat":
				scVars.isFreeFloat = true;
				break;
			}
			// Clearing the result and overwriting "buyName" with "Null" means a repeated callback
			// for the same order matches no case, so nothing is granted twice.
			Resulte = null;
			scVars.buyName = null;
			PlayerPrefs.SetString("buyName", "Null");
		}

		//支付成功之后，接收自己定义的支付结果值
		if(Resulte == scVars.payOK)
		{
			//支付成功后，去掉相应的广告
			if(!PlayerPrefs.HasKey("isShowAD"))
			{
				PlayerPrefs.SetString("isShowAD", "AD");
			}
			//关闭维多利亚面板
			PayScript.isClosePayPanel = true;
			string buyName = PlayerPrefs.GetString("buyName");
			switch(buyName){
			case "20yuanCJLB":  							//超值礼包
				
				//指定充值礼包特效
				Umeng.GA.Pay(20, Umeng.GA.PaySource.YDMG, "chaozhilibao", 1);
				
				InventoryConnect.AddItem(TileId.StopTime,2);	//2个停一轮
				InventoryConnect.AddItem(TileId.Score2x,2);		//2个双倍积分
				InventoryConnect.AddItem(TileId.Dynamite,3);	//3个炸弹
				InventoryConnect.AddItem(TileId.FreeFloat,3);	//3个自由浮动
				InventoryConnect.AddItem(TileId.Premium,100);	//100晶钻
				
				// Flushes the preferences to disk at once; the plain gem cases below do not call
				// Save here.
				PlayerPrefs.Save();
				break;
			
			
			case "30yuanVIPLB":								//28.8特价VIP礼包
				
				//获得VIP礼包
				PlayerPrefs.SetInt("StaminaMax",123);
				//设置vip界面增加一个图标显示
				StorePanel.getVip = true;
				InventoryConnect.AddItem(TileId.StopTime,3);	//3个停一轮
				InventoryConnect.AddItem(TileId.Score2x,3);		//3个双倍积分
				InventoryConnect.AddItem(TileId.Dynamite,5);	//5个炸弹
				InventoryConnect.AddItem(TileId.FreeFloat,3);	//3个自由浮动
				InventoryConnect.AddItem(TileId.Premium,100);	//100晶钻
				
				PlayerPrefs.Save();
				break;
			
		    case "6yuanHJ":							//6元礼包			
				InventoryConnect.AddItem(TileId.Premium,60);	//60晶钻				
				// GetInt returns 0 for a missing key, so a stored "_Premium" of 40 becomes 100,
				// and a missing one becomes 60.
				PlayerPrefs.SetInt("_Premium",PlayerPrefs.GetInt("_Premium")+60);			
				break;
			
		    case "10yuanHJ":						//10元礼包			
				InventoryConnect.AddItem(TileId.Premium,1088);	//1088晶钻				
				PlayerPrefs.SetInt("_Premium",PlayerPrefs.GetInt("_Premium")+1088);				
				break;
			
			case "15yuanHJ":						//15元礼包
				
                InventoryConnect.AddItem(TileId.Premium,180);    //180个晶钻
				PlayerPrefs.SetInt("_Premium",PlayerPrefs.GetInt("_Premium")+180);
				break;
			
			case "20yuanHJ":						//20元礼包

				InventoryConnect.AddItem(TileId.Premium,1688);	//1688个晶钻
                PlayerPrefs.SetInt("_Premium",PlayerPrefs.GetInt("_Premium")+1688);
				break;

			case "30yuanHJ":						//30元礼包	
				
				InventoryConnect.AddItem(TileId.Premium,400);	//400个晶钻				
				PlayerPrefs.SetInt("_Premium",PlayerPrefs.GetInt("_Premium")+400);
				break;
			
			case "30yuanHJGift":					//特价礼包，30元礼包
				
				scVars.isSanShiBuyGiftOk = true;
				break;
			
			case "8yuantili":							//体力礼包
				scVars.isTiLiBuyOk = true;
				break;
			
			case "8yuanQuanBuTilLi":							//全补体力
				scVars.isWXTLBuyOk = true;
				break;
			
			case "10yuanQuanBuGuanQia":						//全部关卡
				scVars.isQUGQBuyOk = true;
				break;
			
			case "30yuanVIPLBM":								//刷新礼包1
				scVars.isTSVIPBuyOk = true;
				break;
			
			case "20yuantCZLBM":									//刷新豪华礼包1
				scVars.isTSZJLBBuyOk = true;
				break;
			
			case "Reborn":									//复活回合
				scVars.isBuyReborn = true;
				break;
			
			case "NewPalyerGift":							//新手礼包
				// Grants nothing in this branch, whereas the buyOK branch sets
				// scVars.isBuyNewPayerGift.
				break;
				
			case "SixYuanGift":								//六元礼包
				
				InventoryConnect.AddItem(TileId.StopTime,1);		//1个停一轮
				InventoryConnect.AddItem(TileId.Score2x,1);			//1个双倍积分
				InventoryConnect.AddItem(TileId.Dynamite,2);		//2个炸弹
				InventoryConnect.AddItem(TileId.FreeFloat,1);		//1个自由浮动
				
				// Adds stamina straight to the preference, so a stored value of 12 becomes 42.
				PlayerPrefs.SetInt("_Stamina", PlayerPrefs.GetInt("_Stamina")+30);	//30点体力
				
				PlayerPrefs.Save();
				break;
			}
			Resulte = null;
			scVars.buyName = null;
			PlayerPrefs.SetString("buyName", "Null");
		}		
	}	
				
	/// <summary>
	/// 更多游戏
	/// 退出游戏
	/// </summary>

	public void ExitGame(){
		if(Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		if(null == _plugins)
		{
			return;
		}
		//传递退出动作
		_plugins.Call("Exitgame",1);
	}
	
	public void MoreGame(){
		if(Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		if(null == _plugins)
		{
			return;
		}

		_plugins.Call("MoreGames","moregame----------------------------------------------------------");
	}
	
	public void ShowAD(){
		if(Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		if(null == _plugins)
		{
			return;
		}
		// Ads are suppressed for good once any purchase has created "isShowAD"; this check is the
		// same in every ad method below.
		if(!PlayerPrefs.HasKey("isShowAD"))
		{
			_plugins.Call("showAD");
		}
	}

	public void ShowAD_1(){
		if(Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		if(null == _plugins)
		{
			return;
		}
		if(!PlayerPrefs.HasKey("isShowAD"))
		{
			_plugins.Call("showAD1");
		}
	}

	
	public void ShowAllScreenAD(){
		if(Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		if(null == _plugins)
		{
			return;
		}
		if(!PlayerPrefs.HasKey("isShowAD"))
		{
			_plugins.Call("showAllAD");
		}
	}
	public void ShowBannerAD(){
		if(Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		if(null == _plugins)
		{
			return;
		}
		if(!PlayerPrefs.HasKey("isShowAD"))
		{
			_plugins.Call("showBannerAD");
		}
	}
	public void CloseBannerAD(){
		if(Application.platform != RuntimePlatform.Android)
		{
			return;
		}
		if(null == _plugins)
		{
			return;
		}
		if(!PlayerPrefs.HasKey("isShowAD"))
		{
			_plugins.Call("closeBanner");
		}
	}

}
