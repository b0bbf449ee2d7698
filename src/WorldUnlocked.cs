/*
 * Plays the new-world-unlocked screen when it starts. It reads the world's name and image key from
 * the shared values that a purchase stored, restarts the label's scale, alpha and position tweens,
 * moves the effect onto the 3D UI layer and plays a sound. ActionHideNewWorld leaves for the title
 * screen.
 */
using UnityEngine;

public class WorldUnlocked : ScreenBase
{
	public UILabel _lbNewWorldUnlockInfo;
	public TweenAlpha _twNewWorldUnlockAlpha;
	public TweenPosition _twNewWorldUnlockPos;
	public UITexture _txNewWorldUnlockImage;
	public GameObject _goNewWorldUnlockVFX;
	public float _fNewWorldUnlockTimer;
	
	private void Start()
	{
		OnNewWorldUnlocked();
	}
	
	void OnNewWorldUnlocked()
	{
		_lbNewWorldUnlockInfo.text = Localization.Get(scVars.sWorldUnlockedName) + "\n" + Localization.Get("STR_RESULTS_WORLDAVAIL");
		// Resetting before playing restarts each tween from its start, even if it ran earlier.
		_lbNewWorldUnlockInfo.GetComponent<TweenScale>().ResetToBeginning();
		_lbNewWorldUnlockInfo.GetComponent<TweenScale>().PlayForward();
		
		_twNewWorldUnlockAlpha.ResetToBeginning();
		_twNewWorldUnlockAlpha.PlayForward();
		
		_twNewWorldUnlockPos.ResetToBeginning();
		_twNewWorldUnlockPos.PlayForward ();	
		
		MoveToLayer(_goNewWorldUnlockVFX.transform, LayerMask.NameToLayer("3D UI"));
		
		// The image path is built from the preview key stored at purchase.
		_txNewWorldUnlockImage.mainTexture = (Texture2D)Resources.Load("Caves/UD/" + scVars.sWorldUnlockedImage);
		_txNewWorldUnlockImage.enabled = true;
		_txNewWorldUnlockImage.GetComponent<UITexture>().enabled = true;
		
		_fNewWorldUnlockTimer = 0.5f;
		
		SoundManager.PlaySfx("DE_Default/SFX/BDAud_Thaw");
	}
	
	/// <summary>
	/// Sets the layer on root and, recursively, on every descendant.
	/// </summary>
	void MoveToLayer(Transform root, int layer)
	{
		root.gameObject.layer = layer;
		
		for (int i =0; i < root.childCount; i++)
		{
			MoveToLayer(root.GetChild(i) , layer);
		}
	}
	
	void ActionHideNewWorld()
	{
		UIController.GetInstance().MoveForward("title");
	}
	
	void Update()
	{
	}	
	
}
