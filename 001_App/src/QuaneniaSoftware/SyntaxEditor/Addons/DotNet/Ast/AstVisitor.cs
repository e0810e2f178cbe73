namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents the base class of a visitor that walks an AST.
	/// </summary>
	/// <remarks>
	/// Each node calls <see cref="OnVisiting"/> for itself, visits its child nodes if that returned <c>true</c>,
	/// and then calls <see cref="OnVisited"/>.
	/// </remarks>
	public class AstVisitor {

		/// <summary>
		/// Called after a node and its child nodes have been visited.
		/// </summary>
		/// <param name="node">The node.</param>
		public virtual void OnVisited(AstNode node) {}

		/// <summary>
		/// Called before a node is visited.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <returns><c>true</c> if the child nodes of the node should be visited; otherwise, <c>false</c>.</returns>
		public virtual bool OnVisiting(AstNode node) {
			return true;
		}
	}
}
