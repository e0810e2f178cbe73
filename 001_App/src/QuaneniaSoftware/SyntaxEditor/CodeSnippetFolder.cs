using System;
using System.Collections.ObjectModel;

namespace QuaneniaSoftware.SyntaxEditor {

	/// <summary>
	/// Represents a folder of code snippets and child folders.
	/// </summary>
	public class CodeSnippetFolder {

		private string name;
		private Collection<CodeSnippet> codeSnippets = new Collection<CodeSnippet>();
		private CodeSnippetFolderCollection childFolders = new CodeSnippetFolderCollection();

		/// <summary>Initializes a new instance of the <see cref="CodeSnippetFolder"/> class.</summary>
		/// <param name="name">The folder name.</param>
		public CodeSnippetFolder(string name) {
			this.name = name;
		}

		/// <summary>Gets the folder name.</summary>
		public string Name {
			get { return name; }
		}

		/// <summary>Gets the snippets of the folder.</summary>
		public Collection<CodeSnippet> CodeSnippets {
			get { return codeSnippets; }
		}

		/// <summary>Gets the child folders.</summary>
		public CodeSnippetFolderCollection ChildFolders {
			get { return childFolders; }
		}
	}

	/// <summary>
	/// Represents a collection of <see cref="CodeSnippetFolder"/> objects.
	/// </summary>
	public class CodeSnippetFolderCollection : Collection<CodeSnippetFolder> {
	}
}
