using System;
using UnityEngine;

namespace doodleRace
{
	/// <summary>
	/// Yes/no prompt of the race scene's pause menu. Panel's open/close use the garage's top bar, so
	/// both are replaced here.
	/// </summary>
	public class ConfirmationPanel : Panel
	{
		public enum ActionType
		{
			OK,
			Cancel
		}

		/// <summary>
		/// Raised after the panel has closed, with the button that closed it.
		/// </summary>
		public event Action<ActionType> onCloseEvent;

		public override void open()
		{
			gameObject.SetActive(true);
		}

		public override void close()
		{
			gameObject.SetActive(false);
		}

		public void okButtonClick()
		{
			closeWith(ActionType.OK);
		}

		public void cancelButtonClick()
		{
			closeWith(ActionType.Cancel);
		}

		private void closeWith(ActionType actionType)
		{
			close();

			if(onCloseEvent != null)
			{
				onCloseEvent(actionType);
			}

			SoundPlayer.instance.play("ButtonClick");
		}
	}
}
