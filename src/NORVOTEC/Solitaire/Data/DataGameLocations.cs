/*
 * Holds the solitaire location setup as assets created from the editor menu. DataGameLocations
 * carries shared prefabs, a game-over flag and the location lists, and each DataLocation gives one
 * location's screen, music, ambient sound, boards and story line. BoardsPreferences describes a
 * single board and StoryLinePersonage a single story step.
 */
using System.Collections.Generic;
using UnityEngine;

namespace NORVOTEC.Solitaire.Data
{
	[System.Serializable]
	[CreateAssetMenu (fileName = "DataGameLocations", menuName = "Data/Solitaire/DataGameLocations")]
	public class DataGameLocations : DataGame
	{
		[Space]
		public GameObject 			prefabKey;
		[Space]
		public GameObject 			prefabAxe;
		[Space]
		public GameObject 			prefabSword;
		[Space]

		public GameObject           prefabLobby;
		[Space]
		public bool					isGameOver;
		/// <summary>
		/// The location asset list is hidden in the Inspector but is still serialized with the
		/// asset.
		/// </summary>
		[Space]
		[HideInInspector]
		public List<DataLocationSO>	dataLocations;

		public List<string> stringLocations;
	}

    [System.Serializable]
    public class DataLocation
    {
        public string				Name;
		[Space]
		[Tooltip("Background Screen")]
        public GameObject 	        screenPrefab;
		[Space]
		[Tooltip("Location Music")]
		public AudioClip			locationMusic;
		[Space]
		[Tooltip("Location Ambient")]
		public AudioClip			locationAmbient;

		[Space]
		public List<BoardsPreferences> boards_preferences;
		[Space]
		public List<StoryLinePersonage> story_line;
	}
	
	[System.Serializable]
	public class BoardsPreferences
	{
		public string 				Name;
        [Space]
		public GameObject			board_prefab;
		[Space]
        public ItemType             pickableObject;
        /// <summary>
        /// Each board starts with 20 deck cards unless the asset sets another value.
        /// </summary>
        [Space]
        [Tooltip("Total cards in Deck")]
        public int                  deck_card_left = 20;
    }
	

	[System.Serializable]
	public class StoryLinePersonage
	{
		public string 					Name;
        public PersType                 personage;
		public GameObject 				prefabPers;
		public ScreenPosition			position;
		public string					locString;
        [Space]
        public bool                     bHoldPrevious;
		[Space]
		public int 						levelToShow;
		[Space]
		[Tooltip("Send event after tap")]
		public bool						sendEvent;
		public string					eventName;
		public string					eventValue;
        [Space]
        [Tooltip("Setup if need switch Background")]
        public GameObject               switchBackgroundTo;
		/// <summary>
		/// eventSended is not serialized, so it is never saved into the asset and starts false in a
		/// new instance.
		/// </summary>
		[System.NonSerialized]
		public bool						eventSended;
	}
}
