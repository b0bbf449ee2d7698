/*
 * Sets its own object's active state from ShowWidgetOther when it starts.
 */
using UnityEngine;

public class AmazonOnly : MonoBehaviour 
{
	public bool ShowWidgetOther= false;
	public bool ShowWidgetAmazon = true;

	public bool DisableIfOneButton = true;
	
	public AmazonOnly() {}

	void Start()
	{
		this.gameObject.SetActive(ShowWidgetOther);
	}
}
