using System;
using System.Collections;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using Code.Resolution;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {

	public partial class DotNetProjectResolver : QuaneniaSoftware.ComponentModel.DisposableObject {

		/// <summary>
		/// Resolves a type reference written in source code by its name: native keywords, the generic arity of its type arguments,
		/// namespace aliases and imports of its compilation unit, the types nested in its enclosing type, and its array ranks.
		/// </summary>
		/// <param name="typeReference">The type reference node.</param>
		/// <returns>The resolved <see cref="IDomType"/> (the definition of a generic type, an <see cref="ArrayDomType"/> for an array), or <c>null</c>.</returns>
		internal IDomType ResolveTypeReferenceName(TypeReference typeReference) {
			IDomTypeReference reference = typeReference;
			if ((reference == null) || reference.IsGenericParameter)
				return null;
			string name = reference.RawFullName ?? reference.Name;
			if (string.IsNullOrEmpty(name))
				return null;
			int suffixIndex = name.IndexOfAny(new char[] { '[', '*', '?' });
			if (suffixIndex > 0)
				name = name.Substring(0, suffixIndex);
			ICollection typeArguments = reference.GenericTypeArguments;
			if ((typeArguments != null) && (typeArguments.Count > 0) && (name.IndexOf('`') == -1))
				name += "`" + typeArguments.Count;

			IDomType contextType = typeReference.FindAncestor(typeof(TypeDeclaration)) as IDomType;
			string[] imports = null;
			CompilationUnit compilationUnit = typeReference.FindAncestor(typeof(CompilationUnit)) as CompilationUnit;
			if (compilationUnit != null) {
				Hashtable aliases;
				compilationUnit.GetImportedNamespaces(typeReference, out imports, out aliases);
				string firstPart = Dom.Implementation.ReflectionProjectContent.SplitName(name)[0];
				string alias = (aliases != null ? aliases[firstPart] as string : null);
				if (alias != null)
					name = alias + name.Substring(firstPart.Length);
			}

			IDomType type = null;
			for (IDomType scope = contextType; (scope != null) && (type == null); scope = scope.DeclaringType as IDomType) {
				// Asked of the scope's content directly: the resolver's GetNestedTypes builds the scope's hierarchy, whose base types come here
				IProjectContent scopeContent = (scope.ProjectContent ?? sourceContent);
				foreach (IDomType nestedType in scopeContent.GetNestedTypes(new IDomType[] { scope }, scope.FullName, DomBindingFlags.Default)) {
					if (nestedType.Name == name) {
						type = nestedType;
						break;
					}
				}
			}
			if (type == null)
				type = this.GetType(contextType, imports, name, DomBindingFlags.Default);
			if (type == null) {
				// Native type keywords (int, Integer, ...)
				string clrName = TranslateKeyword(DotNetLanguage.CSharp, name);
				if (clrName == name)
					clrName = TranslateKeyword(DotNetLanguage.VB, name);
				if (clrName != name)
					type = this.GetType(contextType, null, clrName, DomBindingFlags.Default);
			}
			if ((type != null) && (reference.ArrayRanks != null) && (reference.ArrayRanks.Length > 0))
				type = new ArrayDomType(type, reference.ArrayRanks);
			return type;
		}
	}
}
