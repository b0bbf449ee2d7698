/*
 * Shows a chest object and its labels at a point in the game world. Start hides them. SetPosition
 * converts the point to UI space, shows them, restarts the star particles, and plays each assigned
 * tween from its beginning. FinishAnimation hides them again and invokes Callback if one is set.
 */
using UnityEngine;

public sealed class TokenBubble : MonoBehaviour
{
	public UILabel							Number;
	public UILabel							X;
	
	public GameObject						goChestGeo;
	
	public TweenPosition					twMainPosition;
	public TweenScale 						twMainScale;
	
	public TweenRotation					twChestRotation;
	public TweenScale						twTextBounce;
	public ParticleSystem					ptChestStars;
	private Vector3 						_sourcePosition;

	public System.Action					Callback								{ get; set; }
	
	void Start ()
	{
		Number.enabled = false;
		X.enabled = false;
		goChestGeo.SetActive(false);
	}

	public void SetPosition (Vector2 newPosition)
	{
		Number.enabled = true;
		X.enabled = true;
		goChestGeo.SetActive(true);
		ptChestStars.Stop();
		ptChestStars.Play();
		_sourcePosition = newPosition;
		transform.position = UIController.GetInstance ().TransformGameWorldPositionToUIScreenPosition (_sourcePosition);
		if (twMainPosition != null){
			twMainPosition.from = transform.localPosition;
			// The bubble rises 200 local units from wherever the position conversion placed it.
			twMainPosition.to = transform.localPosition+Vector3.up*200;
			twMainPosition.ResetToBeginning ();
			twMainPosition.PlayForward ();
		}
		if (twMainScale != null){
			twMainScale.ResetToBeginning ();
			twMainScale.PlayForward ();
		}
		if (twChestRotation != null){
			twChestRotation.ResetToBeginning ();
			twChestRotation.PlayForward ();
		}
		if (twTextBounce != null){
			twTextBounce.ResetToBeginning ();
			twTextBounce.PlayForward ();
		}
	}
	
	public void FinishAnimation ()
	{
		Number.enabled = false;
		X.enabled = false;
		goChestGeo.SetActive(false);
		
		if (null != Callback) {
			Callback ();
		}
	}
}
