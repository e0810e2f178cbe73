using System;
using System.Collections;
using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST compilation unit node: the root of the tree of one source file.
	/// </summary>
	/// <remarks>
	/// Child context IDs: 5 namespace members, 6 using directive section, 7 extern alias directive section, 8 global attribute sections.
	/// <see cref="Types"/> lists every type declaration of the file (nested ones too) without being their parent.
	/// </remarks>
	public class CompilationUnit : AstNode {

		/// <summary>
		/// A context ID representing a namespace member (namespace or type declaration) child node.
		/// </summary>
		public const byte NamespaceMemberContextID = 5;

		/// <summary>
		/// A context ID representing the <c>UsingDirectiveSection</c> child node.
		/// </summary>
		public const byte UsingDirectiveSectionContextID = 6;

		/// <summary>
		/// A context ID representing the <c>ExternAliasDirectiveSection</c> child node.
		/// </summary>
		public const byte ExternAliasDirectiveSectionContextID = 7;

		/// <summary>
		/// A context ID representing a global <c>AttributeSection</c> child node.
		/// </summary>
		public const byte GlobalAttributeSectionContextID = 8;

		private IList			documentationCommentTextRanges;
		private IList			multiLineCommentTextRanges;
		private string			optionCompare;
		private string			optionExplicit;
		private string			optionInfer;
		private string			optionStrict;
		private IList			regionTextRanges;
		private DotNetLanguage	sourceLanguage;
		private ArrayList		syntaxErrors	= new ArrayList();
		private AstNodeList		types			= new AstNodeList(null);

		/// <summary>
		/// Initializes a new instance of the <see cref="CompilationUnit"/> class.
		/// </summary>
		public CompilationUnit() {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the text ranges of the documentation comments.
		/// </summary>
		public IList DocumentationCommentTextRanges {
			get { return documentationCommentTextRanges; }
			set { documentationCommentTextRanges = value; }
		}

		/// <summary>
		/// Gets or sets the extern alias directive section.
		/// </summary>
		public ExternAliasDirectiveSection ExternAliasDirectives {
			get { return this.GetChildNode(ExternAliasDirectiveSectionContextID) as ExternAliasDirectiveSection; }
			set { this.ChildNodes.Replace(value, ExternAliasDirectiveSectionContextID); }
		}

		/// <summary>
		/// Returns the innermost node whose text range contains the offset.
		/// </summary>
		/// <param name="offset">The offset.</param>
		/// <returns>The innermost node that contains the offset; the compilation unit itself if no other node does.</returns>
		public IAstNode GetContainingNode(int offset) {
			IAstNode node = this;
			while (true) {
				IAstNode containing = null;
				foreach (IAstNode child in node.ChildNodes.ToArray()) {
					if ((child.StartOffset >= 0) && (child.StartOffset <= offset) && (offset < child.EndOffset)) {
						containing = child;
						break;
					}
				}
				if (containing == null) {
					// An offset at the end of a node whose end is not followed by another node still belongs to it
					foreach (IAstNode child in node.ChildNodes.ToArray()) {
						if ((child.StartOffset >= 0) && (child.StartOffset < offset) && (offset == child.EndOffset) && (!(child is QualifiedIdentifier))) {
							containing = child;
							break;
						}
					}
				}
				if (containing == null)
					return node;
				node = containing;
			}
		}

		/// <summary>
		/// Returns the namespaces and namespace aliases that are imported at the place of the node: the enclosing
		/// namespaces (innermost first, each followed by its parent namespaces), then the using directives of the enclosing
		/// namespace declarations and of the compilation unit.
		/// </summary>
		/// <param name="node">The node, or <c>null</c> for the compilation unit level.</param>
		/// <param name="importedNamespaces">Receives the imported namespace names.</param>
		/// <param name="namespaceAliases">Receives the aliases: alias name to namespace (or type) name.</param>
		public void GetImportedNamespaces(IAstNode node, out string[] importedNamespaces, out Hashtable namespaceAliases) {
			ArrayList namespaces = new ArrayList();
			namespaceAliases = new Hashtable();
			ArrayList sections = new ArrayList();
			for (IAstNode current = node; current != null; current = current.ParentNode) {
				NamespaceDeclaration namespaceDeclaration = current as NamespaceDeclaration;
				if (namespaceDeclaration != null) {
					string prefix = GetNamespaceName(namespaceDeclaration);
					while (!string.IsNullOrEmpty(prefix)) {
						if (!namespaces.Contains(prefix))
							namespaces.Add(prefix);
						int index = prefix.LastIndexOfAny(new char[] { '.', '/' });
						prefix = (index > 0 ? prefix.Substring(0, index) : null);
					}
					if (namespaceDeclaration.UsingDirectives != null)
						sections.Add(namespaceDeclaration.UsingDirectives);
				}
			}
			if (this.UsingDirectives != null)
				sections.Add(this.UsingDirectives);
			foreach (UsingDirectiveSection section in sections) {
				foreach (IAstNode directiveNode in section.Directives) {
					UsingDirective directive = directiveNode as UsingDirective;
					if ((directive == null) || (directive.NamespaceName == null) || (directive.NamespaceName.Text == null))
						continue;
					if (directive.Alias != null) {
						if (!namespaceAliases.ContainsKey(directive.Alias))
							namespaceAliases[directive.Alias] = directive.NamespaceName.Text;
					}
					else if (!namespaces.Contains(directive.NamespaceName.Text))
						namespaces.Add(directive.NamespaceName.Text);
				}
			}
			importedNamespaces = (string[])namespaces.ToArray(typeof(string));
		}

		// Returns the full name of a namespace declaration (the names of the enclosing declarations joined with dots)
		private static string GetNamespaceName(NamespaceDeclaration namespaceDeclaration) {
			string name = string.Empty;
			for (IAstNode node = namespaceDeclaration; node != null; node = node.ParentNode) {
				NamespaceDeclaration current = node as NamespaceDeclaration;
				if ((current != null) && (current.Name != null) && (!string.IsNullOrEmpty(current.Name.Text)))
					name = (name.Length > 0 ? current.Name.Text + "." + name : current.Name.Text);
			}
			return name;
		}

		/// <summary>
		/// Gets the global (assembly and module) attribute sections.
		/// </summary>
		public IAstNodeList GlobalAttributeSections {
			get { return new AstNodeListWrapper(this, GlobalAttributeSectionContextID); }
		}

		/// <summary>
		/// Gets or sets the text ranges of the multi-line comments.
		/// </summary>
		public IList MultiLineCommentTextRanges {
			get { return multiLineCommentTextRanges; }
			set { multiLineCommentTextRanges = value; }
		}

		/// <summary>
		/// Gets the top-level namespace and type declarations.
		/// </summary>
		public IAstNodeList NamespaceMembers {
			get { return new AstNodeListWrapper(this, NamespaceMemberContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.CompilationUnit; }
		}

		/// <summary>
		/// Gets or sets the <c>Option Compare</c> setting (Visual Basic).
		/// </summary>
		public string OptionCompare {
			get { return optionCompare; }
			set { optionCompare = value; }
		}

		/// <summary>
		/// Gets or sets the <c>Option Explicit</c> setting (Visual Basic).
		/// </summary>
		public string OptionExplicit {
			get { return optionExplicit; }
			set { optionExplicit = value; }
		}

		/// <summary>
		/// Gets or sets the <c>Option Infer</c> setting (Visual Basic).
		/// </summary>
		public string OptionInfer {
			get { return optionInfer; }
			set { optionInfer = value; }
		}

		/// <summary>
		/// Gets or sets the <c>Option Strict</c> setting (Visual Basic).
		/// </summary>
		public string OptionStrict {
			get { return optionStrict; }
			set { optionStrict = value; }
		}

		/// <summary>
		/// Gets or sets the text ranges of the regions.
		/// </summary>
		public IList RegionTextRanges {
			get { return regionTextRanges; }
			set { regionTextRanges = value; }
		}

		/// <summary>
		/// Gets or sets the language of the source.
		/// </summary>
		public DotNetLanguage SourceLanguage {
			get { return sourceLanguage; }
			set { sourceLanguage = value; }
		}

		/// <summary>
		/// Gets the syntax errors (<see cref="SyntaxError"/> objects) found while parsing.
		/// </summary>
		public IList SyntaxErrors {
			get { return syntaxErrors; }
		}

		/// <summary>
		/// Gets every type declaration of the file, nested ones included; the list is not their parent.
		/// </summary>
		public IAstNodeList Types {
			get { return types; }
		}

		/// <summary>
		/// Gets or sets the using (Imports) directive section.
		/// </summary>
		public UsingDirectiveSection UsingDirectives {
			get { return this.GetChildNode(UsingDirectiveSectionContextID) as UsingDirectiveSection; }
			set { this.ChildNodes.Replace(value, UsingDirectiveSectionContextID); }
		}
	}
}
