using UnityEngine;

public class TipsControl : MonoBehaviour 
{	
	GameObject tips;
	public GameObject _bg;
	public GameObject gift;
	// Use this for initialization
	void Start () {
		Time.timeScale = 1 ;
		tips = GameObject.Find ("tipsLabel");
		Invoke("SetGiftActive",1.5f);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}		
	void SetGiftActive()
	{
		_bg.SetActive (true);
		gift.SetActive (true);
		Time.timeScale =0.0F;//低于1为慢动作，高于1为快动作
	}
}
