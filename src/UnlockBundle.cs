/*
 * Shows a bundle-unlocked popup. SetInfo loads the bundle's preview from Resources, fills the
 * localized message, plays two sounds and takes window focus. ActionBack returns focus, unloads
 * the popup, hides it and frees the texture.
 */
using UnityEngine;

public sealed class UnlockBundle : MonoBehaviour
{
	public UITexture Texture;
	public UILabel MainText;

	public void SetInfo(string bundleID, string charm)
	{	
		BundlesInfo.BundleInfo	info = BundlesInfo.Load().GetBundle(bundleID);

		Texture.mainTexture = Resources.Load("UI/Preview/UD/" + info.fileName, typeof(Texture2D)) as Texture2D;
		string str = Localization.Get("STR_UNLOCKED_BUNDLE_MESSAGE");

		// The localized text is a format string: {0} takes the charm and {1} takes the localized
		// bundle name.
		MainText.text = string.Format(str,charm,Localization.Get(info.displayName));
		SoundManager.PlaySfx("DE_Default/SFX/BDGui_Applause");
		SoundManager.PlaySfx("UI/SFX/BDAud_Fanfare");
		InputCtrl.PushWindowFocus(this.transform);
	}
	
	public void ActionBack()
	{
		Debug.Log("-------------Finished--------------111222-----------");
		UIController.GetInstance().UnloadUnlockBundle();
		InputCtrl.PopWindowFocus(this.transform);
		gameObject.SetActive(false);
		if (null != Texture.mainTexture)
		{
			Resources.UnloadAsset(Texture.mainTexture);
			Texture.mainTexture = null;
		}
	}
	
}
