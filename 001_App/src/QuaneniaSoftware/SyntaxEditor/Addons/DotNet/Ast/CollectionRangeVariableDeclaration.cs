using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST query range variable declaration node (<c>x in source</c>).
	/// </summary>
	public class CollectionRangeVariableDeclaration : AstNode {

		/// <summary>
		/// A context ID representing the <c>VariableDeclarator</c> child node.
		/// </summary>
		public const byte VariableDeclaratorContextID = 5;

		/// <summary>
		/// A context ID representing the <c>Source</c> child node.
		/// </summary>
		public const byte SourceContextID = 6;

		/// <summary>
		/// Initializes a new instance of the <see cref="CollectionRangeVariableDeclaration"/> class.
		/// </summary>
		public CollectionRangeVariableDeclaration() {}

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
			get { return DotNetNodeType.CollectionRangeVariableDeclaration; }
		}

		/// <summary>
		/// Gets or sets the source collection.
		/// </summary>
		public Expression Source {
			get { return this.GetChildNode(SourceContextID) as Expression; }
			set { this.ChildNodes.Replace(value, SourceContextID); }
		}

		/// <summary>
		/// Gets or sets the range variable.
		/// </summary>
		public VariableDeclarator VariableDeclarator {
			get { return this.GetChildNode(VariableDeclaratorContextID) as VariableDeclarator; }
			set { this.ChildNodes.Replace(value, VariableDeclaratorContextID); }
		}
	}
}
