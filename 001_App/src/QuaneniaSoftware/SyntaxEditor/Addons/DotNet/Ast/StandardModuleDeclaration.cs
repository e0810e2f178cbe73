using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
	/// <summary>
	/// Represents an AST standard module declaration node (<c>Module</c>).
	/// </summary>
	/// <clsCompliant>true</clsCompliant>
	public class StandardModuleDeclaration : TypeDeclaration {
		
		/// <summary>
		/// Initializes a new instance of the <see cref="StandardModuleDeclaration"/> class.
		/// </summary>
		/// <param name="modifiers">A <see cref="Modifiers"/> object that controls the accessibility of the module.</param>
		/// <param name="identifier">The <see cref="QualifiedIdentifier"/> text that explicitly identifies the declaration.</param>
		public StandardModuleDeclaration(Modifiers modifiers, QualifiedIdentifier identifier) : base(modifiers, identifier) {}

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
		/// <value>A <c>DotNetNodeType</c> value.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.StandardModuleDeclaration;}
		}
	}
}
