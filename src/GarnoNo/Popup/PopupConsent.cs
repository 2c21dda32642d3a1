namespace GarnoNo.Popup
{
	using UnityEngine.Events;

	/// <summary>
	/// Asks for consent to personalised ads. Either button reports the answer and closes.
	/// </summary>
	public class PopupConsent : PopupBase
	{
		public UnityAction<bool> OnAnswer;

		public void OnAccept()
		{
			Answer(true);
		}

		public void OnDecline()
		{
			Answer(false);
		}

		void Answer(bool consent)
		{
			if(OnAnswer != null)
				OnAnswer(consent);

			Close();
		}
	}
}
