/*
 * Prizes screen that goes back through its button or the back event and moves forward to the store
 * or stamina screens. The back subscription is added in Start and removed in OnDestroy.
 */
using UnityEngine;

public sealed class ScreenPrizes : ScreenBase
{
		private void Start()
		{
				InputCtrl.backPressedEvent += this.ActionBack;
		}

		public void ActionBack()
		{
				Debug.Log("-------------Finished--------------900-----------");
				MoveBackward();
		}

		public void ActionStore()
		{
				Debug.Log("-------------open------------------3-------------");
				MoveForward("store");
		}

		public void ActionStaminaStore()
		{
				MoveForward("stamina");
		}

		private void OnDestroy()
		{
				InputCtrl.backPressedEvent -= this.ActionBack;
		}
}
