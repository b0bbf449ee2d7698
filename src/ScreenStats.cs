/*
 * Builds the charm stats screen. PopulateCharms, run from Start, adds one Stat Container panel to
 * the grid for each charm whose type unlocks a cave or a skin. The back button returns with
 * MoveBackward until OnDestroy unsubscribes it.
 */
using UnityEngine;

public sealed class ScreenStats : ScreenBase
{
    public UIGrid Grid;

    GameObject[] _panels;

    void Start()
    {
        PopulateCharms();
        InputCtrl.backPressedEvent += ActionBack;
    }

    void PopulateCharms()
    {
        GameObject prefab = (GameObject)Resources.Load("UI/Prefabs/Stat Container", typeof(GameObject));

        MysteryBox.CharmInfo[] charms = GachaManager.GetInstance().GetCharms();
        // Sized for every charm but filled only as far as the number of panels shown, so later
        // slots stay null. iPanel counts shown panels, giving SetCollection consecutive indices,
        // e.g. charms 0 and 2 qualifying get indices 0 and 1.
        _panels = new GameObject[charms.Length];

        int iPanel = 0;

        for (int c = 0; c < _panels.Length; ++c)
        {
            if ("Charm_TreasureMap" == charms[c].ID)
            {
                // AddChild instantiates a copy under the grid, leaving an empty spacer before the
                // treasure map's own entry; the temporary original is then destroyed.
                GameObject goBlank = new GameObject();
                NGUITools.AddChild(Grid.gameObject, goBlank);
                Destroy(goBlank);

            }

            bool bShowPanel = false;
            if (0 != (charms[c].type & MysteryBox.BoxAttribute.UNLOCKCAVE))
            {
                bShowPanel = true;
            }
            if (0 != (charms[c].type & MysteryBox.BoxAttribute.UNLOCKSKIN))
            {
                bShowPanel = true;
            }

            if (bShowPanel)
            {
                _panels[iPanel] = NGUITools.AddChild(Grid.gameObject, prefab);
                StatContainer sc = _panels[iPanel].GetComponent<StatContainer>();
                sc.SetCollection(iPanel, charms[c].reward);
                ++iPanel;
            }
        }
    }

    public override void OnNetworkError(string reason, System.Action callback)
    {
    }

    public void ActionBack()
    {
        MoveBackward();
    }

    public void ActionStore()
    {
        MoveForward("store");
    }

    public void ActionStaminaStore()
    {
        MoveForward("stamina");
    }

    void OnDestroy()
    {
        InputCtrl.backPressedEvent -= ActionBack;
    }
}
