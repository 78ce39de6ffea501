/*
 * Stores the user's location (continent, country, city, and a latitude and longitude that may be
 * null), language and login count in a ScriptableObject asset.
 */
using NORVOTEC.Signals;
using System;
using UnityEngine;
using NORVOTEC.Global;

namespace NORVOTEC.Data
{
    [Serializable]
    [CreateAssetMenu(fileName = "DataUserProfile", menuName = "Data/DataUserProfile")]
    public class DataUserProfile : DataGame
    {
        public string ContinentCode;
        public string CountryCode;
        public string City;

        public double? Latitude;
        public double? Longitude;

        public string Language;

        public int LoginCount;
    }
}
