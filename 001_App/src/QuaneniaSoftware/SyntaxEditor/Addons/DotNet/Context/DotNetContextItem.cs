using System;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context {

	/// <summary>
	/// Represents one part (name, keyword, literal) of the expression of a <see cref="DotNetContext"/>.
	/// </summary>
	public class DotNetContextItem {

		private DotNetContextItemType type;
		private TextRange textRange;
		private string text;
		private object resolvedInfo;
		private IDomTypeReference[] genericTypeArguments;
		private int[] indexerParameterCounts;
		private string argumentsText;
		private Expression[] unresolvedArguments;
		private IDomTypeReference[] resolvedArguments;
		private IDomType constructedReturnType;

		/// <summary>
		/// Initializes a new instance of the <see cref="DotNetContextItem"/> class.
		/// </summary>
		public DotNetContextItem(TextRange textRange, string text) : this(DotNetContextItemType.Unknown, textRange, text) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="DotNetContextItem"/> class.
		/// </summary>
		public DotNetContextItem(DotNetContextItemType type, TextRange textRange) : this(type, textRange, null) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="DotNetContextItem"/> class.
		/// </summary>
		public DotNetContextItem(DotNetContextItemType type, TextRange textRange, string text) {
			this.type = type;
			this.textRange = textRange;
			this.text = text;
		}

		/// <summary>
		/// Adds the parameter count of an indexer before the counts found so far (the expression is read backwards, so the
		/// counts stay in source order).
		/// </summary>
		/// <param name="counts">The counts (created when <c>null</c>).</param>
		/// <param name="count">The count to add.</param>
		internal static void InsertIndexerParameterCount(ref int[] counts, int count) {
			if (counts == null) {
				counts = new int[] { count };
				return;
			}
			int[] newCounts = new int[counts.Length + 1];
			counts.CopyTo(newCounts, 1);
			newCounts[0] = count;
			counts = newCounts;
		}

		/// <summary>Gets or sets the kind of item.</summary>
		public DotNetContextItemType Type {
			get { return type; }
			set { type = value; }
		}

		/// <summary>Gets or sets the text range of the item.</summary>
		public TextRange TextRange {
			get { return textRange; }
			set { textRange = value; }
		}

		/// <summary>Gets or sets the text of the item.</summary>
		public string Text {
			get { return text; }
			set { text = value; }
		}

		/// <summary>Gets or sets what the item resolved to (an <see cref="IDomType"/>, an <see cref="IDomMember"/>, a namespace name, ...).</summary>
		public object ResolvedInfo {
			get { return resolvedInfo; }
			set { resolvedInfo = value; }
		}

		/// <summary>Gets or sets the explicit generic type arguments of the item.</summary>
		public IDomTypeReference[] GenericTypeArguments {
			get { return genericTypeArguments; }
			set { genericTypeArguments = value; }
		}

		/// <summary>Gets or sets the parameter counts of the indexers that follow the item (<c>null</c> if none).</summary>
		public int[] IndexerParameterCounts {
			get { return indexerParameterCounts; }
			set { indexerParameterCounts = value; }
		}

		/// <summary>Gets or sets the text of the argument list that follows the item.</summary>
		public string ArgumentsText {
			get { return argumentsText; }
			set { argumentsText = value; }
		}

		/// <summary>Gets or sets the argument expressions of the item.</summary>
		public Expression[] UnresolvedArguments {
			get { return unresolvedArguments; }
			set { unresolvedArguments = value; }
		}

		/// <summary>Gets or sets the types of the arguments of the item.</summary>
		public IDomTypeReference[] ResolvedArguments {
			get { return resolvedArguments; }
			set { resolvedArguments = value; }
		}

		/// <summary>Gets or sets the return type of the member, constructed with the generic arguments of the context.</summary>
		public IDomType ConstructedReturnType {
			get { return constructedReturnType; }
			set { constructedReturnType = value; }
		}

		/// <summary>Returns the text of the item.</summary>
		public override string ToString() {
			return text;
		}
	}
}
