/*
 * Two autocomplete search strategies, array sorting or LINQ, numbered 0 and 1.
 */
namespace UnityEngine.UI.Extensions
{
	public enum AutoCompleteSearchType
	{
		ArraySort,
		Linq
	}
}
