/*
 * Registers story-start data and, once during Setup, sets each content text to the localized
 * string found by that entry's content_id.
 */
using QuickEngine.Extensions;

namespace NORVOTEC.UIActors.Solitaire
{
	using Data.Solitaire;
	using Popups;
	using TMPro;
	using UnityEngine;

    public class UIActorStoryLocalize : Actor
    {
		public DataStoryStart dataStoryStart;

		protected override void Setup()
		{
			Debug.Log($"UIActorStoryLocalize Setup");
			Add(dataStoryStart, StorageType.Global);

			var contents = dataStoryStart.contents;
			var length = contents.Count;
			for (var i = 0; i < length; i++)
			{
				contents[i].content.text = ProcessingLocalization.Default.GetLocalStringByName(contents[i].content_id);
			}
		}
	}
}
