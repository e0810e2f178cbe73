using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST ReDim statement node.
	/// </summary>
	/// <clsCompliant>true</clsCompliant>
	public class ArrayRedimStatement : Statement {

		/// <summary>
		/// A context ID representing the <see cref="ArrayRedimClause"/> child nodes.
		/// </summary>
		public const byte ClauseContextID = 6;

		/// <summary>
		/// Initializes a new instance of the <see cref="ArrayRedimStatement"/> class.
		/// </summary>
		public ArrayRedimStatement() {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			bool childVisit = visitor.OnVisiting(this);
			if (childVisit) {
				if (ChildNodeCount > 0)
					AcceptChildren(visitor, ChildNodes);
			}

			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the list of clauses, one for each array that is redimensioned.
		/// </summary>
		/// <value>An <see cref="IAstNodeList"/> containing the <see cref="ArrayRedimClause"/> nodes.</value>
		public IAstNodeList Clauses {
			get { return new AstNodeListWrapper(this, ArrayRedimStatement.ClauseContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		/// <value>A <see cref="DotNetNodeType"/> value.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.ArrayRedimStatement; }
		}
	}
}
