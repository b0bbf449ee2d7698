/*
 * Drives a full-screen fade sprite. SetToClear and SetToBlack set its alpha at once, while
 * FadeToBlack and FadeFromBlack restart the TweenAlpha components of group 0 or 1 on the same
 * object. IsFading reports true from the start of a fade until EndFade, which hands completion to
 * UIController, or until an instant set.
 */
using UnityEngine;

public sealed class ScreenScrim : MonoBehaviour
{
    private const int TweenGroupFadeToBlack = 0;
    private const int TweenGroupFadeFromBlack = 1;
    private bool _isFading = false;

    void Start()
    {
        gameObject.SetActive(true);
    }

    public void SetToClear()
    {
        gameObject.SetActive(true);

        UISprite sprite = GetComponent<UISprite>();

        sprite.alpha = 0.0f;
        _isFading = false;
    }

    public void SetToBlack()
    {
        gameObject.SetActive(true);

        UISprite sprite = GetComponent<UISprite>();

        sprite.alpha = 1.0f;
        _isFading = false;
    }

    /// <summary>
    /// Enables and restarts only the tweens in the chosen group and disables the rest, so the two
    /// fade directions never run together.
    /// </summary>
    void InitializeFade(int group)
    {
        TweenAlpha[] tweens = GetComponents<TweenAlpha>();
        for (int i = 0; i < tweens.Length; ++i)
        {
            if (tweens[i].tweenGroup == group)
            {
                tweens[i].enabled = true;
                tweens[i].ResetToBeginning();
                tweens[i].PlayForward();
            }
            else
            {
                tweens[i].enabled = false;
            }
        }
        _isFading = true;
    }

    public void FadeToBlack()
    {
        gameObject.SetActive(true);
        InitializeFade(TweenGroupFadeToBlack);
    }

    public void FadeFromBlack()
    {
        gameObject.SetActive(true);
        InitializeFade(TweenGroupFadeFromBlack);
    }

    public void EndFade()
    {
        gameObject.SetActive(true);
        UIController.GetInstance().EndFade();
        _isFading = false;
    }

    public bool IsFading()
    {
        return _isFading;
    }

    public float GetOpacity()
    {
        UISprite sprite = GetComponent<UISprite>();
        return sprite.alpha;
    }
}
