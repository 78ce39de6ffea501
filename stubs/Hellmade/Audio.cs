// Stand-in for Hellmade.Sound.Audio (Eazy Sound Manager): the scripts only hold a field of this type and call none of its members.
namespace Hellmade.Sound
{
    public class Audio { }
}
