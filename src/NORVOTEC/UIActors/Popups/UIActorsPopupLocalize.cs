
/*
 * Localizes a popup from the title and content keys stored in its own data, once during Setup and
 * again whenever UpdateLocalization is called.
 */
namespace NORVOTEC.UIActors.Popups
{
	using Data.Popup;

	public class UIActorsPopupLocalize : Actor, ILocalization
	{
		public DataPopup dataPopup;
		
		protected override void Setup()
		{
			Add(dataPopup, StorageType.Global);
			UpdateLocalization();
		}

		public void UpdateLocalization()
		{
			dataPopup.title.text = ProcessingLocalization.Default.GetLocalStringByName(dataPopup.locTitle);
			dataPopup.content.text = ProcessingLocalization.Default.GetLocalStringByName(dataPopup.locContent);
		}
	}
}
