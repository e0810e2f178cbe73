using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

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
		/// Gets the index of the image associated with the node type.
		/// </summary>
		/// <value>
		/// An image index (stored in the language service's <c>ImageList</c>) associated with
		/// a particular node type.  Returns -1 if no image is associated.
		/// </value>
		public override int ImageIndex {
			get { return global::Code.Resolution.ImageIndexResolver.GetReflectionImageIndex(DomTypeType.StandardModule, this.AccessModifiers); }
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
