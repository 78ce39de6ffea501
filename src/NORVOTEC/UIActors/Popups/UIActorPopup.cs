/*
 * Registers its popup data and sets the popup's title and content to the localized strings for the
 * two keys the caller passes.
 */
namespace NORVOTEC.UIActors.Popups
{
	using Data.Popup;
	using UnityEngine;

	public class UIActorPopup : Actor
	{
		public DataPopup dataPopup;

		protected override void Setup()
		{
			Add(dataPopup, StorageType.Global);
		}

		public void UpdateLocalization(string locTitle, string locContent)
		{
			dataPopup.title.text = ProcessingLocalization.Default.GetLocalStringByName(locTitle);
			dataPopup.content.text = ProcessingLocalization.Default.GetLocalStringByName(locContent);
		}
	}
}
