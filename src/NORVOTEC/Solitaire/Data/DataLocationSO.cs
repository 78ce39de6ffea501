/*
 * Wraps one DataLocation in its own asset, created from the Data/Solitaire/DataLocation menu.
 */
namespace NORVOTEC.Solitaire.Data
{
	using UnityEngine;

	[System.Serializable]
	[CreateAssetMenu (fileName = "DataLocation_", menuName = "Data/Solitaire/DataLocation")]
	public class DataLocationSO : DataGame
	{
		public DataLocation location;
	}
}
