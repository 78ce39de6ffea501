/*
 * Solitaire enums: item kinds with none at -1, then character kinds, on-screen positions and
 * location types, each of those three starting at zero.
 */
using System;

namespace NORVOTEC.Solitaire.Data
{
    /// <summary>
    /// A field left at its default value 0 reads as scroll_01, since none is -1.
    /// </summary>
    public enum ItemType
    {
        none = -1,
        scroll_01 = 0,
        scroll_02 = 1,
        scroll_02_magic = 2,
        scroll_03 = 3,
        scroll_04 = 4,
        scroll_blue = 5,
        key_bronze = 6,
        key_gold = 7,
        key_magic = 8,
        magic_compass = 9,
        magic_bell = 10,
        shvabra = 11,
        metla = 12
    }

    [Serializable]
    public enum PersType
    {
        None = 0,
        Princess = 1,
        Prince = 2,
        Fairy = 3,
        King = 4,
        Witch = 5,
        Frog = 6
    }

    [Serializable]
    public enum ScreenPosition
    {
        None = 0,
        Left = 1,
        Right = 2,
        Center = 3,
        Left2 = 4,
        Right2 = 5
    }

    public enum TypeLocations
    {
        NONE = 0,
        TUTORIAL = 1
    }
}
