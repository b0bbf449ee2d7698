/*
 * Keeps one scene-wide manager of the selected character. Awake enforces a single instance, Start
 * loads the character list and restores the saved choice, and every change is written to the
 * "Character" preference. The list-backed members can only be used after Start has run.
 */
using UnityEngine;

public class CharacterManager : MonoBehaviour {
	private int _curCharacterIndex = 0;
	
	private string _curCharacterID;
	private Character _characterList;
	private static CharacterManager _instance;
	
	// constructor
	protected CharacterManager () { }
	
	public string CharacterID {
		get{ return _curCharacterID; }
		set{ SetCurCharacter(value);}
	}
	public Character CharacterList {
		get{ return _characterList; }
	}
	public Character.CharacterInfo CurCharacterInfo{
		get {return _characterList.characters[_curCharacterIndex];}
	}
	
	public int CurrentCharacterIndex{
		get { return _curCharacterIndex; }
	}
	
	/// <summary>
	/// Stored in PlayerPrefs as 1 or 0, and read as false when the key has never been set.
	/// </summary>
	public bool NewCharacterAvailable {
		set {
			PlayerPrefs.SetInt( "NewCharacterAvailable", value ? 1 : 0 ); 
		} 
		get { 
			if ( PlayerPrefs.HasKey( "NewCharacterAvailable" ) ) {
				return PlayerPrefs.GetInt( "NewCharacterAvailable" ) != 0;
			}
			return false;
		}
	}
	
	public static CharacterManager GetInstance()
	{
		return _instance;
	}

	protected void Awake()
	{
		// A second manager destroys its whole GameObject, so the first one stays the instance that
		// GetInstance returns.
		if(_instance != null && _instance != this){
			Destroy(this.gameObject);
			return;
		}
		_instance = this;
	}
	
	void Start () {
		_characterList = Character.Load();
         
		if(PlayerPrefs.HasKey("Character")){
			_curCharacterID = PlayerPrefs.GetString("Character");
			// A saved ID that is not in the list gives index 0, but _curCharacterID still holds
			// the unknown ID.
			_curCharacterIndex = CharIdToIndex(_curCharacterID);
		}else{
			Reset();
		}
	}

    void SetCurCharacter(string ID)
    {
        _curCharacterID = ID;
        PlayerPrefs.SetString("Character", ID);
        _curCharacterIndex = CharIdToIndex(ID);
    }
	
	int CharIdToIndex(string ID)
	{
		for(int i=0; i<_characterList.characters.Length; i++){
			if(ID == _characterList.characters[i].ID){
				return i;
			}
		}
		// An unmatched ID falls back to index 0 rather than failing.
		return 0; // default to first entry of list
	}
	
	public Character.CharacterInfo GetInfo(string ID)
	{
		for(int i=0; i<_characterList.characters.Length; i++){
			if(ID == _characterList.characters[i].ID){
				return _characterList.characters[i];
			}
		}
		return null;
	}
	
	public void Reset()
	{
        // Needs a non-empty character list, and it also saves the first character's ID as the
        // current choice.
        SetCurCharacter(_characterList.characters[0].ID);
	}

}
