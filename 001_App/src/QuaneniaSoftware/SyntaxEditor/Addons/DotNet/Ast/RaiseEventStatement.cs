using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST RaiseEvent statement node.
	/// </summary>
	/// <clsCompliant>true</clsCompliant>
	public class RaiseEventStatement : Statement {

		/// <summary>
		/// A context ID representing the <c>EventName</c> child node.
		/// </summary>
		public const byte EventNameContextID = 6;

		/// <summary>
		/// A context ID representing the argument child nodes.
		/// </summary>
		public const byte ArgumentContextID = 7;

		/// <summary>
		/// Initializes a new instance of the <see cref="RaiseEventStatement"/> class.
		/// </summary>
		/// <param name="eventName">The <see cref="QualifiedIdentifier"/> that names the event.</param>
		/// <param name="arguments">The argument nodes, or <see langword="null"/> if there are none.</param>
		/// <param name="position">A <c>TextRange</c> that delimits the node.</param>
		public RaiseEventStatement(QualifiedIdentifier eventName, AstNodeList arguments, TextRange position) : base(position) {
			EventName = eventName;
			if (arguments != null)
				Arguments.AddRange(arguments.ToArray());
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
		/// Gets the list of arguments passed to the event.
		/// </summary>
		/// <value>An <see cref="IAstNodeList"/> containing the arguments.</value>
		public IAstNodeList Arguments {
			get { return new AstNodeListWrapper(this, RaiseEventStatement.ArgumentContextID); }
		}

		/// <summary>
		/// Gets or sets the name of the event that is raised.
		/// </summary>
		/// <value>The event name.</value>
		public QualifiedIdentifier EventName {
			get { return GetChildNode(RaiseEventStatement.EventNameContextID) as QualifiedIdentifier; }
			set { ChildNodes.Replace(value, RaiseEventStatement.EventNameContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		/// <value>A <see cref="DotNetNodeType"/> value.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.RaiseEventStatement; }
		}
	}
}
