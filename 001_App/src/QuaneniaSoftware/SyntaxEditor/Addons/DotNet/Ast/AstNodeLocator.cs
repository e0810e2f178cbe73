using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Locates nodes in an AST by offset.
	/// </summary>
	public class AstNodeLocator {

		/// <summary>
		/// Returns the node that starts at or next after an offset: descends through the nodes that contain the
		/// offset and returns the first child node that starts at or after it.
		/// </summary>
		/// <param name="compilationUnit">The <see cref="CompilationUnit"/> to search.</param>
		/// <param name="offset">The offset.</param>
		/// <returns>
		/// The first node that starts at or after the offset within the innermost node that contains it;
		/// that innermost node if no child node follows the offset; or <c>null</c> if there is no compilation unit.
		/// </returns>
		public IAstNode FindNodeAtOrAfter(CompilationUnit compilationUnit, int offset) {
			if (compilationUnit == null)
				return null;
			IAstNode node = compilationUnit;
			while (true) {
				IAstNode next = null;
				IAstNode containing = null;
				foreach (IAstNode child in node.ChildNodes.ToArray()) {
					if (child.StartOffset < 0)
						continue;
					if (child.StartOffset >= offset) {
						if ((next == null) || (child.StartOffset < next.StartOffset))
							next = child;
					}
					else if ((offset < child.EndOffset) && (containing == null))
						containing = child;
				}
				if (containing != null)
					node = containing;
				else if (next != null)
					return next;
				else
					return node;
			}
		}
	}
}
