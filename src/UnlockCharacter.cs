/*
 * Shows a character-unlocked popup with a 3D model. Start takes window focus and hooks the back
 * button. SetInfo swaps the placeholder model for the unlocked character's prefab and fills the
 * message. ActionBack destroys the model and unloads the popup. OnDestroy releases focus and
 * unhooks the handler, which balances Start.
 */
using UnityEngine;

public sealed class UnlockCharacter : MonoBehaviour 
{
	public GameObject CharacterModel;
	public UILabel MainText;
	
	private string _characterID;
	private int _charIndex;

	private void Start()
	{
		InputCtrl.PushWindowFocus(transform);
		InputCtrl.backPressedEvent += ActionBack;
	}

	void ActionBack()
	{
		Debug.Log("-------------Finished--------------1111112-----------");
		Destroy(CharacterModel);
		UIController.GetInstance().UnloadUnlockCharacter();
	}
	
	public void SetInfo(string characterID, string charm)
	{
		_characterID = characterID;
		

		// The old model is kept so its position and rotation can place the new one before it is
		// destroyed.
		GameObject levelSelectCharacterOld = CharacterModel;
		Character.CharacterInfo info = CharacterManager.GetInstance().GetInfo(characterID);


		GameObject prefab = Resources.Load("DE_Default/Prefabs/" + info.prefab) as GameObject;

		Vector3 vPlayerPos = CharacterModel.transform.position;
		// Depth is fixed at 2 whatever the placeholder's z.
		vPlayerPos.z = 2f;
		
		CharacterModel = Instantiate(prefab, vPlayerPos, CharacterModel.transform.rotation) as GameObject;
		CharacterModel.transform.localScale = new Vector3(1.25f, 1.25f, 1.25f);
		
		// Children are moved as well, so the whole model renders on the 3D UI layer.
		MoveToLayer(CharacterModel.transform, LayerMask.NameToLayer("3D UI"));
		
		Animator animator = CharacterModel.GetComponentInChildren(typeof(Animator)) as Animator;
		animator.SetTrigger("CharacterSelect");

		if (levelSelectCharacterOld != null)
		{
			Destroy(levelSelectCharacterOld);
		}

		string str = Localization.Get("STR_UNLOCKED_CHAR_MESSAGE");
		MainText.text = string.Format(str,charm, Localization.Get(info.displayName));
		
		Character characterList = CharacterManager.GetInstance().CharacterList;
		// The first matching ID sets _charIndex; with no match it keeps its previous value.
		for (int i=0; i<characterList.characters.Length; ++i)
		{
			if (characterList.characters[i].ID == characterID)
			{
				_charIndex=i;
				break;
			}
		}
		
	}
	
	public void ActionSwitchCharacter()
	{
		// Makes the unlocked character current before closing.
		CharacterManager.GetInstance().CharacterID = _characterID; 
		ActionBack();
	}
	

	void MoveToLayer(Transform root, int layer)
	{
		root.gameObject.layer = layer;
		
		for (int i =0; i < root.childCount; i++)
		{
			MoveToLayer(root.GetChild(i) , layer);
		}
	}

	void OnDestroy()
	{
		InputCtrl.PopWindowFocus(transform);
		InputCtrl.backPressedEvent -= ActionBack;
	}
}
