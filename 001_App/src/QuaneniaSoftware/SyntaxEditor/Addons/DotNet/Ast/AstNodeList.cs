using System;
using System.Collections;
using System.Collections.Generic;

namespace QuaneniaSoftware.SyntaxEditor {

	/// <summary>
	/// Represents a list of <see cref="IAstNode"/> objects; each node is kept with the context ID under which it was added.
	/// </summary>
	/// <remarks>
	/// When the list has a parent node, the nodes added to it get that node as their parent.
	/// A list created with a <c>null</c> parent only collects nodes (for instance while a parser gathers them).
	/// </remarks>
	public class AstNodeList : IAstNodeList {

		private IAstNode			parentNode;
		private List<IAstNode>		nodes		= new List<IAstNode>();
		private List<byte>			contextIDs	= new List<byte>();

		/// <summary>
		/// Initializes a new instance of the <see cref="AstNodeList"/> class.
		/// </summary>
		/// <param name="parentNode">The node that owns the list, or <c>null</c>.</param>
		public AstNodeList(IAstNode parentNode) {
			this.parentNode = parentNode;
		}

		private void Attach(IAstNode node) {
			if ((node != null) && (parentNode != null))
				node.ParentNode = parentNode;
		}

		private void Detach(IAstNode node) {
			if ((node != null) && (parentNode != null) && (node.ParentNode == parentNode) && (!nodes.Contains(node)))
				node.ParentNode = null;
		}

		/// <summary>
		/// Adds a node under the specified context ID.
		/// </summary>
		/// <param name="node">The node to add.</param>
		/// <param name="contextID">The context ID.</param>
		public void Add(IAstNode node, byte contextID) {
			if (node == null)
				return;
			nodes.Add(node);
			contextIDs.Add(contextID);
			this.Attach(node);
		}

		/// <summary>
		/// Adds a node to the end of the list.
		/// </summary>
		/// <param name="node">The node to add.</param>
		public void Add(IAstNode node) {
			this.Add(node, 0);
		}

		/// <summary>
		/// Adds a range of nodes to the end of the list.
		/// </summary>
		/// <param name="nodes">The nodes to add.</param>
		public void AddRange(IAstNode[] nodes) {
			this.AddRange(nodes, 0);
		}

		/// <summary>
		/// Adds a range of nodes under the specified context ID.
		/// </summary>
		/// <param name="nodes">The nodes to add.</param>
		/// <param name="contextID">The context ID.</param>
		public void AddRange(IAstNode[] nodes, byte contextID) {
			if (nodes == null)
				return;
			foreach (IAstNode node in nodes)
				this.Add(node, contextID);
		}

		/// <summary>
		/// Removes all nodes from the list.
		/// </summary>
		public void Clear() {
			IAstNode[] oldNodes = nodes.ToArray();
			nodes.Clear();
			contextIDs.Clear();
			foreach (IAstNode node in oldNodes)
				this.Detach(node);
		}

		/// <summary>
		/// Removes all nodes kept under the specified context ID.
		/// </summary>
		/// <param name="contextID">The context ID.</param>
		public void Clear(byte contextID) {
			for (int index = nodes.Count - 1; index >= 0; index--) {
				if (contextIDs[index] == contextID)
					this.RemoveAt(index);
			}
		}

		/// <summary>
		/// Returns whether the list contains the specified node.
		/// </summary>
		/// <param name="node">The node to look for.</param>
		/// <returns><c>true</c> if the node is in the list; otherwise, <c>false</c>.</returns>
		public bool Contains(IAstNode node) {
			return nodes.Contains(node);
		}

		/// <summary>
		/// Copies the nodes to an array.
		/// </summary>
		/// <param name="array">The target array.</param>
		/// <param name="index">The index in the target array at which copying begins.</param>
		public void CopyTo(Array array, int index) {
			((ICollection)nodes).CopyTo(array, index);
		}

		/// <summary>
		/// Gets the number of nodes in the list.
		/// </summary>
		public int Count {
			get { return nodes.Count; }
		}

		/// <summary>
		/// Returns the number of nodes kept under the specified context ID.
		/// </summary>
		/// <param name="contextID">The context ID.</param>
		/// <returns>The number of nodes.</returns>
		public int GetCount(byte contextID) {
			int count = 0;
			foreach (byte id in contextIDs) {
				if (id == contextID)
					count++;
			}
			return count;
		}

		/// <summary>
		/// Returns the context ID under which the node at the specified index is kept.
		/// </summary>
		/// <param name="index">The index of the node.</param>
		/// <returns>The context ID.</returns>
		public byte GetContextID(int index) {
			return contextIDs[index];
		}

		/// <summary>
		/// Returns an enumerator over the nodes.
		/// </summary>
		/// <returns>An enumerator over the nodes.</returns>
		public IEnumerator GetEnumerator() {
			return nodes.ToArray().GetEnumerator();
		}

		/// <summary>
		/// Returns the first node kept under the specified context ID.
		/// </summary>
		/// <param name="contextID">The context ID.</param>
		/// <returns>The node, or <c>null</c> if there is none.</returns>
		public IAstNode GetNode(byte contextID) {
			int index = contextIDs.IndexOf(contextID);
			return (index >= 0 ? nodes[index] : null);
		}

		/// <summary>
		/// Returns the nodes kept under the specified context ID, in list order.
		/// </summary>
		/// <param name="contextID">The context ID.</param>
		/// <returns>The nodes.</returns>
		public IAstNode[] GetNodes(byte contextID) {
			List<IAstNode> result = new List<IAstNode>();
			for (int index = 0; index < nodes.Count; index++) {
				if (contextIDs[index] == contextID)
					result.Add(nodes[index]);
			}
			return result.ToArray();
		}

		/// <summary>
		/// Returns the index of the specified node.
		/// </summary>
		/// <param name="node">The node to look for.</param>
		/// <returns>The index of the node, or <c>-1</c> if it is not in the list.</returns>
		public int IndexOf(IAstNode node) {
			return nodes.IndexOf(node);
		}

		/// <summary>
		/// Inserts a node at the specified index.
		/// </summary>
		/// <param name="index">The index at which to insert.</param>
		/// <param name="node">The node to insert.</param>
		public void Insert(int index, IAstNode node) {
			this.Insert(index, node, 0);
		}

		/// <summary>
		/// Inserts a node under the specified context ID at the specified index.
		/// </summary>
		/// <param name="index">The index at which to insert.</param>
		/// <param name="node">The node to insert.</param>
		/// <param name="contextID">The context ID.</param>
		public void Insert(int index, IAstNode node, byte contextID) {
			if (node == null)
				return;
			nodes.Insert(index, node);
			contextIDs.Insert(index, contextID);
			this.Attach(node);
		}

		/// <summary>
		/// Gets whether access to the list is synchronized.
		/// </summary>
		public bool IsSynchronized {
			get { return false; }
		}

		/// <summary>
		/// Gets or sets the node at the specified index.
		/// </summary>
		/// <param name="index">The index of the node.</param>
		public IAstNode this[int index] {
			get { return nodes[index]; }
			set {
				IAstNode oldNode = nodes[index];
				nodes[index] = value;
				this.Detach(oldNode);
				this.Attach(value);
			}
		}

		/// <summary>
		/// Gets the node that owns the list.
		/// </summary>
		public IAstNode ParentNode {
			get { return parentNode; }
		}

		/// <summary>
		/// Removes the specified node.
		/// </summary>
		/// <param name="node">The node to remove.</param>
		public void Remove(IAstNode node) {
			int index = nodes.IndexOf(node);
			if (index >= 0)
				this.RemoveAt(index);
		}

		/// <summary>
		/// Removes the node at the specified index.
		/// </summary>
		/// <param name="index">The index of the node to remove.</param>
		public void RemoveAt(int index) {
			IAstNode node = nodes[index];
			nodes.RemoveAt(index);
			contextIDs.RemoveAt(index);
			this.Detach(node);
		}

		/// <summary>
		/// Replaces the nodes kept under the specified context ID with another node.
		/// </summary>
		/// <param name="node">The new node, or <c>null</c> to only remove the old ones.</param>
		/// <param name="contextID">The context ID under which the node is kept.</param>
		public void Replace(IAstNode node, byte contextID) {
			int insertIndex = -1;
			for (int index = nodes.Count - 1; index >= 0; index--) {
				if (contextIDs[index] == contextID) {
					this.RemoveAt(index);
					insertIndex = index;
				}
			}
			if (node == null)
				return;
			if (insertIndex >= 0)
				this.Insert(insertIndex, node, contextID);
			else
				this.Add(node, contextID);
		}

		/// <summary>
		/// Sorts the nodes by their start offsets (nodes with equal offsets keep their order).
		/// </summary>
		public void SortByStartOffset() {
			int[] order = new int[nodes.Count];
			for (int index = 0; index < order.Length; index++)
				order[index] = index;
			IAstNode[] oldNodes = nodes.ToArray();
			byte[] oldIDs = contextIDs.ToArray();
			Array.Sort(order, delegate(int x, int y) {
				int result = oldNodes[x].StartOffset.CompareTo(oldNodes[y].StartOffset);
				return (result != 0 ? result : x.CompareTo(y));
			});
			for (int index = 0; index < order.Length; index++) {
				nodes[index] = oldNodes[order[index]];
				contextIDs[index] = oldIDs[order[index]];
			}
		}

		/// <summary>
		/// Gets an object that can be used to synchronize access to the list.
		/// </summary>
		public object SyncRoot {
			get { return this; }
		}

		/// <summary>
		/// Returns the nodes of the list as an array.
		/// </summary>
		/// <returns>The nodes of the list.</returns>
		public IAstNode[] ToArray() {
			return nodes.ToArray();
		}
	}
}
