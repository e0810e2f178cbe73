using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST switch section node (labels and statements).
	/// </summary>
	public class SwitchSection : AstNode {

		/// <summary>
		/// A context ID representing a <c>Label</c> child node.
		/// </summary>
		public const byte LabelContextID = 5;

		/// <summary>
		/// A context ID representing a <c>Statement</c> child node.
		/// </summary>
		public const byte StatementContextID = 6;

		/// <summary>
		/// Initializes a new instance of the <see cref="SwitchSection"/> class.
		/// </summary>
		public SwitchSection() {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the labels.
		/// </summary>
		public IAstNodeList Labels {
			get { return new AstNodeListWrapper(this, LabelContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.SwitchSection; }
		}

		/// <summary>
		/// Gets the statements.
		/// </summary>
		public IAstNodeList Statements {
			get { return new AstNodeListWrapper(this, StatementContextID); }
		}
	}
}
