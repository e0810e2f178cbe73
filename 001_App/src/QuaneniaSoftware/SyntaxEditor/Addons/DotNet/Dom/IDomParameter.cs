using System;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {

	/// <summary>
	/// Provides the members of a method or indexer parameter.
	/// </summary>
	public interface IDomParameter {

		/// <summary>Gets the parameter name.</summary>
		string Name { get; }

		/// <summary>Gets the parameter type.</summary>
		IDomTypeReference ParameterType { get; }

		/// <summary>Gets whether the parameter is passed by reference.</summary>
		bool IsByReference { get; }

		/// <summary>Gets whether the parameter is an output parameter.</summary>
		bool IsOutput { get; }

	}
}
