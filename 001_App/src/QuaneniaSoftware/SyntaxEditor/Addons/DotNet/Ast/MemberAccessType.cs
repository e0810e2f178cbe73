namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
	/// <summary>
	/// Specifies the type of a <see cref="MemberAccess"/>.
	/// </summary>
	public enum MemberAccessType {
		/// <summary>A plain member access.</summary>
		Default,
		/// <summary>An XML attribute access (<c>.@name</c>).</summary>
		XmlAttribute,
		/// <summary>An XML descendant access (<c>...&lt;name&gt;</c>).</summary>
		XmlDescendent,
	}
}
