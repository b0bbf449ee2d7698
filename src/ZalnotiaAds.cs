/*
 * Runs a full-screen promo with fades. ShowPromo or FadeIn turns the panels on and starts a
 * one-second fade from opaque. A user click calls HuaWeiLogin, which starts a fade-out only when
 * no fade is running. Update drives both fades each frame. When the fade-out ends, it tells the
 * title screen the advert is done, hides the panels, frees the sprite texture and deactivates
 * itself.
 */
using UnityEngine;

public sealed class ZalnotiaAds : ScreenBase
{
	public UISprite spFaderPanel;
	public GameObject goFaderPanel;
	public GameObject goArtPanel;
	public UITexture txArtwork;
	public GameObject goLogo;
	public UITexture txSprite;
	public UILabel lbMessage;
	public UILabel lbVersion;
	public GameObject[] goBanner;
	
	float	fTimer;
	float	fOverrideTimer;
	bool	bFadeIn;
	bool	bFadeOut;

	void Start()
	{
		goFaderPanel.SetActive(false);
		goArtPanel.SetActive(false);
		lbVersion.text = string.Empty;
	}
	
	public void FadeIn()
	{
		goFaderPanel.SetActive(true);
		goArtPanel.SetActive(true);
		fTimer = 1.0f;
		bFadeIn = true;
		bFadeOut = false;
		fOverrideTimer = 12f;
		
		spFaderPanel.alpha = 1f;
		// The shared fade scrim is made fully clear so only this panel's fader shows.
		UIController.GetInstance().goFadeScrim.GetComponent<UISprite>().alpha = 0f;
	}
	
	public void FadeOut()
	{
		fTimer = 1.0f;
		bFadeIn = false;
		bFadeOut = true;
		fOverrideTimer = 0f;
	}
	
	public bool ShowPromo(bool bShowBackgroundOnly = false)
	{
		bool bResult = false;
		
		txSprite.gameObject.SetActive(false);
		
		goFaderPanel.SetActive(true);
		goArtPanel.SetActive(true);
		txArtwork.alpha = 1f;
		FadeIn();
		bResult = true;
		return (bResult);
	}

	void OnUserClick()
	{
		HuaWeiLogin("go");
		Debug.Log("dianji===============");
	}
	
	public void HuaWeiLogin(string str)
	{
		// Ignored while either fade runs, so a click during the fade-in does nothing.
		if(!bFadeIn && !bFadeOut)
		{
			FadeOut();
		}
		Debug.Log("huawei==============="+str);
		
	}

	void Update () 
	{
		if(bFadeIn)		// Fade In
		{
			// Alpha follows the timer: 1 at the start and about 0.5 after half a second, then
			// pinned at 0 when the timer runs out.
			spFaderPanel.alpha = fTimer;
			fTimer -= Time.deltaTime;
			if (fTimer <= 0f)
			{
				bFadeIn = false;
				spFaderPanel.alpha = 0f;
			}
		}
		else if(bFadeOut)	// Fade Out
		{
			// Mirrors the fade-in: alpha rises from 0 to 1 as the timer runs from 1 down to 0.
			spFaderPanel.alpha = 1f - fTimer;
			fTimer -= Time.deltaTime;
			if (fTimer <= 0f)
			{
				// The title screen is found by name among this object's siblings.
				transform.parent.FindChild("Title Screen(Clone)").GetComponent<ScreenTitle>().OnAdvertDone();
				
				bFadeOut = false;
				goFaderPanel.SetActive(false);
				goArtPanel.SetActive(false);
				if (txSprite.mainTexture != null)
				{
					Resources.UnloadAsset(txSprite.mainTexture);
					txSprite.mainTexture = null;
				}
				txArtwork.mainTexture = null;
				gameObject.SetActive(false);
			}
		}
		else if (InputCtrl.GetButtonDown("OK"))
		{
			// While no fade runs, an OK press is consumed here.
			InputCtrl.Consume ("OK");
		}
		
		if (fOverrideTimer > 0f)
		{
			fOverrideTimer -= Time.deltaTime;
		}
	}
	
	

	
}
