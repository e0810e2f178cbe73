using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST pointer member access expression node (<c>expression-&gt;member</c>).
	/// </summary>
	public class PointerMemberAccess : ChildExpressionExpression {

		/// <summary>
		/// A context ID representing the <c>MemberName</c> child node.
		/// </summary>
		public const byte MemberNameContextID = 7;

		/// <summary>
		/// Initializes a new instance of the <see cref="PointerMemberAccess"/> class.
		/// </summary>
		/// <param name="expression">The child <see cref="Expression"/>.</param>
		/// <param name="memberName">The member name.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public PointerMemberAccess(Expression expression, QualifiedIdentifier memberName, TextRange textRange) : base(expression, textRange) {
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
			get { return DotNetNodeType.PointerMemberAccess; }
		}
	}
}
