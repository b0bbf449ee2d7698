using UnityEngine;

/// <summary>
/// One row of the stats screen: the charm collection for a cave or a character skin, with the
/// charms collected out of those needed.
/// </summary>
public sealed class StatContainer : MonoBehaviour
{
	public UISprite Charm;
	public UILabel RewardName;
	public UILabel Count;
	public GameObject Unlocked;

	public void SetCollection(int index, string reward)
	{
		GachaManager gacha = GachaManager.GetInstance();
		MysteryBox.CharmInfo info = gacha.GetInfoForReward(reward);

		gameObject.name = "Stat Container " + index;

		string charmId;
		int section;
		int percent;
		bool bUnlocked = gacha.IsRewardUnlocked(reward, out charmId, out section, out percent);

		Charm.spriteName = info.iconname;
		Count.text = section.ToString() + "/" + info.totalAvailable.ToString();
		Unlocked.SetActive(bUnlocked);

		if (0 != (info.type & MysteryBox.BoxAttribute.UNLOCKCAVE))
		{
			RewardName.text = Localization.Get(WorldsInfo.Load().GetCaveInfo(reward).displayName);
		}
		else
		{
			RewardName.text = Localization.Get(CharacterManager.GetInstance().GetInfo(reward).displayName);
		}
	}
}
