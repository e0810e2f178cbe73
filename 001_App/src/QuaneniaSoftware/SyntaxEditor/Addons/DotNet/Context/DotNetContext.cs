using System;
using System.Collections;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context {

	/// <summary>
	/// Represents the contextual characteristics of a document offset (the expression that ends there and what it resolves to).
	/// </summary>
	public abstract class DotNetContext {

		private SyntaxLanguage language;
		private int targetOffset;
		private DotNetContextType type;
		private DotNetContextItem[] items;
		private bool startsWithDot;
		private CompilationUnit compilationUnit;
		private DotNetProjectResolver projectResolver;
		private IAstNode containingNode;
		private IDomMember memberDeclarationNode;
		private IDomType typeDeclarationNode;
		private string[] importedNamespaces;
		private string documentationComment;
		private TextRange initializationTextRange = TextRange.Deleted;
		private TextRange parameterTextRange = TextRange.Deleted;
		private DomBindingFlags additionalBindingFlags;

		/// <summary>
		/// Initializes a new instance of the <see cref="DotNetContext"/> class.
		/// </summary>
		/// <param name="baseContext">A context whose declaration nodes, imports and resolver are copied, or <c>null</c>.</param>
		/// <param name="language">The language.</param>
		/// <param name="offset">The target offset.</param>
		/// <param name="type">The kind of context.</param>
		/// <param name="items">The <see cref="DotNetContextItem"/> items, or <c>null</c>.</param>
		protected DotNetContext(DotNetContext baseContext, SyntaxLanguage language, int offset, DotNetContextType type, ArrayList items) {
			this.language = language;
			this.targetOffset = offset;
			this.type = type;
			if (items != null)
				this.items = (DotNetContextItem[])items.ToArray(typeof(DotNetContextItem));
			if (baseContext != null) {
				this.compilationUnit = baseContext.compilationUnit;
				this.projectResolver = baseContext.projectResolver;
				this.containingNode = baseContext.containingNode;
				this.memberDeclarationNode = baseContext.memberDeclarationNode;
				this.typeDeclarationNode = baseContext.typeDeclarationNode;
				this.importedNamespaces = baseContext.importedNamespaces;
				this.additionalBindingFlags = baseContext.additionalBindingFlags;
			}
		}

		#region Properties

		/// <summary>Gets the language of the context.</summary>
		public SyntaxLanguage Language {
			get { return language; }
		}

		/// <summary>Gets the target offset.</summary>
		public int TargetOffset {
			get { return targetOffset; }
		}

		/// <summary>Gets or sets the kind of context.</summary>
		public DotNetContextType Type {
			get { return type; }
			set { type = value; }
		}

		/// <summary>Gets the items of the expression, or <c>null</c>.</summary>
		public DotNetContextItem[] Items {
			get { return items; }
		}

		/// <summary>Gets the last item (the one at the target offset), or <c>null</c>.</summary>
		public DotNetContextItem TargetItem {
			get { return ((items != null) && (items.Length > 0) ? items[items.Length - 1] : null); }
		}

		/// <summary>Gets or sets whether the expression starts with a dot (VB <c>With</c> blocks).</summary>
		public bool StartsWithDot {
			get { return startsWithDot; }
			set { startsWithDot = value; }
		}

		/// <summary>Gets or sets the compilation unit.</summary>
		public CompilationUnit CompilationUnit {
			get { return compilationUnit; }
			set { compilationUnit = value; }
		}

		/// <summary>Gets or sets the project resolver.</summary>
		public DotNetProjectResolver ProjectResolver {
			get { return projectResolver; }
			set { projectResolver = value; }
		}

		/// <summary>Gets or sets the innermost node that contains the target offset.</summary>
		public IAstNode ContainingNode {
			get { return containingNode; }
			set { containingNode = value; }
		}

		/// <summary>Gets or sets the member declaration that contains the target offset.</summary>
		public IDomMember MemberDeclarationNode {
			get { return memberDeclarationNode; }
			set { memberDeclarationNode = value; }
		}

		/// <summary>Gets or sets the type declaration that contains the target offset.</summary>
		public IDomType TypeDeclarationNode {
			get { return typeDeclarationNode; }
			set { typeDeclarationNode = value; }
		}

		/// <summary>Gets or sets the namespaces imported at the target offset.</summary>
		public string[] ImportedNamespaces {
			get { return importedNamespaces; }
			set { importedNamespaces = value; }
		}

		/// <summary>Gets or sets the documentation comment text before the target offset.</summary>
		public string DocumentationComment {
			get { return documentationComment; }
			set { documentationComment = value; }
		}

		/// <summary>Gets or sets the text range of an initializer at the target offset.</summary>
		public TextRange InitializationTextRange {
			get { return initializationTextRange; }
			set { initializationTextRange = value; }
		}

		/// <summary>Gets or sets the text range of the argument list at the target offset.</summary>
		public TextRange ParameterTextRange {
			get { return parameterTextRange; }
			set { parameterTextRange = value; }
		}

		/// <summary>Gets or sets binding flags added to every member look-up of the context.</summary>
		public DomBindingFlags AdditionalBindingFlags {
			get { return additionalBindingFlags; }
			set { additionalBindingFlags = value; }
		}

		/// <summary>Gets whether the language compares names with case.</summary>
		public virtual bool IsLanguageCaseSensitive {
			get { return true; }
		}

		#endregion

		#region Methods

		/// <summary>Gets whether there is nothing to resolve in the context.</summary>
		internal bool IsEmpty() {
			return (type == DotNetContextType.None);
		}

		/// <summary>Inserts items at the specified index.</summary>
		/// <param name="index">The index.</param>
		/// <param name="newItems">The items to insert.</param>
		public void InsertItems(int index, DotNetContextItem[] newItems) {
			if ((newItems == null) || (newItems.Length == 0))
				return;
			ArrayList list = (items != null ? new ArrayList(items) : new ArrayList());
			list.InsertRange(Math.Max(0, Math.Min(index, list.Count)), newItems);
			items = (DotNetContextItem[])list.ToArray(typeof(DotNetContextItem));
		}

		/// <summary>Inserts, at the specified index, an item that stands for the type a following member is taken from.</summary>
		/// <param name="index">The index of the member item; the member item moves to <c>index + 1</c>.</param>
		/// <param name="type">The type.</param>
		public void AddTypeLevel(int index, IDomType type) {
			TextRange textRange = ((items != null) && (index < items.Length) ? items[index].TextRange : TextRange.Deleted);
			DotNetContextItem item = new DotNetContextItem(DotNetContextItemType.Type, textRange, (type != null ? type.Name : null));
			item.ResolvedInfo = type;
			this.InsertItems(index, new DotNetContextItem[] { item });
		}

		/// <summary>Gets the binding flags that every member look-up of the item adds (case-insensitivity of the language and <see cref="AdditionalBindingFlags"/>).</summary>
		/// <param name="index">The item index.</param>
		public DomBindingFlags GetLookupBindingFlags(int index) {
			DomBindingFlags flags = additionalBindingFlags;
			if (!this.IsLanguageCaseSensitive)
				flags |= DomBindingFlags.IgnoreCase;
			return flags;
		}

		/// <summary>
		/// Resolves the indexing of the item at the specified index: the element type of an array, or the indexer of the type.
		/// </summary>
		/// <param name="projectResolver">The project resolver.</param>
		/// <param name="type">The type of the indexed expression.</param>
		/// <param name="index">The item index.</param>
		/// <param name="allowArrays">Whether an array type gives its element type.</param>
		/// <returns>The element <see cref="IDomType"/>, the indexer <see cref="IDomMember"/>, or <c>null</c>.</returns>
		public object ResolveArrayTarget(DotNetProjectResolver projectResolver, IDomType type, int index, bool allowArrays) {
			if ((projectResolver == null) || (type == null))
				return null;
			int[] counts = ((items != null) && (index < items.Length) ? items[index].IndexerParameterCounts : null);
			int parameterCount = ((counts != null) && (counts.Length > 0) ? counts[0] : 1);
			if (allowArrays && (type.ArrayRanks != null) && (type.ArrayRanks.Length > 0)) {
				Code.Resolution.ArrayDomType arrayType = type as Code.Resolution.ArrayDomType;
				if (arrayType != null)
					return arrayType.ElementType;
			}
			IDomMember[] indexers = projectResolver.FindIndexers(typeDeclarationNode, type, DomBindingFlags.Instance | DomBindingFlags.AllAccessTypes | this.GetLookupBindingFlags(index), parameterCount);
			return ((indexers != null) && (indexers.Length > 0) ? indexers[0] : null);
		}

		/// <summary>Gets the declared type of a variable, or the type of its initializer when the declared one does not resolve.</summary>
		/// <param name="variable">The variable declarator.</param>
		/// <param name="contextType">The type that contains the variable.</param>
		public IDomTypeReference GetVariableTypeReference(VariableDeclarator variable, IDomType contextType) {
			if (variable == null)
				return null;
			IDomTypeReference declaredType = variable.ReturnType;
			Expression initializer = variable.Initializer as Expression;
			if ((initializer != null) && ((declaredType == null) || ((projectResolver != null) && (declaredType.Resolve(projectResolver) == null)))) {
				IDomTypeReference initializerType = Code.Resolution.ExpressionResolver.Resolve(this, contextType, initializer);
				if (initializerType != null)
					return initializerType;
			}
			return declaredType;
		}

		/// <summary>Resolves the argument types of the specified item.</summary>
		/// <param name="item">The item.</param>
		/// <param name="contextType">The type that contains the expression.</param>
		internal virtual void ResolveArguments(DotNetContextItem item, IDomType contextType) {
			if ((item == null) || (item.ResolvedArguments != null) || (item.UnresolvedArguments == null))
				return;
			item.ResolvedArguments = new IDomTypeReference[item.UnresolvedArguments.Length];
			for (int index = 0; index < item.ResolvedArguments.Length; index++) {
				if (item.UnresolvedArguments[index] != null)
					item.ResolvedArguments[index] = Code.Resolution.ExpressionResolver.Resolve(this, contextType, item.UnresolvedArguments[index]);
			}
		}

		/// <summary>Resolves the context items against the compilation unit and project.</summary>
		/// <param name="document">The document, or <c>null</c>.</param>
		/// <param name="compilationUnit">The compilation unit.</param>
		/// <param name="projectResolver">The project resolver.</param>
		internal virtual void ResolveForCode(Document document, CompilationUnit compilationUnit, DotNetProjectResolver projectResolver) {
			this.compilationUnit = compilationUnit;
			this.projectResolver = projectResolver;
		}

		#endregion

		#region Static Methods

		/// <summary>Adds the local variables and parameters visible at the target offset of the context.</summary>
		/// <param name="context">The context.</param>
		/// <param name="declarations">The list that receives the <see cref="VariableDeclarator"/> and <see cref="ParameterDeclaration"/> nodes.</param>
		public static void RecursivelyAddAllLocalVariablesAndParameters(DotNetContext context, IList declarations) {
			if ((context == null) || (declarations == null))
				return;
			AstNode member = context.MemberDeclarationNode as AstNode;
			if (member == null) {
				AstNode containing = context.ContainingNode as AstNode;
				member = (containing != null ? containing.FindAncestor(typeof(IDomMember)) as AstNode : null);
			}
			if (member != null)
				AddDeclarations(member, context.TargetOffset, declarations);
		}

		private static void AddDeclarations(IAstNode node, int offset, IList declarations) {
			foreach (IAstNode child in ((AstNode)node).ChildNodes) {
				if (child == null)
					continue;
				if ((child is ParameterDeclaration) || ((child is VariableDeclarator) && (child.StartOffset <= offset))) {
					if (!declarations.Contains(child))
						declarations.Add(child);
				}
				if ((child.StartOffset <= offset) && (offset <= child.EndOffset)) {
					AddDeclarations(child, offset, declarations);
				}
				else if ((child.EndOffset < offset) && !(child is IBlockAstNode)) {
					// Declarations that precede the offset in the same scope
					foreach (IAstNode grandChild in ((AstNode)child).ChildNodes) {
						if ((grandChild is VariableDeclarator) && !declarations.Contains(grandChild))
							declarations.Add(grandChild);
					}
				}
			}
		}

		/// <summary>Gets the declared name of a variable, parameter or member node.</summary>
		/// <param name="node">The node.</param>
		public static string GetNodeName(IAstNode node) {
			VariableDeclarator variable = node as VariableDeclarator;
			if ((variable != null) && (variable.Name != null))
				return variable.Name.Text;
			ParameterDeclaration parameter = node as ParameterDeclaration;
			if ((parameter != null) && (parameter.Name != null))
				return parameter.Name.Text;
			IDomMember member = node as IDomMember;
			return (member != null ? member.Name : null);
		}

		/// <summary>Splits the text of a documentation comment tag.</summary>
		/// <param name="tagText">The tag text (e.g. <c>&lt;param name="x"&gt;</c>).</param>
		/// <param name="isStartTag">Whether the tag opens an element.</param>
		/// <param name="isEndTag">Whether the tag closes an element.</param>
		/// <param name="tagName">The element name.</param>
		internal static void SplitDocumentationTag(string tagText, out bool isStartTag, out bool isEndTag, out string tagName) {
			string text = (tagText ?? string.Empty).Trim();
			if (text.StartsWith("<"))
				text = text.Substring(1);
			if (text.EndsWith(">"))
				text = text.Substring(0, text.Length - 1);
			isEndTag = text.StartsWith("/") || text.EndsWith("/");
			isStartTag = !text.StartsWith("/");
			text = text.Trim('/').Trim();
			int end = 0;
			while ((end < text.Length) && !char.IsWhiteSpace(text[end]))
				end++;
			tagName = text.Substring(0, end);
		}

		#endregion
	}
}
