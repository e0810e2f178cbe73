using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST member specifier node (an explicitly implemented interface member: type and member name).
	/// </summary>
	public class MemberSpecifier : AstNode {

		/// <summary>
		/// A context ID representing the <c>TypeReference</c> child node.
		/// </summary>
		public const byte TypeReferenceContextID = 5;

		/// <summary>
		/// A context ID representing the <c>MemberName</c> child node.
		/// </summary>
		public const byte MemberNameContextID = 6;

		/// <summary>
		/// Initializes a new instance of the <see cref="MemberSpecifier"/> class; the node takes the text range of the type.
		/// </summary>
		/// <param name="typeReference">The type reference.</param>
		/// <param name="memberName">The member name.</param>
		public MemberSpecifier(TypeReference typeReference, QualifiedIdentifier memberName) {
			if (typeReference != null)
				this.TextRange = typeReference.TextRange;
			this.TypeReference = typeReference;
			this.MemberName = memberName;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the member name.
		/// </summary>
		public QualifiedIdentifier MemberName {
			get { return this.GetChildNode(MemberNameContextID) as QualifiedIdentifier; }
			set { this.ChildNodes.Replace(value, MemberNameContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.MemberSpecifier; }
		}

		/// <summary>
		/// Gets or sets the interface type.
		/// </summary>
		public TypeReference TypeReference {
			get { return this.GetChildNode(TypeReferenceContextID) as TypeReference; }
			set { this.ChildNodes.Replace(value, TypeReferenceContextID); }
		}
	}
}
