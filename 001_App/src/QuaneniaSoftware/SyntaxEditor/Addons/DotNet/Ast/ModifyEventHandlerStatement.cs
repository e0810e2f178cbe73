using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST statement node that adds or removes an event handler.
	/// </summary>
	/// <clsCompliant>true</clsCompliant>
	public class ModifyEventHandlerStatement : Statement {

		private ModifyEventHandlerStatementType modifyEventHandlerStatementType;

		/// <summary>
		/// A context ID representing the <c>EventExpression</c> child node.
		/// </summary>
		public const byte EventExpressionContextID = 6;

		/// <summary>
		/// A context ID representing the <c>HandlerExpression</c> child node.
		/// </summary>
		public const byte HandlerExpressionContextID = 7;

		/// <summary>
		/// Initializes a new instance of the <see cref="ModifyEventHandlerStatement"/> class.
		/// </summary>
		/// <param name="modifyEventHandlerStatementType">Whether the handler is added or removed.</param>
		/// <param name="eventExpression">The <see cref="Expression"/> that names the event.</param>
		/// <param name="handlerExpression">The <see cref="Expression"/> that gives the handler.</param>
		/// <param name="position">A <c>TextRange</c> that delimits the node.</param>
		public ModifyEventHandlerStatement(ModifyEventHandlerStatementType modifyEventHandlerStatementType, Expression eventExpression, Expression handlerExpression, TextRange position) : base(position) {
			this.modifyEventHandlerStatementType = modifyEventHandlerStatementType;
			EventExpression = eventExpression;
			HandlerExpression = handlerExpression;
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
		/// Gets or sets the expression that names the event.
		/// </summary>
		/// <value>The event expression.</value>
		public Expression EventExpression {
			get { return GetChildNode(ModifyEventHandlerStatement.EventExpressionContextID) as Expression; }
			set { ChildNodes.Replace(value, ModifyEventHandlerStatement.EventExpressionContextID); }
		}

		/// <summary>
		/// Gets or sets the expression that gives the event handler.
		/// </summary>
		/// <value>The handler expression.</value>
		public Expression HandlerExpression {
			get { return GetChildNode(ModifyEventHandlerStatement.HandlerExpressionContextID) as Expression; }
			set { ChildNodes.Replace(value, ModifyEventHandlerStatement.HandlerExpressionContextID); }
		}

		/// <summary>
		/// Gets or sets whether the handler is added or removed.
		/// </summary>
		/// <value>A <see cref="ModifyEventHandlerStatementType"/> value.</value>
		public ModifyEventHandlerStatementType ModifyEventHandlerStatementType {
			get { return modifyEventHandlerStatementType; }
			set { modifyEventHandlerStatementType = value; }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		/// <value>A <see cref="DotNetNodeType"/> value.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.ModifyEventHandlerStatement; }
		}
	}
}
