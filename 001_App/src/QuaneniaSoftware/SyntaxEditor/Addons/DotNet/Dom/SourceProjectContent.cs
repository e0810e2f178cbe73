/*
 * Gathers parsed compilation units, each stored under a source key, and flattens their type
 * declarations, nested ones included, into a cache that is built on first use. Type, namespace,
 * nested-type and extension-method queries each scan that flat list from start to end. Adding or
 * clearing units drops the cache under the same lock on the unit list, so the next query rebuilds
 * it. Names are compared after being split with SplitName and joined with '.', so two names match
 * whenever SplitName gives the same parts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom.Implementation;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {

	/// <summary>
	/// Holds the types declared by the parsed source files of the project (the <see cref="TypeDeclaration"/> nodes of their compilation units).
	/// </summary>
	public class SourceProjectContent : IProjectContent {

		/// <summary>
		/// Holds the units in the order they were added. Also serves as the lock object that guards
		/// the types cache.
		/// </summary>
		private List<KeyValuePair<string, CompilationUnit>> compilationUnits = new List<KeyValuePair<string, CompilationUnit>>();
		/// <summary>
		/// The flattened type cache. A null value means it is stale and must be rebuilt on the next
		/// read of Types.
		/// </summary>
		private List<IDomType> types;

		/// <summary>
		/// Adds the types of a compilation unit; a unit added before under the same source key is replaced.
		/// </summary>
		/// <param name="compilationUnit">The compilation unit.</param>
		/// <param name="sourceKey">A key of the source (e.g. the file name), or <c>null</c>.</param>
		public void AddCompilationUnit(CompilationUnit compilationUnit, string sourceKey) {
			if (compilationUnit == null)
				throw new ArgumentNullException("compilationUnit");
			lock (compilationUnits) {
				// A null key removes nothing, so units added under a null key all stay side by
				// side.
				if (sourceKey != null)
					compilationUnits.RemoveAll(delegate(KeyValuePair<string, CompilationUnit> pair) { return (pair.Key == sourceKey); });
				compilationUnits.Add(new KeyValuePair<string, CompilationUnit>(sourceKey, compilationUnit));
				// Drops the cache so the next query sees the new unit's types.
				types = null;
			}
		}

		/// <summary>Removes all compilation units.</summary>
		public void Clear() {
			lock (compilationUnits) {
				compilationUnits.Clear();
				types = null;
			}
		}

		/// <summary>Gets all declared types, nested ones included.</summary>
		private List<IDomType> Types {
			get {
				lock (compilationUnits) {
					if (types == null) {
						List<IDomType> list = new List<IDomType>();
						foreach (KeyValuePair<string, CompilationUnit> pair in compilationUnits) {
							if (pair.Value.Types != null) {
								// Entries that are not IDomType become null through the 'as' cast,
								// and AddType skips them.
								foreach (object type in pair.Value.Types)
									AddType(list, type as IDomType);
							}
						}
						// Assigns a new list instead of refilling the old one, so a list handed
						// out earlier stays unchanged.
						types = list;
					}
					return types;
				}
			}
		}

		private static void AddType(List<IDomType> list, IDomType type) {
			// The Contains check skips duplicates, so a declaration reached twice (for example,
			// one unit added under two keys) appears once.
			if ((type == null) || list.Contains(type))
				return;
			list.Add(type);
			TypeDeclaration declaration = type as TypeDeclaration;
			if ((declaration != null) && (declaration.Members != null)) {
				// Recurses only into members that are TypeDeclarations, so each nested type
				// follows its outer type. For example, A holding B holding C gives the order A, B,
				// C.
				foreach (object member in (ICollection)declaration.Members)
					AddType(list, member as TypeDeclaration);
			}
		}

		/// <summary>Gets a qualified name with <c>.</c> between all its parts (see <see cref="ReflectionProjectContent.SplitName"/>).</summary>
		private static string Normalize(string name) {
			return (name != null ? string.Join(".", ReflectionProjectContent.SplitName(name)) : null);
		}

		#region IProjectContent

		/// <summary>Gets <c>null</c>: source files have no assembly.</summary>
		public string AssemblyLocation {
			get { return null; }
		}

		/// <inheritdoc/>
		public IDomType GetType(IDomType[] contextTypes, string typeName, DomBindingFlags flags) {
			if (string.IsNullOrEmpty(typeName))
				return null;
			bool ignoreCase = ((flags & DomBindingFlags.IgnoreCase) == DomBindingFlags.IgnoreCase);
			string name = Normalize(typeName);
			foreach (IDomType type in this.Types) {
				// The first match in unit order, then declaration order, wins. Of the flags, only
				// IgnoreCase is read.
				if (string.Compare(Normalize(type.FullName), name, ignoreCase) == 0)
					return type;
			}
			return null;
		}

		/// <inheritdoc/>
		public ICollection GetTypes(IDomType[] contextTypes, string namespaceName, DomBindingFlags flags) {
			ArrayList result = new ArrayList();
			foreach (IDomType type in this.Types) {
				// Keeps only top-level types. A null namespace on either side counts as empty, so
				// global types match a null or empty namespaceName. Comparison uses ==, so case
				// always matters.
				if ((type.DeclaringType == null) && (Normalize(type.Namespace ?? string.Empty) == Normalize(namespaceName ?? string.Empty)))
					result.Add(type);
			}
			return result;
		}

		/// <inheritdoc/>
		public ICollection GetNestedTypes(IDomType[] contextTypes, string typeName, DomBindingFlags flags) {
			ArrayList result = new ArrayList();
			string name = Normalize(typeName);
			foreach (IDomType type in this.Types) {
				// Matches the declaring type's full name, so only direct children come back: for
				// A.B.C, asking for A gives B but not C.
				if ((type.DeclaringType != null) && (Normalize(type.DeclaringType.FullName) == name))
					result.Add(type);
			}
			return result;
		}

		/// <inheritdoc/>
		public ICollection GetStandardModules(IDomType[] contextTypes, string namespaceName, DomBindingFlags flags) {
			ArrayList result = new ArrayList();
			// Standard modules are found among the top-level types of exactly that namespace.
			foreach (IDomType type in this.GetTypes(contextTypes, namespaceName, flags)) {
				if (type.Type == DomTypeType.StandardModule)
					result.Add(type);
			}
			return result;
		}

		/// <inheritdoc/>
		public bool HasNamespace(string namespaceName) {
			// An empty name gives false, even when global types exist.
			if (string.IsNullOrEmpty(namespaceName))
				return false;
			namespaceName = Normalize(namespaceName);
			foreach (IDomType type in this.Types) {
				string typeNamespace = Normalize(type.Namespace);
				// The '.' after the prefix means "Foo" matches "Foo" and "Foo.Bar" but not
				// "FooBar".
				if ((typeNamespace != null) && ((typeNamespace == namespaceName) || typeNamespace.StartsWith(namespaceName + ".", StringComparison.Ordinal)))
					return true;
			}
			return false;
		}

		/// <inheritdoc/>
		public ICollection GetChildNamespaceNames(string namespaceName) {
			string prefix = (string.IsNullOrEmpty(namespaceName) ? string.Empty : Normalize(namespaceName) + ".");
			Dictionary<string, bool> names = new Dictionary<string, bool>(StringComparer.Ordinal);
			foreach (IDomType type in this.Types) {
				string typeNamespace = Normalize(type.Namespace);
				// Requiring a longer string excludes the namespace itself. With an empty prefix,
				// global types have an empty namespace and are left out.
				if ((typeNamespace != null) && (typeNamespace.Length > prefix.Length) && typeNamespace.StartsWith(prefix, StringComparison.Ordinal)) {
					string childName = typeNamespace.Substring(prefix.Length);
					int index = childName.IndexOf('.');
					// For example, with namespaceName "A" and a type namespace "A.B.C", the prefix
					// is "A.", the child is "B.C", and cutting at the dot gives "B". The
					// dictionary drops repeated names.
					names[(index != -1 ? childName.Substring(0, index) : childName)] = true;
				}
			}
			return new ArrayList(names.Keys);
		}

		/// <inheritdoc/>
		public ICollection GetExtensionMethods(DotNetProjectResolver projectResolver, IDomType[] contextTypes, string[] importedNamespaces, IDomType[] targetTypes, string name, DomBindingFlags flags) {
			ArrayList result = new ArrayList();
			if ((targetTypes == null) || (targetTypes.Length == 0))
				return result;
			List<string> namespaceNames = new List<string>();
			if (importedNamespaces != null) {
				foreach (string importedNamespace in importedNamespaces)
					namespaceNames.Add(Normalize(importedNamespace ?? string.Empty));
			}
			if (contextTypes != null) {
				foreach (IDomType contextType in contextTypes) {
					if (contextType != null)
						namespaceNames.Add(Normalize(contextType.Namespace ?? string.Empty));
				}
			}
			// Always asks for static extension members of any access, keeping only the caller's
			// IgnoreCase bit.
			DomBindingFlags memberFlags = DomBindingFlags.Static | DomBindingFlags.AllAccessTypes | DomBindingFlags.ExtensionMethod | (flags & DomBindingFlags.IgnoreCase);
			foreach (IDomType type in this.Types) {
				if (!type.IsExtension || !namespaceNames.Contains(Normalize(type.Namespace ?? string.Empty)))
					continue;
				IDomMember[] members = type.GetMembers(contextTypes, name, memberFlags);
				if (members == null)
					continue;
				foreach (IDomMember member in members) {
					IDomParameter[] parameters = member.Parameters;
					// The first parameter holds the extended type, so members without one are
					// skipped.
					if (!member.IsExtension || (parameters == null) || (parameters.Length == 0) || (parameters[0].ParameterType == null))
						continue;
					IDomTypeReference parameterType = parameters[0].ParameterType;
					IDomType resolvedType = (projectResolver != null ? projectResolver.ResolveType(parameterType) : null);
					// A match through either the resolved type or the raw reference counts.
					// Without a resolver, or when resolving fails, both checks use the raw
					// reference.
					if (ReflectionProjectContent.IsExtensionTarget((resolvedType ?? parameterType), targetTypes) || ReflectionProjectContent.IsExtensionTarget(parameterType, targetTypes))
						result.Add(member);
				}
			}
			return result;
		}

		#endregion
	}
}
