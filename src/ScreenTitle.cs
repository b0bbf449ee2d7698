/*
 * Title screen that marks the next world select to fade in, then moves on at once unless the
 * Advert sibling shows a promo, whose end calls OnAdvertDone.
 */
using System;

public sealed class ScreenTitle : ScreenBase {
  void Start() {
    scVars.bFadeInOnWorldSelect = true;
    // show advert instead of level
    if( !transform.parent.FindChild("Advert").GetComponent<ZalnotiaAds>().ShowPromo(false) ) {
      MoveForward(string.Empty);
    }
  }

  public override void OnNetworkError(string reason, Action callback) {
  }

  public void OnAdvertDone() {
    MoveForward(string.Empty);
  }

}
