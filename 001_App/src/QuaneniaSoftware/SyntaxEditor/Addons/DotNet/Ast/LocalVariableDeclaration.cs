using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST local variable (or constant) declaration statement node.
	/// </summary>
	public class LocalVariableDeclaration : Statement, IVariableDeclarationSection {

		/// <summary>
		/// A context ID representing a <c>Variable</c> child node.
		/// </summary>
		public const byte VariableContextID = 6;

		private Modifiers modifiers;

		/// <summary>
		/// Initializes a new instance of the <see cref="LocalVariableDeclaration"/> class.
		/// </summary>
		public LocalVariableDeclaration() {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the modifiers (for instance <c>const</c>).
		/// </summary>
		public Modifiers Modifiers {
			get { return modifiers; }
			set { modifiers = value; }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.LocalVariableDeclaration; }
		}

		/// <summary>
		/// Gets the declared variables.
		/// </summary>
		public IAstNodeList Variables {
			get { return new AstNodeListWrapper(this, VariableContextID); }
		}
	}
}
