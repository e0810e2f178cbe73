using System;

namespace QuaneniaSoftware.SyntaxEditor {

	/// <summary>
	/// Represents an item of an IntelliPrompt member list.
	/// </summary>
	public class IntelliPromptMemberListItem {

		private string text;
		private int imageIndex;
		private string description;
		private string autoCompletePreText;
		private string autoCompletePostText;
		private object tag;

		/// <summary>Initializes a new instance of the <see cref="IntelliPromptMemberListItem"/> class.</summary>
		/// <param name="text">The text shown in the list.</param>
		/// <param name="imageIndex">The image index, or <c>-1</c>.</param>
		public IntelliPromptMemberListItem(string text, int imageIndex) : this(text, imageIndex, null, null, null, null) {}

		/// <summary>Initializes a new instance of the <see cref="IntelliPromptMemberListItem"/> class.</summary>
		/// <param name="text">The text shown in the list.</param>
		/// <param name="imageIndex">The image index, or <c>-1</c>.</param>
		/// <param name="description">The description markup.</param>
		public IntelliPromptMemberListItem(string text, int imageIndex, string description) : this(text, imageIndex, description, null, null, null) {}

		/// <summary>Initializes a new instance of the <see cref="IntelliPromptMemberListItem"/> class.</summary>
		/// <param name="text">The text shown in the list.</param>
		/// <param name="imageIndex">The image index, or <c>-1</c>.</param>
		/// <param name="tag">The object the item stands for.</param>
		public IntelliPromptMemberListItem(string text, int imageIndex, object tag) : this(text, imageIndex, null, null, null, tag) {}

		/// <summary>Initializes a new instance of the <see cref="IntelliPromptMemberListItem"/> class.</summary>
		/// <param name="text">The text shown in the list.</param>
		/// <param name="imageIndex">The image index, or <c>-1</c>.</param>
		/// <param name="description">The description markup.</param>
		/// <param name="autoCompletePreText">The text inserted before the caret on completion (the item text when <c>null</c>).</param>
		/// <param name="autoCompletePostText">The text inserted after the caret on completion.</param>
		public IntelliPromptMemberListItem(string text, int imageIndex, string description, string autoCompletePreText, string autoCompletePostText) : this(text, imageIndex, description, autoCompletePreText, autoCompletePostText, null) {}

		/// <summary>Initializes a new instance of the <see cref="IntelliPromptMemberListItem"/> class.</summary>
		/// <param name="text">The text shown in the list.</param>
		/// <param name="imageIndex">The image index, or <c>-1</c>.</param>
		/// <param name="description">The description markup.</param>
		/// <param name="autoCompletePreText">The text inserted before the caret on completion (the item text when <c>null</c>).</param>
		/// <param name="autoCompletePostText">The text inserted after the caret on completion.</param>
		/// <param name="tag">The object the item stands for.</param>
		public IntelliPromptMemberListItem(string text, int imageIndex, string description, string autoCompletePreText, string autoCompletePostText, object tag) {
			this.text = text;
			this.imageIndex = imageIndex;
			this.description = description;
			this.autoCompletePreText = autoCompletePreText;
			this.autoCompletePostText = autoCompletePostText;
			this.tag = tag;
		}

		/// <summary>Gets the text shown in the list.</summary>
		public string Text {
			get { return text; }
		}

		/// <summary>Gets the image index.</summary>
		public int ImageIndex {
			get { return imageIndex; }
		}

		/// <summary>Gets or sets the description markup.</summary>
		public string Description {
			get { return description; }
			set { description = value; }
		}

		/// <summary>Gets or sets the text inserted before the caret on completion.</summary>
		public string AutoCompletePreText {
			get { return (autoCompletePreText ?? text); }
			set { autoCompletePreText = value; }
		}

		/// <summary>Gets or sets the text inserted after the caret on completion.</summary>
		public string AutoCompletePostText {
			get { return autoCompletePostText; }
			set { autoCompletePostText = value; }
		}

		/// <summary>Gets or sets the object the item stands for (a member, type, snippet, node or namespace name).</summary>
		public object Tag {
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>Returns the item text.</summary>
		public override string ToString() {
			return text;
		}
	}
}
