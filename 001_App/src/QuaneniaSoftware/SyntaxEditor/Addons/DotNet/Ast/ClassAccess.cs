using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST access of the members of the containing class as originally declared (<c>MyClass</c>).
	/// </summary>
	/// <clsCompliant>true</clsCompliant>
	public class ClassAccess : Expression {

		/// <summary>
		/// Initializes a new instance of the <see cref="ClassAccess"/> class.
		/// </summary>
		/// <param name="position">A <c>TextRange</c> that delimits the node.</param>
		public ClassAccess(TextRange position) : base(position) {}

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
		/// Gets the syntax node type.
		/// </summary>
		/// <value>A <see cref="DotNetNodeType"/> value.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.ClassAccess; }
		}
	}
}
