/*
 * Shows the current character's model on the world-complete screen and leaves for the title screen
 * on exit. Start finds the character-list index whose ID matches CharacterManager's current
 * character and passes it to ShowCharacter. ShowCharacter loads that prefab from Resources, places
 * it in front of the view, moves its whole hierarchy onto the "3D UI" layer and fires the
 * "CharacterSelect" animator trigger. Exit fades to black first, then destroys the model and moves
 * forward.
 */
using System;
using UnityEngine;

public sealed class ScreenWorldComplete : ScreenBase {
  private Character _characterList;
  public GameObject CharacterModel;
  public AudioSource sndSource;

  void Start() {
    _characterList = CharacterManager.GetInstance().CharacterList;

    int selectedIndex = -1;
    // selectedIndex stays -1 when no character matches. If several match, the last index wins.
    for (int i = 0; i < _characterList.characters.Length; i++)
    {
        if(IsCharacterSelected(_characterList.characters[i].ID))
        {
            selectedIndex = i;
        }
    }

    ShowCharacter(selectedIndex);

    sndSource.volume = SoundManager.GetSfxVolume();
  }

  private bool IsCharacterSelected(string id)
  {
      Character.CharacterInfo character = CharacterManager.GetInstance()
          .CurCharacterInfo;

      return id == character.ID;
  }

  public void ShowCharacter(int index)
  {
      
      Character.CharacterInfo info = _characterList.characters[index];

      GameObject prefab = Resources.Load("DE_Default/Prefabs/" + info.prefab)
          as GameObject;
      // Fixed placement: 0.1 up and 2 forward, tilted 3 degrees about X, then scaled 1.6 on every
      // axis.
      Vector3 position = new Vector3(0.0f, 0.1f, 2f);
      Quaternion rotation = new Quaternion();
      rotation.eulerAngles = new Vector3(3f, 0.0f, 0.0f);
      CharacterModel = Instantiate(prefab, position, rotation) as GameObject;
      CharacterModel.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);

      MoveToLayer(CharacterModel.transform, LayerMask.NameToLayer("3D UI"));

      Animator anim = (Animator)CharacterModel.GetComponentInChildren(typeof(Animator));
      anim.SetTrigger("CharacterSelect");
  }
  /// <summary>
  /// Recurses depth-first so every descendant, not only the root, moves to the layer.
  /// </summary>
  private void MoveToLayer(Transform root, int layer)
  {
      root.gameObject.layer = layer;
      for (int i = 0; i < root.childCount; i++)
      {
          Transform child = root.GetChild(i);
          MoveToLayer(child, layer);
      }
  }

  public override void OnNetworkError(string reason, Action callback) {
  }

  public void OnButtonExit() {
    // StartLoading is passed as the callback for when the fade finishes.
    UIController.GetInstance().FadeToBlack(StartLoading);
  }

  public void StartLoading() {
    Destroy(CharacterModel);
    MoveForward("title");
  }
}
