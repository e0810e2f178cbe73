using System.Collections;
using System.Text;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
	/// <preliminary/>
	/// <summary>
	/// Represents an AST destructor declaration node.
	/// </summary>
	/// <clsCompliant>true</clsCompliant>
	public class DestructorDeclaration : TypeMemberDeclaration, IBlockAstNode, ICollapsibleNode, IOutliningNodeParseData, IDomMember {
		
		/// <summary>
		/// Initializes a new instance of the <see cref="DestructorDeclaration"/> class.
		/// </summary>
		/// <param name="modifiers">A <see cref="Modifiers"/> object that controls the method accessibility and indicates whether calls to the method are virtual.</param>
		/// <param name="name">The <see cref="QualifiedIdentifier"/> text that explicitly identifies the declaration.</param>
		public DestructorDeclaration(Modifiers modifiers, QualifiedIdentifier name) : base(modifiers, name) {}

		/// <summary>
		/// Gets the end offset of the collapsible region.
		/// </summary>
		/// <value>The end offset of the collapsible region.</value>
		int ICollapsibleNode.EndOffset {
			get { return this.blockEndOffset; }
		}

		/// <summary>
		/// Gets a value indicating whether the block can collapse.
		/// </summary>
		/// <value><c>true</c> if the block can collapse; otherwise, <c>false</c>.</value>
		bool ICollapsibleNode.IsCollapsible {
			get {
				return (this.BlockStartOffset != -1) && ((this.BlockStartOffset < this.BlockEndOffset) || (this.BlockEndOffset == -1));
			}
		}

		/// <summary>
		/// Gets the start offset of the collapsible region.
		/// </summary>
		/// <value>The start offset of the collapsible region.</value>
		int ICollapsibleNode.StartOffset {
			get { return this.blockStartOffset; }
		}

		/// <summary>
		/// Gets the <see cref="IDomTypeReference"/> for the type that the member is declared within.
		/// </summary>
		/// <value>The <see cref="IDomTypeReference"/> for the type that the member is declared within.</value>
		IDomTypeReference IDomMember.DeclaringType {
			get { return this.ParentTypeDeclaration; }
		}

		/// <summary>
		/// Gets the <see cref="ICollection"/> of the generic member's generic type arguments.
		/// </summary>
		/// <value>An <see cref="ICollection"/>, or <c>null</c> if the member does not support type arguments.</value>
		ICollection IDomMember.GenericTypeArguments {
			get { return null; }
		}

		/// <summary>
		/// Gets a value indicating whether the method is a generic method.
		/// </summary>
		/// <value>This value is always <c>false</c> because destructors are not generic methods.</value>
		bool IDomMember.IsGenericMethod {
			get { return false; }
		}

		/// <summary>
		/// Gets a value indicating whether the method is a generic method definition.
		/// </summary>
		/// <value>This value is always <c>false</c> because destructors are not generic method definitions.</value>
		bool IDomMember.IsGenericMethodDefinition {
			get { return false; }
		}

		/// <summary>
		/// Gets the <see cref="DomMemberType"/> for the member.
		/// </summary>
		/// <value>This value is always <see cref="DomMemberType.Method"/> because destructors are method declarations.</value>
		DomMemberType IDomMember.MemberType {
			get { return DomMemberType.Method; }
		}

		/// <summary>
		/// Gets the name of the <c>DestructorDeclaration</c>.
		/// </summary>
		/// <value>The name of the <c>DestructorDeclaration</c>.</value>
		string IDomMember.Name {
			get { return (this.Name == null ? null : this.Name.Text); }
		}

		/// <summary>
		/// Gets an array of method parameters.
		/// </summary>
		/// <value>This value is always <c>null</c> because destructors declarations have no parameters.</value>
		IDomParameter[] IDomMember.Parameters {
			get { return null; }
		}

		/// <summary>
		/// Gets the <see cref="IDomTypeReference"/> for the return type of the method.
		/// </summary>
		/// <value>This value is always <c>null</c> because destructors have no return types.</value>
		IDomTypeReference IDomMember.ReturnType {
			get { return null; }
		}

		/// <summary>
		/// Gets a value indicating whether the collapsed text can be edited.
		/// </summary>
		/// <value><c>true</c> if the collapsed text can be edited; otherwise, <c>false</c>.</value>
		bool IOutliningNodeParseData.IndicatorVisible {
			get { return true; }
		}

		/// <summary>
		/// Gets a value indicating whether the node is a language transition.
		/// </summary>
		/// <value><c>true</c> if the node is a language transition; otherwise, <c>false</c>.</value>
		bool IOutliningNodeParseData.IsLanguageTransition {
			get { return false; }
		}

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
		/// Gets the end offset of the block.
		/// </summary>
		/// <value>The end offset of the block.</value>
		public int BlockEndOffset { 
			get { return this.blockEndOffset; }
			set { this.blockEndOffset = value; }
		}

		/// <summary>
		/// Gets the start offset of the block.
		/// </summary>
		/// <value>The start offset of the block.</value>
		public int BlockStartOffset { 
			get { return this.blockStartOffset; }
			set { this.blockStartOffset = value; }
		}

		/// <summary>
		/// Returns the text that represents the syntax node.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage"/> with which the node is associated.</param>
		/// <param name="detailLevel">One of the <see cref="DisplayTextDetailLevel"/> values.</param>
		/// <returns>The text that represents the syntax node.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			global::System.Text.StringBuilder builder = new StringBuilder();
			builder.Append("~");
			if (this.Name != null)
				builder.Append(this.Name.Text);
			else
				builder.Append("<ERROR>");
			builder.Append("(");
			builder.Append(")");

			return builder.ToString();
		}

		/// <summary>
		/// Gets the index of the image associated with the node type.
		/// </summary>
		/// <value>
		/// An image index (stored in the language service's <c>ImageList</c>) associated with
		/// a particular node type.  Returns -1 if no image is associated.
		/// </value>
		public override int ImageIndex {
			get { return 12; }
		}

		/// <summary>
		/// Gets a value indicating whether the method is static.
		/// </summary>
		/// <value>This value is always <c>false</c> because destructors are not static.</value>
		public bool IsStatic {
			get { return false; }
		}

		/// <summary>
		/// Gets a key value that is used for efficient hashed lookups.
		/// </summary>
		/// <value>A key value that is used for efficient hashed lookups.</value>
		public override string Key {
			get { return global::QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom.DomDocumentationProvider.BuildMemberDocId(this); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		/// <value>A <c>DotNetNodeType</c> value.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.DestructorDeclaration;}
		}

		/// <summary>
		/// Gets the collection of <c>Statement</c> objects that make up the destructor body.
		/// </summary>
		/// <value>A <c>IAstNodeList</c> that contains the set of <c>Statements</c> associated with the destructor.</value>
		public IAstNodeList Statements {
			get { return new AstNodeListWrapper(this, DestructorDeclaration.StatementContextID); }
		}

		/// <summary>
		/// A context ID representing a <c>Statement</c> child node.
		/// </summary>
		public const byte StatementContextID = 8;

		// Data members
		private int blockEndOffset = -1;
		private int blockStartOffset = -1;

	}
}
