/*
 * Keeps a list of sound effect entries in a ScriptableObject asset made from the Data menu.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace NORVOTEC.Data
{
    [Serializable]
    [CreateAssetMenu(fileName = "DataSoundsList", menuName = "Data/DataSoundsList")]
    public class DataSoundsList : DataGame
    {
        public List<AudioSFX> SFX = new List<AudioSFX>();
    }
}
