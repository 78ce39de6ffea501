/*
 * Whether a gradient is applied globally or locally, numbered 0 and 1.
 */
namespace UnityEngine.UI.Extensions
{
	public enum GradientMode { Global, Local }
}
