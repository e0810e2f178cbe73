namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
	/// <summary>
	/// Specifies the type of a <see cref="ModifyEventHandlerStatement"/>.
	/// </summary>
	public enum ModifyEventHandlerStatementType {
		/// <summary>An event handler is added (<c>AddHandler</c>).</summary>
		Add,
		/// <summary>An event handler is removed (<c>RemoveHandler</c>).</summary>
		Remove,
	}
}
