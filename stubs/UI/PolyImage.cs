// Stand-in for UnityEngine.UI.Extensions.PolyImage (Unity UI Extensions): an Image drawn as a polygon.
namespace UnityEngine.UI.Extensions
{
    public class PolyImage : Image { }
}
