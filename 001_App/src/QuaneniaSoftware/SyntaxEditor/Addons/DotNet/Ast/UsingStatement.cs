using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST <c>using</c> / <c>Using</c> statement node.
	/// </summary>
	public class UsingStatement : ChildStatementStatement {

		/// <summary>
		/// A context ID representing a <c>Resource</c> child node.
		/// </summary>
		public const byte ResourceContextID = 7;

		/// <summary>
		/// Initializes a new instance of the <see cref="UsingStatement"/> class.
		/// </summary>
		/// <param name="resources">The resources.</param>
		/// <param name="statement">The child <see cref="Statement"/>.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public UsingStatement(IAstNodeList resources, Statement statement, TextRange textRange) : base(statement, textRange) {
			if (resources != null)
				this.Resources.AddRange(resources.ToArray());
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.UsingStatement; }
		}

		/// <summary>
		/// Gets the resources (local variable declarations or expressions).
		/// </summary>
		public IAstNodeList Resources {
			get { return new AstNodeListWrapper(this, ResourceContextID); }
		}
	}
}
