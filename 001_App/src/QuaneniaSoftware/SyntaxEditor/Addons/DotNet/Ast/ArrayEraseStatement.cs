using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST Erase statement node.
	/// </summary>
	/// <clsCompliant>true</clsCompliant>
	public class ArrayEraseStatement : Statement {

		/// <summary>
		/// A context ID representing the erased <see cref="Expression"/> child nodes.
		/// </summary>
		public const byte ExpressionContextID = 6;

		/// <summary>
		/// Initializes a new instance of the <see cref="ArrayEraseStatement"/> class.
		/// </summary>
		public ArrayEraseStatement() {}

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
		/// Gets the list of array expressions that are erased.
		/// </summary>
		/// <value>An <see cref="IAstNodeList"/> containing the <see cref="Expression"/> nodes.</value>
		public IAstNodeList Expressions {
			get { return new AstNodeListWrapper(this, ArrayEraseStatement.ExpressionContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		/// <value>A <see cref="DotNetNodeType"/> value.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.ArrayEraseStatement; }
		}
	}
}
