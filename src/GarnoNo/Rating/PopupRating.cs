namespace GarnoNo.Rating
{
	using GarnoNo.Popup;
	using UnityEngine.Events;

	/// <summary>
	/// Asks the player to rate the game. Only the OK button raises OnOkButtonPressed; closing the
	/// popup any other way raises nothing.
	/// </summary>
	public class PopupRating : PopupBase
	{
		public UnityAction OnOkButtonPressed;

		public void OnOkButtonTap()
		{
			if(OnOkButtonPressed != null)
				OnOkButtonPressed();

			Close();
		}

		public void OnCloseButtonTap()
		{
			Close();
		}
	}
}
