using System;
using System.Collections;

namespace QuaneniaSoftware.SyntaxEditor {

	/// <summary>
	/// Provides the base requirements for a list of <see cref="IAstNode"/> objects.
	/// </summary>
	public interface IAstNodeList : ICollection {

		/// <summary>
		/// Gets or sets the node at the specified index.
		/// </summary>
		IAstNode this[int index] { get; set; }

		/// <summary>
		/// Gets the node that owns the list; the nodes added to the list get it as their parent.
		/// </summary>
		IAstNode ParentNode { get; }

		/// <summary>
		/// Adds a node to the end of the list.
		/// </summary>
		/// <param name="node">The node to add.</param>
		void Add(IAstNode node);

		/// <summary>
		/// Adds a range of nodes to the end of the list.
		/// </summary>
		/// <param name="nodes">The nodes to add.</param>
		void AddRange(IAstNode[] nodes);

		/// <summary>
		/// Removes all nodes from the list.
		/// </summary>
		void Clear();

		/// <summary>
		/// Returns whether the list contains the specified node.
		/// </summary>
		/// <param name="node">The node to look for.</param>
		/// <returns><c>true</c> if the node is in the list; otherwise, <c>false</c>.</returns>
		bool Contains(IAstNode node);

		/// <summary>
		/// Returns the index of the specified node.
		/// </summary>
		/// <param name="node">The node to look for.</param>
		/// <returns>The index of the node, or <c>-1</c> if it is not in the list.</returns>
		int IndexOf(IAstNode node);

		/// <summary>
		/// Inserts a node at the specified index.
		/// </summary>
		/// <param name="index">The index at which to insert.</param>
		/// <param name="node">The node to insert.</param>
		void Insert(int index, IAstNode node);

		/// <summary>
		/// Removes the specified node.
		/// </summary>
		/// <param name="node">The node to remove.</param>
		void Remove(IAstNode node);

		/// <summary>
		/// Removes the node at the specified index.
		/// </summary>
		/// <param name="index">The index of the node to remove.</param>
		void RemoveAt(int index);

		/// <summary>
		/// Replaces the node kept under the specified context ID with another node.
		/// </summary>
		/// <param name="node">The new node, or <c>null</c> to only remove the old one.</param>
		/// <param name="contextID">The context ID under which the node is kept.</param>
		void Replace(IAstNode node, byte contextID);

		/// <summary>
		/// Sorts the nodes by their start offsets.
		/// </summary>
		void SortByStartOffset();

		/// <summary>
		/// Returns the nodes of the list as an array.
		/// </summary>
		/// <returns>The nodes of the list.</returns>
		IAstNode[] ToArray();
	}
}
