/*
 * Resolution choice of none, per segment or per line, numbered 0 to 2.
 */
namespace UnityEngine.UI.Extensions
{
	public enum ResolutionMode
	{
		None,
		PerSegment,
		PerLine
	};
}
