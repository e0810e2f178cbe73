using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST <c>if</c> statement node.
	/// </summary>
	public class IfStatement : Statement {

		/// <summary>
		/// A context ID representing the <c>Condition</c> child node.
		/// </summary>
		public const byte ConditionContextID = 6;

		/// <summary>
		/// A context ID representing the <c>TrueStatement</c> child node.
		/// </summary>
		public const byte TrueStatementContextID = 7;

		/// <summary>
		/// A context ID representing the <c>FalseStatement</c> child node.
		/// </summary>
		public const byte FalseStatementContextID = 8;

		/// <summary>
		/// A context ID representing a <c>ElseIfSection</c> child node.
		/// </summary>
		public const byte ElseIfSectionContextID = 9;

		/// <summary>
		/// Initializes a new instance of the <see cref="IfStatement"/> class.
		/// </summary>
		/// <param name="condition">The condition.</param>
		/// <param name="trueStatement">The true statement.</param>
		/// <param name="falseStatement">The false statement.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public IfStatement(Expression condition, Statement trueStatement, Statement falseStatement, TextRange textRange) : base(textRange) {
			this.Condition = condition;
			this.TrueStatement = trueStatement;
			this.FalseStatement = falseStatement;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the condition.
		/// </summary>
		public Expression Condition {
			get { return this.GetChildNode(ConditionContextID) as Expression; }
			set { this.ChildNodes.Replace(value, ConditionContextID); }
		}

		/// <summary>
		/// Gets the <c>ElseIf</c> sections (Visual Basic).
		/// </summary>
		public IAstNodeList ElseIfSections {
			get { return new AstNodeListWrapper(this, ElseIfSectionContextID); }
		}

		/// <summary>
		/// Gets or sets the <c>else</c> statement.
		/// </summary>
		public Statement FalseStatement {
			get { return this.GetChildNode(FalseStatementContextID) as Statement; }
			set { this.ChildNodes.Replace(value, FalseStatementContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.IfStatement; }
		}

		/// <summary>
		/// Gets or sets the statement run when the condition is true.
		/// </summary>
		public Statement TrueStatement {
			get { return this.GetChildNode(TrueStatementContextID) as Statement; }
			set { this.ChildNodes.Replace(value, TrueStatementContextID); }
		}
	}
}
