using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST clause of a <see cref="ArrayRedimStatement"/>: one array and its new size.
	/// </summary>
	/// <clsCompliant>true</clsCompliant>
	public class ArrayRedimClause : AstNode {

		private int[] arrayRanks;

		/// <summary>
		/// A context ID representing the <c>Expression</c> child node.
		/// </summary>
		public const byte ExpressionContextID = 5;

		/// <summary>
		/// Initializes a new instance of the <see cref="ArrayRedimClause"/> class.
		/// </summary>
		/// <param name="expression">The <see cref="Expression"/> node that gives the array.</param>
		/// <param name="arrayRanks">The array ranks read after the size, or <see langword="null"/>.</param>
		/// <param name="position">A <c>TextRange</c> that delimits the node.</param>
		public ArrayRedimClause(Expression expression, int[] arrayRanks, TextRange position) : base(position) {
			Expression = expression;
			this.arrayRanks = arrayRanks;
		}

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
		/// Gets or sets the array ranks.
		/// </summary>
		/// <value>The array ranks, or <see langword="null"/>.</value>
		public int[] ArrayRanks {
			get { return arrayRanks; }
			set { arrayRanks = value; }
		}

		/// <summary>
		/// Gets or sets the expression that gives the array.
		/// </summary>
		/// <value>The array expression.</value>
		public Expression Expression {
			get { return GetChildNode(ArrayRedimClause.ExpressionContextID) as Expression; }
			set { ChildNodes.Replace(value, ArrayRedimClause.ExpressionContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		/// <value>A <see cref="DotNetNodeType"/> value.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.ArrayRedimClause; }
		}
	}
}
