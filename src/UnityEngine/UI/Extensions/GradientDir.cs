/*
 * Four gradient directions, vertical, horizontal and the two diagonals, numbered 0 to 3.
 */
namespace UnityEngine.UI.Extensions
{
	public enum GradientDir { Vertical, Horizontal, DiagonalLeftToRight, DiagonalRightToLeft }
}
