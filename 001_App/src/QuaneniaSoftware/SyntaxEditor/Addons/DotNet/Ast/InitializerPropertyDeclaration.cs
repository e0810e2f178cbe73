using System.Collections;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;
using Code.Resolution;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents a property of the class made up for an object initializer; its type is a resolved type.
	/// </summary>
	public class InitializerPropertyDeclaration : PropertyDeclaration {

		private IDomType propertyType;

		/// <summary>
		/// Initializes a new instance of the <see cref="InitializerPropertyDeclaration"/> class.
		/// </summary>
		/// <param name="modifiers">The modifiers.</param>
		/// <param name="name">The name.</param>
		/// <param name="propertyType">The property type.</param>
		public InitializerPropertyDeclaration(Modifiers modifiers, QualifiedIdentifier name, IDomType propertyType) : base(modifiers, name) {
			this.propertyType = propertyType;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the resolved type of the property.
		/// </summary>
		protected override IDomTypeReference DomReturnType {
			get { return propertyType; }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.PropertyDeclaration; }
		}

		/// <summary>
		/// Gets or sets the resolved type of the property.
		/// </summary>
		public IDomType PropertyType {
			get { return propertyType; }
			set { propertyType = value; }
		}
	}
}
