using UnityEngine;

/// <summary>
/// Hints shown over play, one step at a time. Step n reads the Localization key textKey + "_" + n;
/// UIController.TriggerTutorial moves on, and past the last step the overlay goes.
/// </summary>
public class TutorialOverlay : MonoBehaviour
{
	public string textKey;
	public int numSteps = 1;
	public UILabel lbText;
	public GameObject goDPadHint;
	public GameObject goSlideHint;

	private int _step;

	void Start()
	{
		ShowStep();
	}

	public void ResetStep()
	{
		_step = 0;
		ShowStep();
	}

	public void Trigger()
	{
		_step++;
		if (_step >= numSteps)
		{
			UIController.GetInstance().UnloadTutorialOverlay();
		}
		else
		{
			ShowStep();
		}
	}

	public void SetupForVirtualDPadControls(bool dpadOnLeft)
	{
		goDPadHint.SetActive(true);
		goSlideHint.SetActive(false);
		UIController.FlipWidget(goDPadHint.GetComponent<UIWidget>(), dpadOnLeft);
	}

	public void SetupForSlideControls(bool dpadOnLeft)
	{
		goDPadHint.SetActive(false);
		goSlideHint.SetActive(true);
	}

	private void ShowStep()
	{
		lbText.text = Localization.Get(textKey + "_" + (_step + 1));
	}
}
