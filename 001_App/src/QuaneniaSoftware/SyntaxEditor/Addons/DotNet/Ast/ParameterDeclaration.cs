using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST parameter declaration node.
	/// </summary>
	public class ParameterDeclaration : AstNode, IDomParameter {

		/// <summary>
		/// A context ID representing the <c>Name</c> child node.
		/// </summary>
		public const byte NameContextID = 5;

		/// <summary>
		/// A context ID representing the <c>ParameterType</c> child node.
		/// </summary>
		public const byte ParameterTypeContextID = 6;

		/// <summary>
		/// A context ID representing a <c>AttributeSection</c> child node.
		/// </summary>
		public const byte AttributeSectionContextID = 7;

		/// <summary>
		/// A context ID representing the <c>Initializer</c> child node.
		/// </summary>
		public const byte InitializerContextID = 8;

		private ParameterModifiers modifiers;

		/// <summary>
		/// Initializes a new instance of the <see cref="ParameterDeclaration"/> class.
		/// </summary>
		/// <param name="modifiers">The modifiers.</param>
		/// <param name="name">The name.</param>
		public ParameterDeclaration(ParameterModifiers modifiers, string name) {
			this.modifiers = modifiers;
			this.Name = new QualifiedIdentifier(name);
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the attribute sections.
		/// </summary>
		public IAstNodeList AttributeSections {
			get { return new AstNodeListWrapper(this, AttributeSectionContextID); }
		}

		/// <summary>
		/// Returns the parameter type and name.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage"/> in which to display.</param>
		/// <param name="detailLevel">The <see cref="DisplayTextDetailLevel"/>.</param>
		/// <returns>The text that represents the parameter.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			string name = (this.Name != null ? this.Name.Text : string.Empty);
			string type = (this.ParameterType != null ? this.ParameterType.GetDisplayText(language, detailLevel) : string.Empty);
			if (language == DotNetLanguage.VB)
				return (type.Length > 0 ? name + " As " + type : name);
			return (type.Length > 0 ? type + " " + name : name);
		}

		bool IDomParameter.IsByReference {
			get { return ((modifiers & (ParameterModifiers.Ref | ParameterModifiers.Out)) != ParameterModifiers.None); }
		}

		bool IDomParameter.IsOutput {
			get { return ((modifiers & ParameterModifiers.Out) == ParameterModifiers.Out); }
		}

		string IDomParameter.Name {
			get { return (this.Name != null ? this.Name.Text : null); }
		}

		IDomTypeReference IDomParameter.ParameterType {
			get { return this.ParameterType; }
		}

		/// <summary>
		/// Gets or sets the default value (Visual Basic <c>Optional</c>).
		/// </summary>
		public Expression Initializer {
			get { return this.GetChildNode(InitializerContextID) as Expression; }
			set { this.ChildNodes.Replace(value, InitializerContextID); }
		}

		/// <summary>
		/// Gets or sets the parameter modifiers.
		/// </summary>
		public ParameterModifiers Modifiers {
			get { return modifiers; }
			set { modifiers = value; }
		}

		/// <summary>
		/// Gets or sets the parameter name.
		/// </summary>
		public QualifiedIdentifier Name {
			get { return this.GetChildNode(NameContextID) as QualifiedIdentifier; }
			set { this.ChildNodes.Replace(value, NameContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.ParameterDeclaration; }
		}

		/// <summary>
		/// Gets or sets the parameter type.
		/// </summary>
		public TypeReference ParameterType {
			get { return this.GetChildNode(ParameterTypeContextID) as TypeReference; }
			set { this.ChildNodes.Replace(value, ParameterTypeContextID); }
		}
	}
}
