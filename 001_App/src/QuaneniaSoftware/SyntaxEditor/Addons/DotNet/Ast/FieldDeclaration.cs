using System.Text;
using QuaneniaSoftware.SyntaxEditor;
using Code.Resolution;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST field declaration node; its variables are the fields.
	/// </summary>
	public class FieldDeclaration : TypeMemberDeclaration, IVariableDeclarationSection {

		/// <summary>
		/// A context ID representing a <c>Variable</c> child node.
		/// </summary>
		public const byte VariableContextID = 7;

		/// <summary>
		/// Initializes a new instance of the <see cref="FieldDeclaration"/> class.
		/// </summary>
		/// <param name="modifiers">The modifiers.</param>
		public FieldDeclaration(Modifiers modifiers) : base(modifiers, null) {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Returns the names of the declared variables.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage"/> in which to display.</param>
		/// <param name="detailLevel">The <see cref="DisplayTextDetailLevel"/>.</param>
		/// <returns>The names of the variables, separated by commas.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			StringBuilder builder = new StringBuilder();
			foreach (IAstNode node in this.Variables) {
				VariableDeclarator variable = node as VariableDeclarator;
				if ((variable == null) || (variable.Name == null))
					continue;
				if (builder.Length > 0)
					builder.Append(", ");
				builder.Append(variable.Name.Text);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Gets the index of the image that represents the field (or constant).
		/// </summary>
		public override int ImageIndex {
			get { return ImageIndexResolver.GetReflectionImageIndex(((this.Modifiers & Modifiers.Const) == Modifiers.Const ? DomMemberType.Constant : DomMemberType.Field), this.AccessModifiers, false); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.FieldDeclaration; }
		}

		/// <summary>
		/// Gets the declared variables (fields).
		/// </summary>
		public IAstNodeList Variables {
			get { return new AstNodeListWrapper(this, VariableContextID); }
		}
	}
}
