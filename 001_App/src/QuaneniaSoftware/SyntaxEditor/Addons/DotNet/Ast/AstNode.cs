using System;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents the base class of every .NET language AST node.
	/// </summary>
	/// <remarks>
	/// A node keeps its child nodes in one list, each under a context ID; derived classes read and write
	/// them with <see cref="GetChildNode"/>, <c>ChildNodes.Replace(node, contextID)</c> and
	/// <see cref="AstNodeListWrapper"/>. Context IDs 0-4 are free for the base classes; derived classes use 5 and up.
	/// </remarks>
	public abstract class AstNode : IAstNode {

		private AstNodeList		childNodes;
		private AstNodeList		comments;
		private int				endOffset	= -1;
		private IAstNode		parentNode;
		private int				startOffset	= -1;

		/// <summary>
		/// Initializes a new instance of the <see cref="AstNode"/> class.
		/// </summary>
		protected AstNode() {}

		/// <summary>
		/// Initializes a new instance of the <see cref="AstNode"/> class.
		/// </summary>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		protected AstNode(TextRange textRange) {
			this.TextRange = textRange;
		}

		/// <summary>
		/// Accepts a visitor: calls it for this node and, if it asks for them, for the child nodes.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public void Accept(AstVisitor visitor) {
			if (visitor != null)
				this.AcceptCore(visitor);
		}

		/// <summary>
		/// Lets the visitor visit each of the specified nodes.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		/// <param name="nodes">The nodes to visit.</param>
		protected void AcceptChildren(AstVisitor visitor, IAstNodeList nodes) {
			if (nodes == null)
				return;
			foreach (IAstNode node in nodes.ToArray()) {
				AstNode astNode = node as AstNode;
				if (astNode != null)
					astNode.Accept(visitor);
			}
		}

		/// <summary>
		/// Performs the double dispatch for a visitor.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		protected abstract void AcceptCore(AstVisitor visitor);

		/// <summary>
		/// Gets the number of child nodes.
		/// </summary>
		public int ChildNodeCount {
			get { return (childNodes != null ? childNodes.Count : 0); }
		}

		/// <summary>
		/// Gets the list of child nodes (each kept under its context ID).
		/// </summary>
		public IAstNodeList ChildNodes {
			get {
				if (childNodes == null)
					childNodes = new AstNodeList(this);
				return childNodes;
			}
		}

		/// <summary>
		/// Gets the comments that belong to the node.
		/// </summary>
		public IAstNodeList Comments {
			get {
				if (comments == null)
					comments = new AstNodeList(this);
				return comments;
			}
		}

		/// <summary>
		/// Returns whether the offset lies within the node (its end offset included).
		/// </summary>
		/// <param name="offset">The offset to examine.</param>
		/// <returns><c>true</c> if the offset lies within the node; otherwise, <c>false</c>.</returns>
		public bool Contains(int offset) {
			return (startOffset >= 0) && (offset >= startOffset) && (offset <= endOffset);
		}

		/// <summary>
		/// Gets or sets the end offset of the node.
		/// </summary>
		public int EndOffset {
			get { return endOffset; }
			set { endOffset = value; }
		}

		/// <summary>
		/// Returns the nearest ancestor node that is an instance of the specified type.
		/// </summary>
		/// <param name="type">The type (class or interface) to look for.</param>
		/// <returns>The ancestor node, or <c>null</c> if there is none.</returns>
		public IAstNode FindAncestor(Type type) {
			IAstNode node = parentNode;
			while (node != null) {
				if (type.IsInstanceOfType(node))
					return node;
				node = node.ParentNode;
			}
			return null;
		}

		/// <summary>
		/// Returns the first child node kept under the specified context ID.
		/// </summary>
		/// <param name="contextID">The context ID.</param>
		/// <returns>The child node, or <c>null</c> if there is none.</returns>
		protected IAstNode GetChildNode(byte contextID) {
			return (childNodes != null ? childNodes.GetNode(contextID) : null);
		}

		/// <summary>
		/// Returns the text that represents the node for display purposes.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage"/> in which to display.</param>
		/// <param name="detailLevel">The <see cref="DisplayTextDetailLevel"/>.</param>
		/// <returns>The text that represents the node.</returns>
		public virtual string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			return this.NodeType.ToString();
		}

		/// <summary>
		/// Returns whether the modifiers hold an access modifier (public, protected, internal or private).
		/// </summary>
		/// <param name="modifiers">The modifiers.</param>
		/// <returns><c>true</c> if an access modifier is present; otherwise, <c>false</c>.</returns>
		public static bool HasAccessModifier(Modifiers modifiers) {
			return ((modifiers & Modifiers.AccessMask) != Modifiers.None);
		}

		/// <summary>
		/// Gets whether the node has a start offset (nodes made up by the parser have none).
		/// </summary>
		public bool HasStartOffset {
			get { return (startOffset >= 0); }
		}

		/// <summary>
		/// Gets the index of the image that represents the node, or <c>-1</c> if there is none.
		/// </summary>
		public virtual int ImageIndex {
			get { return -1; }
		}

		/// <summary>
		/// Gets a key that identifies the node among its siblings (for instance for outlining).
		/// </summary>
		public virtual string Key {
			get {
				AstNode parent = parentNode as AstNode;
				string key = this.NodeType.ToString() + ":" + this.GetDisplayText(DotNetLanguage.CSharp, DisplayTextDetailLevel.Default);
				return (parent != null ? parent.Key + "/" + key : key);
			}
		}

		/// <summary>
		/// Gets the category of the node.
		/// </summary>
		public virtual DotNetNodeCategory NodeCategory {
			get { return DotNetNodeCategory.Other; }
		}

		/// <summary>
		/// Gets the type of the node.
		/// </summary>
		public abstract DotNetNodeType NodeType { get; }

		/// <summary>
		/// Gets or sets the parent node.
		/// </summary>
		public IAstNode ParentNode {
			get { return parentNode; }
			set { parentNode = value; }
		}

		/// <summary>
		/// Gets the nearest type declaration that contains the node.
		/// </summary>
		public TypeDeclaration ParentTypeDeclaration {
			get { return this.FindAncestor(typeof(TypeDeclaration)) as TypeDeclaration; }
		}

		/// <summary>
		/// Gets the root node of the tree that contains the node.
		/// </summary>
		public IAstNode RootNode {
			get {
				IAstNode node = this;
				while (node.ParentNode != null)
					node = node.ParentNode;
				return node;
			}
		}

		/// <summary>
		/// Gets or sets the start offset of the node.
		/// </summary>
		public int StartOffset {
			get { return startOffset; }
			set { startOffset = value; }
		}

		/// <summary>
		/// Gets or sets the text range of the node.
		/// </summary>
		public TextRange TextRange {
			get { return new TextRange(startOffset, endOffset); }
			set {
				startOffset = value.StartOffset;
				endOffset = value.EndOffset;
			}
		}
	}
}
