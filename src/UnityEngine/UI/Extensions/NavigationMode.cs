/*
 * Navigation mode backed by int: Auto is 0 and Manual is 1.
 */
namespace UnityEngine.UI.Extensions
{
	public enum NavigationMode : int {Auto, Manual}
}
