using UnityEngine;
using System.Collections.Generic;

namespace Unitycoding
{
	/// <summary>
	/// Represents an interface that has a name.
	/// </summary>
	public interface INameable {
		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		string Name {get;set;}
	}

	/// <summary>
	/// Json serializable interface.
	/// </summary>
	public interface IJsonSerializable {

		/// <summary>
		/// Gets the object's data.
		/// </summary>
		/// <param name="data">Data.</param>
		void GetObjectData(Dictionary<string, object> data);

		/// <summary>
		/// Sets the object's data.
		/// </summary>
		/// <param name="data">Data.</param>
		void SetObjectData(Dictionary<string, object> data);
	}
}
