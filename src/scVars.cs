/// <summary>
/// Values shared between screens, the payment plugin's results and the tuning defaults.
/// </summary>
public static class scVars
{
	// 当前关卡（洞穴）名字，也是 "<name>Vit" 的前缀
	public static string sCurrentSceneName = string.Empty;
	/// <summary>
	/// Like every field in this class, this is static, so a value set on one screen survives scene
	/// loads and keeps it until code assigns it again or the app restarts.
	/// </summary>
	public static string sCurrentLevelName = string.Empty;

	// WorldInfo 购买后传给 WorldUnlocked 界面
	public static string sWorldUnlockedName = string.Empty;
	public static string sWorldUnlockedImage = string.Empty;

	// 支付
	public static string buyName = string.Empty;
	public static int payNumb = 0;
	/// <summary>
	/// These are static fields rather than constants, so code can reassign them at run time; they
	/// start with the values shown.
	/// </summary>
	public static string buyOK = "STATE_BUY_SUCCESS";		// 插件返回的计费成功值
	public static string payOK = "STATE_PAY_SUCCESS";		// 插件返回的支付成功值

	public static int gameLevel = 0;

	// 0 = none, 1 = chest, 2 = power-up
	public static int iRepositionShopForProduct = 0;

	// 第一次三星的奖励
	public static int iThreeStarReward = 10;
	public static int iThreeStaminaReward = 5;

	// video rewards
	public static int vid_rewardgold = 2;
	public static int vid_rewardchest = 1;
	public static int iVideoViewTimer = 300;	// seconds
	public static int iVideoViewLimit = 5;

	// interstitials
	public static int iAdvertMinLevl = 3;
	public static float fAdvertMinTime = 180f;
	/// <summary>
	/// Starts at zero on each launch; the minimum time above is kept apart from it, so this one is
	/// the value that changes during play.
	/// </summary>
	public static float fAdvertTimer = 0f;

	public static bool bNetworkErrorPopupVisible = false;
	public static bool bShowEvents = false;
	public static bool bFadeInOnWorldSelect = false;

	/// <summary>
	/// Starts null, so any reader must handle the case where no control has been stored yet.
	/// </summary>
	public static JoystickNav scLastActiveControl = null;

	// 支付成功标记，由 AndroidManager 设置
	public static bool isBuyOk = false;
	/// <summary>
	/// Each of these flags starts false and, being static, stays true once set, across scenes,
	/// until some code sets it back to false.
	/// </summary>
	public static bool isShiYuanBuyOk = false;
	public static bool isShiWuBuyOk = false;
	public static bool isErShiBuyOk = false;
	public static bool isSanShiBuyOk = false;
	public static bool IsBuySixYuanGift = false;
	public static bool isCZLBBuyOk = false;
	public static bool isVIPBuyOk = false;
	public static bool isSanShiBuyGiftOk = false;
	public static bool isTSVIPBuyOk = false;
	public static bool isTSZJLBBuyOk = false;
	public static bool isQUGQBuyOk = false;
	public static bool isWXTLBuyOk = false;
	public static bool isTiLiBuyOk = false;
	public static bool isBuyReborn = false;
	public static bool isBuyNewPayerGift = false;
	public static bool isDynamite = false;
	public static bool isStopTime = false;
	public static bool isScore2x = false;
	public static bool isFreeFloat = false;
}
