/*
 * Draws one world's button on the world select screen and reacts to taps. SetWorld loads the
 * preview and picks one of three looks: unpurchased with a buy prompt, locked with the stars or
 * charms required, or open with the star count. Tapping a locked world opens the info popup with
 * this panel as its target, and that popup's Unlock call later switches the panel to the open
 * look. Tapping an open world passes its name and world number to the parent screen, so SetParent
 * must run first.
 */
using UnityEngine;

public sealed class WorldPanel : MonoBehaviour, IWorldPanel
{
	public UISprite Frame;
	public UISprite NewIndicator;
	public UISprite Locked;
	public UISprite LockedStar;
	public UISprite UnlockNowButton;
	public UILabel UnlockNowText;
	public UISprite Charm;
	public UILabel StarsRequired;
	
	public UITexture Preview;
	public UILabel Stars;
	public GameObject Stats;
	public GameObject TryBuy;
	public UILabel WorldName;
	public AudioClip AudioClipLocked;
	public AudioClip AudioClipSelect;
	
	/// <summary>
	/// The preview texture this panel loaded and owns; OnDestroy frees it.
	/// </summary>
	Texture2D _texture;
	CaveInfo _info;
	
	ScreenWorldSelect _parent;
	
	public bool _locked;
	bool _lastLocked;
	bool _purchased;
	int _required;
	int _collected;
	
	string _charmToUnlock = string.Empty;
	
	void Awake()
	{
		_texture = null;
	}
	
	void OnDestroy()
	{
		if (_texture != null)
		{
			// The texture reference is removed from the widget before the asset is unloaded.
			Preview.mainTexture = null;
			Resources.UnloadAsset(_texture);
			_texture = null;
		}
		
		_parent = null;
	}

	public void SetParent(ScreenWorldSelect parent)
	{
		_parent = parent;
	}
	
	public void SetWorld(CaveInfo info, bool locked, bool lastLocked, bool purchased, int starsWon, int starsTotal)
	{
		_info = info;
		_locked = locked;
		_lastLocked = lastLocked;
		_purchased = purchased;
		
		_texture = Resources.Load("Caves/UD/" + _info.preview, typeof(Texture2D)) as Texture2D;

		Preview.mainTexture = _texture;

		WorldName.text = Localization.Get(_info.displayName);
		
		// The purchase check comes first, so an unpurchased world shows the buy look even when it
		// is also locked.
		if (!_purchased)
		{
			Frame.spriteName="btn_level_gold";
			Locked.gameObject.SetActive(false);
			Stats.SetActive(false);
			TryBuy.SetActive(true);
			NewIndicator.gameObject.SetActive(false);
		}
		else if (_locked)	// THE WORLD IS LOCKED
		{
			Frame.spriteName="btn_level_locked";
			Locked.gameObject.SetActive(true);
			
			_required = _info.GetStarsRequired();
			// The default requirement is a star count checked against the player's total collected
			// stars.
			_collected = Controller.GetInstance().StarsCollected;
			
			StarsRequired.text = _required.ToString();
			Stats.SetActive(false);
			TryBuy.SetActive(false);
			NewIndicator.gameObject.SetActive(false);
			
			GachaManager instance = GachaManager.GetInstance();
			
			// For a gacha reward world, charm counts replace the star counts. For example, a charm
			// with totalAvailable 5 shows 5 with the charm icon in place of the star.
			if (instance.IsReward(info.name))
			{
				MysteryBox.CharmInfo charmInfo = instance.GetInfoForReward(info.name);
				_collected = instance.GetCharmsCollected(charmInfo.ID);
				_required = charmInfo.totalAvailable;
				StarsRequired.text = _required.ToString();
				Charm.spriteName = charmInfo.iconname;
				LockedStar.enabled = false;
				Charm.enabled = true;
				_charmToUnlock = charmInfo.ID;
			}
			else
			{
				Charm.enabled = false;
				_charmToUnlock = string.Empty;
			}
			
		}
		else 	// THE WORLD IS UNLOCKED // THE WORLD IS PURCHASED
		{
			Frame.spriteName="btn_level";
			Locked.gameObject.SetActive(false);
			Stats.SetActive(true);
			TryBuy.SetActive(false);
			Stars.text = starsWon.ToString()+"/"+starsTotal.ToString();
			// The new marker appears only while no stars have been won.
			NewIndicator.gameObject.SetActive(starsWon==0);
		}

	}
	
	public void ActionSelectWorld()
	{
		if (_locked)
		{
			NGUITools.PlaySound(AudioClipSelect, 1f, 1f);
			OnShowInfo();
		}
		else
		{
			NGUITools.PlaySound(AudioClipSelect, 1f, 1f);
			_parent.ActionWorldSelect(_info.name, _info.world);
		}
	}
	
	void OnShowInfo()
	{
		// Passes this panel as the target, so a purchase in the popup can call Unlock here.
		UIController.GetInstance().LoadWorldInfo(_info, _locked, _lastLocked, _charmToUnlock, _required, _collected, this);
	}
	
	public void Unlock()
	{
		_locked = false;
		_lastLocked = false;
		_purchased = true;
		
		// Show it like it was unlocked
		Frame.spriteName="btn_level";
		Locked.gameObject.SetActive(false);
		LockedStar.enabled = false;
		StarsRequired.enabled = false;
		Stats.SetActive(true);
		TryBuy.SetActive(false);
		// The star text is fixed at 0/60 rather than taken from the world's total.
		Stars.text = "0/60";
		NewIndicator.gameObject.SetActive(true);
	}
}
