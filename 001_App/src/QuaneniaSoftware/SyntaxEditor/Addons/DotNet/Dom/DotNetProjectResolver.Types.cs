using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

using System.Linq;
using QuaneniaSoftware.ComponentModel;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context;
using Code.Resolution;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {
	/// <summary>
	/// Provides utilities to resolve .NET code such as that defined in source code, a project, or a referenced assembly.
	/// </summary>
	public partial class DotNetProjectResolver : DisposableObject {

        #region Internal Methods
        
        internal IDomType[] CollectTypeHierarchy(IDomType type) {
            ArrayList list = new ArrayList();
            IDomType[] typeHierarchy = this.GetTypeInheritanceHierarchy(type);
            foreach (IDomType baseType in typeHierarchy) {
                list.Add(baseType);
                IDomTypeReference[] interfaces = baseType.GetInterfaces();
                if (interfaces != null) {
                    foreach (IDomTypeReference interfaceReference in interfaces) {
                        IDomType domType = ResolveTypeReference(interfaceReference, type);
                        if (domType != null) {
                            if (list.Contains(domType))
                                continue;
                            IDomType[] hierarchy = this.GetTypeInheritanceHierarchy(domType);
                            if (hierarchy != null) {
                                for (int i = 0; i < hierarchy.Length; i++) {
                                    IDomType d = hierarchy[i];
                                    if (d.IsGenericTypeDefinition)
                                        d = ResolveTypeReference(d, domType);
                                    if (!(list.Contains(d)))
                                        list.Add(d);
                                }
                            }
                        }
                    }
                }
            }
            return list.ToArray(typeof(IDomType)) as IDomType[];
        }

        #endregion
        #region Public Properties

		/// <summary>
		/// Gets the <see cref="SourceProjectContent"/> referenced by the resolver.
		/// </summary>
		public SourceProjectContent SourceProjectContent {
			get {  return (sourceContent); }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Gets an existing <see cref="IDomType"/> by name from a specified type.
		/// </summary>
		/// <param name="parentType">The parent <see cref="IDomType"/>.</param>
		/// <param name="imports">A list of potential imports.</param>
		/// <param name="typeName">The name of the type to retrieve.  The name may be a fully qualified name, a namespace qualified name, or a simple name.</param>
		/// <param name="bindingFlags">Options that specify how the search is conducted.</param>
		/// <returns>The <see cref="IDomType"/> if found; otherwise, <see langword="null"/>.</returns>
		public IDomType GetType(IDomType parentType, string[] imports, string typeName, DomBindingFlags bindingFlags) {
			if (parentType != null) {
				IProjectContent projectContent = parentType.ProjectContent ?? sourceContent;
				if (projectContent != null) {
					IDomType domType = projectContent.GetType(null, parentType.FullName + "/" + typeName, bindingFlags);
					if (domType != null) return domType;
				}
			}

			IDomType[] parentTypes = GetBaseTypes(parentType, typeName);
			if (sourceContent != null) {
				IDomType domType = sourceContent.GetType(parentTypes, typeName, bindingFlags);
				if (domType != null) return domType;
			}

			foreach (string name in externalReferences) {
				IProjectContent projectContent = AssemblyCodeRepository.GetProjectContent(name);
				if (projectContent != null) {
					IDomType domType = projectContent.GetType(parentTypes, typeName, bindingFlags);
					if (domType != null) return domType;
				}
			}

			if (imports != null) {
				foreach (string importName in imports) {
					if (sourceContent != null) {
						IDomType domType = sourceContent.GetType(parentTypes, importName + "/" + typeName, bindingFlags);
						if (domType != null) return domType;
					}

					foreach (string name in externalReferences) {
						IProjectContent projectContent = AssemblyCodeRepository.GetProjectContent(name);
						if (projectContent != null) {
							IDomType domType = projectContent.GetType(parentTypes, importName + "/" + typeName, bindingFlags);
							if (domType != null) return domType;
						}
					}
				}
			}

			return null;
		}


		/// <summary>
		/// Gets an existing <see cref="IDomType"/> by name for the specified context.
		/// </summary>
		/// <param name="context">A <see cref="DotNetContext"/>.</param>
		/// <param name="typeName">The name of the type to retrieve.  The name may be a fully qualified name, a namespace qualified name, or a simple name.</param>
		/// <param name="bindingFlags">Options that specify how the search is conducted.</param>
		/// <returns>The <see cref="IDomType"/> if found; otherwise, <see langword="null"/>.</returns>
		public IDomType GetType(DotNetContext context, string typeName, DomBindingFlags bindingFlags) {
			if ((context == null) || (typeName == null)) return null;

			bool ignoreCase = ((bindingFlags & DomBindingFlags.IgnoreCase) == DomBindingFlags.IgnoreCase);

			foreach (IDomType type in context.CompilationUnit.Types) {
				if (string.Compare(type.FullName, typeName, ignoreCase) == 0) {
					return type;
				}
			}

			IDomType typeDeclaration = context.TypeDeclarationNode;
			if ((typeDeclaration != null) && (typeDeclaration.Name != null)) {
				string fullTypeName = typeDeclaration.FullName;
				if (fullTypeName.EndsWith(typeDeclaration.Name)) {
					foreach (IDomType type in context.CompilationUnit.Types) {
						if (string.Compare(type.FullName, fullTypeName + "/" + typeName, ignoreCase) == 0) {
							return type.Resolve(this);
						}
					}
				}

				typeDeclaration = ResolveNestedType(typeDeclaration.Resolve(this), fullTypeName, typeName);
				if (typeDeclaration != null) {
					return typeDeclaration;
				}
			}

			return GetType(context.TypeDeclarationNode, context.ImportedNamespaces, typeName, bindingFlags);
		}

		/// <summary>
		/// Gets an array of <see cref="IDomType"/> objects representing the entire inheritance hierarchy for a type.
		/// </summary>
		/// <param name="type">The base <see cref="IDomType"/>.</param>
		/// <returns>An array of <see cref="IDomType"/> objects representing the entire inheritance hierarchy for a type, including the base type.</returns>
		public IDomType[] GetTypeInheritanceHierarchy(IDomType type) {
			return GetBaseTypes(type, null);
		}

		/// <summary>
		/// Gets a collection of <see cref="IDomType"/> objects that meet the specified criteria.
		/// </summary>
		/// <param name="parentType">The parent <see cref="IDomType"/>.</param>
		/// <param name="typeName">The name of the type to retrieve.</param>
		/// <param name="bindingFlags">Options that specify how the search is conducted.</param>
		/// <returns>A collection of <see cref="IDomType"/> objects that meet the specified criteria.</returns>
		public ICollection GetTypes(IDomType parentType, string typeName, DomBindingFlags bindingFlags) {
			IDomType[] parentTypes = GetTypeInheritanceHierarchy(parentType);
			ArrayList domTypes = new ArrayList();

			foreach (string name in externalReferences) {
				IProjectContent projectContent = AssemblyCodeRepository.GetProjectContent(name);
				if (projectContent != null) {
					ICollection innerDomTypes = projectContent.GetTypes(parentTypes, typeName, bindingFlags);
					foreach (IDomType domType in innerDomTypes) {
						domTypes.Add(domType);
					}
				}
			}

			if (sourceContent != null) {
				ICollection innerDomTypes = sourceContent.GetTypes(parentTypes, typeName, bindingFlags);
				foreach (IDomType domType in innerDomTypes) {
					domTypes.Add(domType);
				}
			}

			return domTypes;
		}

		/// <summary>
		/// Returns a value indicating whether the specified namespace is defined in the project.
		/// </summary>
		/// <param name="namespaceName">The name of the namespace.</param>
		/// <returns>
		/// <see langword="true"/> if the namespace is defined in the project; otherwise, <see langword="false"/>.
		/// </returns>
		public bool HasNamespace(string namespaceName) {
			if ((sourceContent != null) && sourceContent.HasNamespace(namespaceName)) return true;

			foreach (string name in externalReferences) {
				IProjectContent projectContent = AssemblyCodeRepository.GetProjectContent(name);
				if (projectContent != null) {
					if (projectContent.HasNamespace(namespaceName)) return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Prunes the external declarations cache of files no longer being referenced.
		/// </summary>
		public void PruneCache() {
			if (cacheDirectory != null) {
				#region Delete Cached External Declaration Files

				string[] cachedExternalDeclarationFiles = Directory.GetFiles(cacheDirectory, "*-assembly.xml");
				foreach (string cachedExternalDeclarationFile in cachedExternalDeclarationFiles) {
					CachedExternalDeclaration cachedExternalDeclaration = CachedExternalDeclaration.Load(cachedExternalDeclarationFile);
					if (!cachedExternalDeclaration.IsActive()) {
						File.Delete(cachedExternalDeclarationFile);
					}
				}

				string[] cachedProjectReferenceFiles = Directory.GetFiles(cacheDirectory, "*-projectreference.xml");
				foreach (string cachedProjectReferenceFile in cachedProjectReferenceFiles) {
					CachedIOFile cachedProjectReference = CachedIOFile.Load(cachedProjectReferenceFile);
					if (!cachedProjectReference.IsActive()) {
						File.Delete(cachedProjectReferenceFile);
					}
				}

				#endregion
			}
		}

		/// <summary>
		/// Removes a reference to an external project.
		/// </summary>
		/// <param name="fileName">The file name that references the project.</param>
		/// <returns><see langword="true"/> if a file name was specified; otherwise <see langword="false"/>.</returns>
		public bool RemoveExternalReference(string fileName) {
			if ((fileName != null) && (fileName.Length > 0)) {
				if (externalReferences.Contains(fileName))
					externalReferences.Remove(fileName);
				AssemblyCodeRepository.Remove(fileName, this);
				return true;
			}
			return false;
		}

		#endregion

		#region Private Methods

		private static float ScoreTypeMatch(IDomType argument, IDomType resolvedType) {
			if (argument.IsGenericParameter || (argument.FullName != resolvedType.FullName)) {
				return float.NegativeInfinity;
			}
			return 0;
		}

		private static float GetScore(MatchCandidate a) {
			return a.Score;
		}

		private class MatchCandidate {
			public IDomMember Method;
			public float Score;
		}
		
		#endregion

	}

}
