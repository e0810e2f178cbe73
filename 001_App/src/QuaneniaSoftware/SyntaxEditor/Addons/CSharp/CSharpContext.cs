using System;
using System.Collections;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

namespace QuaneniaSoftware.SyntaxEditor.Addons.CSharp {

	/// <summary>
	/// Represents the contextual characteristics and offset of a document position, for C#.
	/// </summary>
	public class CSharpContext : DotNetContext {

		/// <summary>
		/// Initializes a new instance of the <see cref="CSharpContext"/> class.
		/// </summary>
		internal CSharpContext(DotNetContext baseContext, SyntaxLanguage language, int offset) : this(baseContext, language, offset, DotNetContextType.None, null) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CSharpContext"/> class.
		/// </summary>
		internal CSharpContext(DotNetContext baseContext, SyntaxLanguage language, int offset, DotNetContextType type, ArrayList items) : base(baseContext, language, offset, type, items) {
		}

		/// <summary>
		/// Resolves the context items against the compilation unit and project.
		/// </summary>
		internal override void ResolveForCode(Document document, CompilationUnit compilationUnit, DotNetProjectResolver projectResolver) {
			base.ResolveForCode(document, compilationUnit, projectResolver);
			new App.Parsing.CSharp.CompletionContextResolver(this).Resolve(document);
		}
	}
}
