using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST accessor declaration node (<c>get</c>, <c>set</c>, <c>add</c>, <c>remove</c>, <c>RaiseEvent</c>).
	/// </summary>
	public class AccessorDeclaration : AstNode {

		/// <summary>
		/// A context ID representing a <c>AttributeSection</c> child node.
		/// </summary>
		public const byte AttributeSectionContextID = 5;

		/// <summary>
		/// A context ID representing the <c>BlockStatement</c> child node.
		/// </summary>
		public const byte BlockStatementContextID = 6;

		/// <summary>
		/// A context ID representing a <c>Parameter</c> child node.
		/// </summary>
		public const byte ParameterContextID = 7;

		private Modifiers modifiers;

		/// <summary>
		/// Initializes a new instance of the <see cref="AccessorDeclaration"/> class.
		/// </summary>
		public AccessorDeclaration() {}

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
		/// Gets or sets the body.
		/// </summary>
		public BlockStatement BlockStatement {
			get { return this.GetChildNode(BlockStatementContextID) as BlockStatement; }
			set { this.ChildNodes.Replace(value, BlockStatementContextID); }
		}

		/// <summary>
		/// Gets or sets the modifiers.
		/// </summary>
		public Modifiers Modifiers {
			get { return modifiers; }
			set { modifiers = value; }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.AccessorDeclaration; }
		}

		/// <summary>
		/// Gets the parameters (Visual Basic).
		/// </summary>
		public IAstNodeList Parameters {
			get { return new AstNodeListWrapper(this, ParameterContextID); }
		}
	}
}
