using System;

namespace QuaneniaSoftware.SyntaxEditor {

	/// <summary>
	/// Represents a code snippet that the member list offers by its shortcut.
	/// </summary>
	public class CodeSnippet {

		private string title;
		private string description;
		private string shortcut;

		/// <summary>Initializes a new instance of the <see cref="CodeSnippet"/> class.</summary>
		/// <param name="title">The title.</param>
		/// <param name="description">The description, or <c>null</c>.</param>
		/// <param name="shortcut">The shortcut text.</param>
		public CodeSnippet(string title, string description, string shortcut) {
			this.title = title;
			this.description = description;
			this.shortcut = shortcut;
		}

		/// <summary>Gets or sets the title.</summary>
		public string Title {
			get { return title; }
			set { title = value; }
		}

		/// <summary>Gets or sets the description.</summary>
		public string Description {
			get { return description; }
			set { description = value; }
		}

		/// <summary>Gets or sets the shortcut text.</summary>
		public string Shortcut {
			get { return shortcut; }
			set { shortcut = value; }
		}
	}
}
