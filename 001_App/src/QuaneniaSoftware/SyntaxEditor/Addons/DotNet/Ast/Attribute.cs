using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST attribute node.
	/// </summary>
	public class Attribute : AstNode {

		/// <summary>
		/// A context ID representing the <c>TypeReference</c> child node.
		/// </summary>
		public const byte TypeReferenceContextID = 5;

		/// <summary>
		/// A context ID representing an argument child node.
		/// </summary>
		public const byte ArgumentContextID = 6;

		private string target;

		/// <summary>
		/// Initializes a new instance of the <see cref="Attribute"/> class.
		/// </summary>
		/// <param name="typeReference">The <see cref="TypeReference"/> of the attribute type; the node takes its text range.</param>
		public Attribute(TypeReference typeReference) {
			if (typeReference != null)
				this.TextRange = typeReference.TextRange;
			this.TypeReference = typeReference;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the arguments of the attribute.
		/// </summary>
		public IAstNodeList Arguments {
			get { return new AstNodeListWrapper(this, ArgumentContextID); }
		}

		/// <summary>
		/// Returns the attribute type name.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage"/> in which to display.</param>
		/// <param name="detailLevel">The <see cref="DisplayTextDetailLevel"/>.</param>
		/// <returns>The attribute type name.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			TypeReference typeReference = this.TypeReference;
			return (typeReference != null ? typeReference.GetDisplayText(language, detailLevel) : string.Empty);
		}

		/// <summary>
		/// Returns whether an attribute type name (as written) names the specified attribute: the short name
		/// with or without the <c>Attribute</c> suffix, with or without a namespace.
		/// </summary>
		/// <param name="typeName">The type name as written.</param>
		/// <param name="name">The attribute name without suffix.</param>
		/// <returns><c>true</c> if the type name names the attribute; otherwise, <c>false</c>.</returns>
		internal static bool IsNamed(string typeName, string name) {
			if (typeName == null)
				return false;
			int index = typeName.LastIndexOf('.');
			string shortName = (index >= 0 ? typeName.Substring(index + 1) : typeName);
			return (string.Compare(shortName, name, true) == 0) || (string.Compare(shortName, name + "Attribute", true) == 0);
		}

		/// <summary>
		/// Returns whether an attribute type name marks an extension: the marker the parsers add (whose type
		/// name is their hidden extension attribute name), or an <c>Extension</c> attribute written in the source.
		/// </summary>
		/// <param name="typeName">The type name.</param>
		/// <returns><c>true</c> if the name marks an extension; otherwise, <c>false</c>.</returns>
		internal static bool IsExtensionAttributeName(string typeName) {
			return (typeName == StringDecoder.ep("")) || IsNamed(typeName, "Extension");
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.Attribute; }
		}

		/// <summary>
		/// Gets or sets the attribute target (for instance <c>assembly</c>), or <c>null</c>.
		/// </summary>
		public string Target {
			get { return target; }
			set { target = value; }
		}

		/// <summary>
		/// Gets or sets the type reference of the attribute type.
		/// </summary>
		public TypeReference TypeReference {
			get { return this.GetChildNode(TypeReferenceContextID) as TypeReference; }
			set { this.ChildNodes.Replace(value, TypeReferenceContextID); }
		}
	}
}
