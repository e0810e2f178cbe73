using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
	/// <summary>
	/// Represents an AST empty statement node.
	/// </summary>
	/// <clsCompliant>true</clsCompliant>
	public class EmptyStatement : Statement {

		/// <summary>
		/// Initializes a new instance of the <see cref="EmptyStatement"/> class.
		/// </summary>
		/// <param name="position">A <c>TextRange</c> that delimits the node.</param>
		public EmptyStatement(TextRange position) : base(position) {}
		
		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			bool childVisit = visitor.OnVisiting(this);
			if (childVisit) {
				if (this.ChildNodeCount > 0)
					AcceptChildren(visitor, this.ChildNodes);
			}

			visitor.OnVisited(this);
		}
		
		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		/// <value>A <see cref="DotNetNodeType"/> value.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.EmptyStatement; }
		}
	}
}
