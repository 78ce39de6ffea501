/*
 * Serializable pairing of a name string with a Unity audio clip.
 */
using System;

namespace NORVOTEC.Data
{
    [Serializable]
    public struct AudioSFX
    {
        public String Name;
        public UnityEngine.AudioClip sfx;
    }
}
