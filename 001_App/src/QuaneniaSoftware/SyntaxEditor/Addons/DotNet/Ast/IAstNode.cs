using System;

namespace QuaneniaSoftware.SyntaxEditor {

	/// <summary>
	/// Provides the base requirements for a node in an abstract syntax tree.
	/// </summary>
	public interface IAstNode {

		/// <summary>
		/// Gets the collection of child nodes.
		/// </summary>
		IAstNodeList ChildNodes { get; }

		/// <summary>
		/// Gets or sets the end offset of the node.
		/// </summary>
		int EndOffset { get; set; }

		/// <summary>
		/// Gets or sets the parent node.
		/// </summary>
		IAstNode ParentNode { get; set; }

		/// <summary>
		/// Gets or sets the start offset of the node.
		/// </summary>
		int StartOffset { get; set; }

		/// <summary>
		/// Gets or sets the text range of the node.
		/// </summary>
		TextRange TextRange { get; set; }

		/// <summary>
		/// Returns whether the node contains the specified offset.
		/// </summary>
		/// <param name="offset">The offset to examine.</param>
		/// <returns><c>true</c> if the offset lies within the node; otherwise, <c>false</c>.</returns>
		bool Contains(int offset);

		/// <summary>
		/// Returns the nearest ancestor node that is an instance of the specified type.
		/// </summary>
		/// <param name="type">The type (class or interface) to look for.</param>
		/// <returns>The ancestor node, or <c>null</c> if there is none.</returns>
		IAstNode FindAncestor(Type type);
	}
}
