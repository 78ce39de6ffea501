/*
 * Holds the player's profile settings as a ScriptableObject asset made from the Data menu: music
 * and effect volumes, language, login type and IDs, and two notification flags.
 */
using System;
using UnityEngine;
using NORVOTEC.Data;
using NORVOTEC.Global.UI;
using NORVOTEC.Global.States;

namespace NORVOTEC.Data
{
    [Serializable]
    [CreateAssetMenu(fileName = "DataGameSettings", menuName = "Data/DataGameSettings")]
	public class DataGameSettings : DataGame 
	{
		//profile
		public float VolumeMUSIC;
		public float VolumeFX;
		public string Language;

		[Space]
	    public LoginType loginType;
		public string FBid;
		public string ServerID;

		public bool Notification;
		public bool Message;
	}
}
