namespace Unitycoding.UIWidgets {
	/// <summary>
	/// Interface to validate items.
	/// </summary>
	public interface IValidation<T> {
		/// <summary>
		/// Returns true when the item passes.
		/// </summary>
		bool Validate(T item);
	}
}
