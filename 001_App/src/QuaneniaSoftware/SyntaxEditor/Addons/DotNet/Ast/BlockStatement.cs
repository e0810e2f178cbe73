using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST block statement node (<c>{ ... }</c>).
	/// </summary>
	public class BlockStatement : Statement, IBlockAstNode {

		/// <summary>
		/// A context ID representing a <c>Statement</c> child node.
		/// </summary>
		public const byte StatementContextID = 6;

		private int blockEndOffset = -1;
		private int blockStartOffset = -1;

		/// <summary>
		/// Initializes a new instance of the <see cref="BlockStatement"/> class.
		/// </summary>
		public BlockStatement() {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the end offset of the block (the end of the statement unless set).
		/// </summary>
		public int BlockEndOffset {
			get { return (blockEndOffset != -1 ? blockEndOffset : this.EndOffset); }
			set { blockEndOffset = value; }
		}

		/// <summary>
		/// Gets or sets the start offset of the block (the start of the statement unless set).
		/// </summary>
		public int BlockStartOffset {
			get { return (blockStartOffset != -1 ? blockStartOffset : this.StartOffset); }
			set { blockStartOffset = value; }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.BlockStatement; }
		}

		/// <summary>
		/// Gets the statements of the block.
		/// </summary>
		public IAstNodeList Statements {
			get { return new AstNodeListWrapper(this, StatementContextID); }
		}
	}
}
