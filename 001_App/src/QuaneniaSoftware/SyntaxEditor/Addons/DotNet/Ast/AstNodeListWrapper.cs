using System;
using System.Collections;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;

namespace QuaneniaSoftware.SyntaxEditor {

	/// <summary>
	/// Represents a live view of the child nodes of a node that are kept under one context ID.
	/// </summary>
	public class AstNodeListWrapper : IAstNodeList {

		private AstNode	node;
		private byte	contextID;

		/// <summary>
		/// Initializes a new instance of the <see cref="AstNodeListWrapper"/> class.
		/// </summary>
		/// <param name="node">The node whose child nodes are viewed.</param>
		/// <param name="contextID">The context ID of the child nodes in the view.</param>
		public AstNodeListWrapper(AstNode node, byte contextID) {
			this.node = node;
			this.contextID = contextID;
		}

		private AstNodeList List {
			get { return (AstNodeList)node.ChildNodes; }
		}

		// Returns the index in the child node list of the view's node at the specified index
		private int GetListIndex(int index) {
			AstNodeList list = this.List;
			int count = 0;
			for (int listIndex = 0; listIndex < list.Count; listIndex++) {
				if (list.GetContextID(listIndex) == contextID) {
					if (count == index)
						return listIndex;
					count++;
				}
			}
			return -1;
		}

		/// <summary>
		/// Adds a node to the end of the view.
		/// </summary>
		/// <param name="node">The node to add.</param>
		public void Add(IAstNode node) {
			this.List.Add(node, contextID);
		}

		/// <summary>
		/// Adds a range of nodes to the end of the view.
		/// </summary>
		/// <param name="nodes">The nodes to add.</param>
		public void AddRange(IAstNode[] nodes) {
			this.List.AddRange(nodes, contextID);
		}

		/// <summary>
		/// Removes all nodes of the view.
		/// </summary>
		public void Clear() {
			if (node.ChildNodeCount > 0)
				this.List.Clear(contextID);
		}

		/// <summary>
		/// Returns whether the view contains the specified node.
		/// </summary>
		/// <param name="node">The node to look for.</param>
		/// <returns><c>true</c> if the node is in the view; otherwise, <c>false</c>.</returns>
		public bool Contains(IAstNode node) {
			return (this.IndexOf(node) >= 0);
		}

		/// <summary>
		/// Copies the nodes to an array.
		/// </summary>
		/// <param name="array">The target array.</param>
		/// <param name="index">The index in the target array at which copying begins.</param>
		public void CopyTo(Array array, int index) {
			this.ToArray().CopyTo(array, index);
		}

		/// <summary>
		/// Gets the number of nodes in the view.
		/// </summary>
		public int Count {
			get { return (node.ChildNodeCount > 0 ? this.List.GetCount(contextID) : 0); }
		}

		/// <summary>
		/// Returns an enumerator over the nodes.
		/// </summary>
		/// <returns>An enumerator over the nodes.</returns>
		public IEnumerator GetEnumerator() {
			return this.ToArray().GetEnumerator();
		}

		/// <summary>
		/// Returns the index of the specified node in the view.
		/// </summary>
		/// <param name="node">The node to look for.</param>
		/// <returns>The index of the node, or <c>-1</c> if it is not in the view.</returns>
		public int IndexOf(IAstNode node) {
			return Array.IndexOf(this.ToArray(), node);
		}

		/// <summary>
		/// Inserts a node at the specified index of the view.
		/// </summary>
		/// <param name="index">The index at which to insert.</param>
		/// <param name="node">The node to insert.</param>
		public void Insert(int index, IAstNode node) {
			int listIndex = this.GetListIndex(index);
			if (listIndex < 0)
				this.Add(node);
			else
				this.List.Insert(listIndex, node, contextID);
		}

		/// <summary>
		/// Gets whether access to the view is synchronized.
		/// </summary>
		public bool IsSynchronized {
			get { return false; }
		}

		/// <summary>
		/// Gets or sets the node at the specified index.
		/// </summary>
		/// <param name="index">The index of the node.</param>
		public IAstNode this[int index] {
			get {
				int listIndex = this.GetListIndex(index);
				if (listIndex < 0)
					throw new ArgumentOutOfRangeException("index");
				return this.List[listIndex];
			}
			set {
				int listIndex = this.GetListIndex(index);
				if (listIndex < 0)
					throw new ArgumentOutOfRangeException("index");
				this.List[listIndex] = value;
			}
		}

		/// <summary>
		/// Gets the node whose child nodes are viewed.
		/// </summary>
		public IAstNode ParentNode {
			get { return node; }
		}

		/// <summary>
		/// Removes the specified node from the view.
		/// </summary>
		/// <param name="node">The node to remove.</param>
		public void Remove(IAstNode node) {
			int index = this.IndexOf(node);
			if (index >= 0)
				this.RemoveAt(index);
		}

		/// <summary>
		/// Removes the node at the specified index of the view.
		/// </summary>
		/// <param name="index">The index of the node to remove.</param>
		public void RemoveAt(int index) {
			int listIndex = this.GetListIndex(index);
			if (listIndex < 0)
				throw new ArgumentOutOfRangeException("index");
			this.List.RemoveAt(listIndex);
		}

		/// <summary>
		/// Replaces the child node kept under the specified context ID of the viewed node.
		/// </summary>
		/// <param name="node">The new node, or <c>null</c> to only remove the old one.</param>
		/// <param name="contextID">The context ID under which the node is kept.</param>
		public void Replace(IAstNode node, byte contextID) {
			this.List.Replace(node, contextID);
		}

		/// <summary>
		/// Sorts the nodes of the viewed node by their start offsets.
		/// </summary>
		public void SortByStartOffset() {
			this.List.SortByStartOffset();
		}

		/// <summary>
		/// Gets an object that can be used to synchronize access to the view.
		/// </summary>
		public object SyncRoot {
			get { return this; }
		}

		/// <summary>
		/// Returns the nodes of the view as an array.
		/// </summary>
		/// <returns>The nodes of the view.</returns>
		public IAstNode[] ToArray() {
			if (node.ChildNodeCount == 0)
				return new IAstNode[0];
			return this.List.GetNodes(contextID);
		}
	}
}
