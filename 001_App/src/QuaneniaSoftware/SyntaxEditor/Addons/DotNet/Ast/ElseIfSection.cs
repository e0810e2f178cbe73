using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST ElseIf section node of an <see cref="IfStatement"/>.
	/// </summary>
	/// <clsCompliant>true</clsCompliant>
	public class ElseIfSection : AstNode {

		/// <summary>
		/// A context ID representing the <c>Condition</c> child node.
		/// </summary>
		public const byte ConditionContextID = 5;

		/// <summary>
		/// A context ID representing the <c>Statement</c> child node.
		/// </summary>
		public const byte StatementContextID = 6;

		/// <summary>
		/// Initializes a new instance of the <see cref="ElseIfSection"/> class.
		/// </summary>
		/// <param name="condition">The <see cref="Expression"/> node that constitutes the condition.</param>
		/// <param name="statement">The <see cref="Statement"/> node that runs when the condition holds.</param>
		/// <param name="position">A <c>TextRange</c> that delimits the node.</param>
		public ElseIfSection(Expression condition, Statement statement, TextRange position) : base(position) {
			Condition = condition;
			Statement = statement;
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
		/// Gets or sets the condition expression.
		/// </summary>
		/// <value>The condition expression.</value>
		public Expression Condition {
			get { return GetChildNode(ElseIfSection.ConditionContextID) as Expression; }
			set { ChildNodes.Replace(value, ElseIfSection.ConditionContextID); }
		}

		/// <summary>
		/// Gets or sets the statement that runs when the condition holds.
		/// </summary>
		/// <value>The section statement.</value>
		public Statement Statement {
			get { return GetChildNode(ElseIfSection.StatementContextID) as Statement; }
			set { ChildNodes.Replace(value, ElseIfSection.StatementContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		/// <value>A <see cref="DotNetNodeType"/> value.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.ElseIfSection; }
		}
	}
}
