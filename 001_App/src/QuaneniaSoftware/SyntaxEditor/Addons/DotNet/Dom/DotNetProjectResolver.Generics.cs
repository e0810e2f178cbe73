/*
 * Resolves type and member references that involve generics for the project resolver.
 * ResolveTypeReference replaces a generic parameter, or the arguments of a generic type, with the
 * arguments of a constructed context type. ResolveTypeWithArguments does the same from a table
 * keyed by name, and FindGenericBaseType rebuilds a constructed base type from a derived type's
 * inheritance hierarchy. ResolveMemberSignature infers a generic method's type arguments from
 * explicit arguments, the extension target and resolved call arguments, relying on
 * FindGenericParameterType to match parameter types against argument types recursively. The
 * remaining helpers find a loaded assembly, collect referenced assembly directories and build a
 * key from argument names.
 */
namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {
	using QuaneniaSoftware.ComponentModel;
	using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
	using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context;
	using Code.Resolution;
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.IO;
	using System.Reflection;
	using System.Text;

	/// <summary>
	/// A .NET resolver based on a collection of projects.
	/// </summary>
	public partial class DotNetProjectResolver : DisposableObject {

		/// <summary>
		/// Chooses one of three paths: a Nullable`1 special case, substitution from a constructed
		/// context type, or construction from the reference's own arguments. A null reference
		/// yields null, and a reference that is neither a generic type nor a generic parameter is
		/// resolved directly.
		/// </summary>
		internal IDomType ResolveTypeReference(IDomTypeReference typeReference, IDomType contextType)
		{
			if ((typeReference == null) || !(typeReference.IsGenericType || typeReference.IsGenericParameter))
			{
				if (typeReference != null)
				{
					return typeReference.Resolve(this);
				}
				return null;
			}
			ConstructedGenericType constructedType = contextType as ConstructedGenericType;
			// Handles a single-argument generic reference read in a non-constructed context whose
			// type, or whose base type, is named System.Nullable`1; the result is constructed over
			// one synthetic argument.
			if (
				(constructedType == null) &&
				(contextType != null) &&
				typeReference.IsGenericType &&
				(typeReference.GenericTypeArguments != null) &&
				(typeReference.GenericTypeArguments.Count == 1) &&
				(contextType.BaseType != null) &&
				((contextType.BaseType.FullName == "System.Nullable`1") || (contextType.FullName == "System.Nullable`1"))
			)
			{
				if (contextType.BaseType.FullName == "")
				{
					return new ConstructedGenericType(typeReference.Resolve(this), new IDomTypeReference[] { new TypeReference(contextType.RawFullName, TextRange.Deleted) });
				}
				// The single synthetic argument here is System.ValueType.
				return new ConstructedGenericType(typeReference.Resolve(this), new IDomTypeReference[] { new TypeReference("System.ValueType", TextRange.Deleted) });
			}
			else if ((constructedType != null) && (constructedType.GenericTypeArguments.Count != 0) && (constructedType.GenericTypeArguments.Count == constructedType.GenericDefinitionType.GenericTypeArguments.Count))
			{
				IDomTypeReference[] genericParameters = new IDomTypeReference[constructedType.GenericTypeArguments.Count];
				IDomTypeReference[] genericArguments = new IDomTypeReference[constructedType.GenericTypeArguments.Count];
				constructedType.GenericDefinitionType.GenericTypeArguments.CopyTo(genericParameters, 0);
				constructedType.GenericTypeArguments.CopyTo(genericArguments, 0);
				// A bare generic parameter is matched to the definition's parameter by FullName,
				// and the argument at the same index is resolved; with no match, control falls to
				// the plain resolve below.
				if (typeReference.IsGenericParameter)
				{
					for (int index = 0; (index < genericParameters.Length); index++)
					{
						if (typeReference.FullName == genericParameters[index].FullName)
						{
							return genericArguments[index].Resolve(this);
						}
					}
				}
				else if (typeReference.GenericTypeArguments != null)
				{
					IDomTypeReference[] typeArguments = new IDomTypeReference[typeReference.GenericTypeArguments.Count];
					IDomTypeReference[] substitutedArguments = new IDomTypeReference[typeReference.GenericTypeArguments.Count];
					typeReference.GenericTypeArguments.CopyTo(typeArguments, 0);
					bool matched = false;
					// Builds substitutedArguments position by position. Example: context
					// Dictionary<string,int> over definition parameters K and V, with reference
					// List<V>: V matches by Name at index 1, so the slot becomes int and List<int>
					// is constructed.
					for (int argumentIndex = 0; (argumentIndex < substitutedArguments.Length); argumentIndex++)
					{
						matched = false;
						for (int parameterIndex = 0; (parameterIndex < genericParameters.Length); parameterIndex++)
						{
							IDomTypeReference typeArgument = typeArguments[argumentIndex];
							if ((typeArgument == null) || typeArgument.IsGenericParameter)
							{
								// A null argument never matches. A generic parameter matches only
								// by Name, and because the loop does not stop on a match, a later
								// parameter with the same Name overwrites an earlier one.
								if ((typeArgument == null) || (typeArgument.Name != genericParameters[parameterIndex].Name))
								{
									continue;
								}
							}
							else { substitutedArguments[argumentIndex] = typeArgument; matched = true; break; }
							substitutedArguments[argumentIndex] = genericArguments[parameterIndex];
							matched = true;
						}
						// One argument that matches no parameter ends the loop with matched false,
						// and the reference is then resolved without substitution.
						if (!matched)
						{
							break;
						}
					}
					if (matched)
					{
						IDomType resolvedType = typeReference.Resolve(this);
						// Only a resolved generic type definition is wrapped; any other resolved
						// type is returned as it is.
						if ((resolvedType != null) && resolvedType.IsGenericTypeDefinition)
						{
							return new ConstructedGenericType(resolvedType, substitutedArguments);
						}
						return resolvedType;
					}
				}
				return typeReference.Resolve(this);
			}
			IDomType definitionType = typeReference.Resolve(this);
			// Fallback path: if the reference carries as many arguments as the resolved definition
			// declares, and at least one, the definition is constructed over the reference's own
			// arguments.
			if (
				(definitionType != null) &&
				typeReference.IsGenericType &&
				!typeReference.IsGenericTypeDefinition &&
				definitionType.IsGenericType &&
				definitionType.IsGenericTypeDefinition &&
				(typeReference.GenericTypeArguments != null) &&
				(definitionType.GenericTypeArguments != null) &&
				(typeReference.GenericTypeArguments.Count > 0) &&
				(typeReference.GenericTypeArguments.Count == definitionType.GenericTypeArguments.Count)
			)
			{
				return new ConstructedGenericType(definitionType, typeReference.GenericTypeArguments);
			}
			return definitionType;
		}

		/// <summary>
		/// Looks up a generic parameter in genericArgumentTable under the key that StripArraySuffix
		/// and GetShortName produce from its FullName, so an absent key gives null. Generic types
		/// are rebuilt recursively from their resolved arguments, and anything else goes to
		/// ResolveTypeReference.
		/// </summary>
		private IDomType ResolveTypeWithArguments(IDomTypeReference typeReference, System.Collections.Hashtable genericArgumentTable, IDomType contextType)
		{
			if (typeReference.IsGenericParameter)
			{
				return (IDomType) genericArgumentTable[GetShortName(StripArraySuffix(typeReference.FullName))];
			}
			else if ((typeReference.IsGenericType && (typeReference.GenericTypeArguments != null)))
			{
				IDomTypeReference[] typeArguments = new IDomTypeReference[typeReference.GenericTypeArguments.Count];
				typeReference.GenericTypeArguments.CopyTo(typeArguments, 0);
				IDomTypeReference[] resolvedArguments = new IDomTypeReference[typeReference.GenericTypeArguments.Count];
				for (int index = 0; (index < resolvedArguments.Length); index++)
				{
					resolvedArguments[index] = ResolveTypeWithArguments(typeArguments[index], genericArgumentTable, contextType);
					// If any argument cannot be resolved, the whole construction fails with null
					// rather than yielding a partly constructed type.
					if (resolvedArguments[index] == null)
					{
						return null;
					}
				}
				IDomType definitionType = ResolveTypeReference(typeReference, contextType);
				return new ConstructedGenericType(definitionType, resolvedArguments);
			}
			return ResolveTypeReference(typeReference, contextType);
		}

		private IDomType FindGenericBaseType(IDomType genericType, IDomType derivedType)
		{
			// Returns genericType unchanged when there is nothing to construct, no usable derived
			// type, or no hierarchy; the same happens when no hierarchy entry yields every
			// argument.
			if (
				(genericType == null) ||
				!genericType.IsGenericTypeDefinition ||
				(genericType.GenericTypeArguments.Count == 0)
			)
			{
				return genericType;
			}
			if ((derivedType == null) || derivedType.IsGenericTypeDefinition)
			{
				return genericType;
			}
			IDomType[] hierarchy = this.GetTypeInheritanceHierarchy(derivedType);
			if (hierarchy == null)
			{
				return genericType;
			}
			for (int index = 0; (index < hierarchy.Length); index++)
			{
				IDomType baseType = hierarchy[index];
				if (baseType.FullName != genericType.FullName)
				{
					continue;
				}
				// A name match at index 0 is used only when derivedType is itself a
				// ConstructedGenericType; otherwise the search continues to later entries.
				if (index == 0)
				{
					if (derivedType is ConstructedGenericType)
					{
						return (ConstructedGenericType) derivedType;
					}
					continue;
				}
				bool resolved = true;
				object[] typeArguments = new object[genericType.GenericTypeArguments.Count];
				// Each argument of the matching hierarchy entry comes from GetGenericArgumentType.
				// The first entry for which every argument is found wins.
				for (int argumentIndex = 0; (argumentIndex < typeArguments.Length); argumentIndex++)
				{
					typeArguments[argumentIndex] = GetGenericArgumentType(hierarchy, index, argumentIndex);
					if (typeArguments[argumentIndex] == null)
					{
						resolved = false;
						break;
					}
				}
				if (resolved)
				{
					return new ConstructedGenericType(genericType, typeArguments);
				}
			}
			return genericType;
		}

		/// <summary>
		/// Only a generic method definition that has parameters is processed. Its type arguments
		/// start as copies of its generic parameters and are replaced by explicit arguments first
		/// and inferred types second. A ConstructedGenericMember is returned only when no slot is
		/// left as a generic parameter; otherwise the original member is returned.
		/// </summary>
		private IDomMember ResolveMemberSignature(IDomMember member, IDomType targetType, DotNetContext context)
		{
			if ((member != null) && member.IsGenericMethodDefinition && (member.GenericTypeArguments != null) && (member.GenericTypeArguments.Count != 0))
			{
				IDomParameter[] parameters = member.Parameters;
				if ((parameters != null) && (parameters.Length > 0))
				{
					QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context.DotNetContextItem targetItem = context.TargetItem;
					IDomType declaringType = context.TypeDeclarationNode;
					IDomTypeReference[] genericParameters = new IDomTypeReference[member.GenericTypeArguments.Count];
					IDomTypeReference[] typeArguments = new IDomTypeReference[member.GenericTypeArguments.Count];
					member.GenericTypeArguments.CopyTo(genericParameters, 0);
					member.GenericTypeArguments.CopyTo(typeArguments, 0);
					if (targetItem.GenericTypeArguments != null)
					{
						int argumentIndex = 0;
						IDomTypeReference[] explicitArguments = targetItem.GenericTypeArguments;
						// Explicit arguments fill slots in order, and any beyond the method's
						// parameter count are ignored.
						for (int index = 0; (index < explicitArguments.Length); index++)
						{
							IDomTypeReference explicitArgument = explicitArguments[index];
							if (argumentIndex >= typeArguments.Length)
							{
								break;
							}
							typeArguments[argumentIndex++] = explicitArgument;
						}
					}
					for (int genericIndex = 0; (genericIndex < genericParameters.Length); genericIndex++)
					{
						IDomTypeReference genericParameter = genericParameters[genericIndex];
						// Slots already filled by an explicit argument are skipped.
						if (!typeArguments[genericIndex].IsGenericParameter)
						{
							continue;
						}
						for (int parameterIndex = 0; (parameterIndex < parameters.Length); parameterIndex++)
						{
							IDomParameter parameter = parameters[parameterIndex];
							string genericParameterName = genericParameter.Name;
							// Only method parameters for which CollectTypeNames yields at least
							// one entry for this generic parameter's name are used for inference.
							// A later parameter's inferred type overwrites an earlier one.
							if (CollectTypeNames(parameter.ParameterType, genericParameterName).Count <= 0)
							{
								continue;
							}
							IDomType inferredType = null;
							// For an extension method, the first parameter is matched against the
							// type of the expression it is called on.
							if (
								member.IsExtension &&
								(parameterIndex == 0) &&
								(targetType != null)
							)
							{
								inferredType = FindGenericParameterType(parameter.ParameterType, targetType, genericParameterName, null, declaringType);
							}
							if ((inferredType == null) && ((targetItem.ArgumentsText != null) || (targetItem.UnresolvedArguments != null)))
							{
								context.ResolveArguments(targetItem, declaringType);
								IDomTypeReference[] resolvedArguments = targetItem.ResolvedArguments;
								if (resolvedArguments != null)
								{
									// When an extension method's resolved call arguments are one
									// fewer than its parameters, the target is not among them, so
									// indexes shift by one. Example: three parameters and two
									// resolved arguments give parameterIndex 1 to resolved index
									// 0, and parameterIndex 0 is clamped to 0.
									bool skipsTarget = member.IsExtension && (targetItem.ResolvedArguments.Length == (parameters.Length - 1));
									int resolvedIndex = Math.Max(0, parameterIndex - (skipsTarget ? 1 : 0));
									if (resolvedIndex < targetItem.ResolvedArguments.Length)
									{
										IDomType argumentType = ResolveTypeReference(targetItem.ResolvedArguments[resolvedIndex], declaringType);
										if (argumentType != null)
										{
											inferredType = FindGenericParameterType(parameter.ParameterType, argumentType, genericParameterName, null, declaringType);
										}
									}
								}
							}
							if (inferredType != null)
							{
								typeArguments[genericIndex] = inferredType;
							}
						}
					}
					bool allResolved = true;
					for (int index = 0; (index < typeArguments.Length); index++)
					{
						// One slot still holding a generic parameter means inference is
						// incomplete, and the generic definition is returned unchanged.
						if (typeArguments[index].IsGenericParameter)
						{
							allResolved = false;
							break;
						}
					}
					if (allResolved)
					{
						return new ConstructedGenericMember(member, typeArguments);
					}
				}
			}
			return member;
		}

		/// <summary>
		/// Returns the first assembly in the current AppDomain whose simple name equals
		/// assemblyName, ignoring case, or null if none does.
		/// </summary>
		private Assembly FindLoadedAssembly(string assemblyName)
		{
			Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
			Assembly result = null;
			Assembly assembly;
			for (int index = 0; (index < assemblies.Length); index++)
			{
				assembly = assemblies[index];
				{
					if (string.Compare(assembly.GetName().Name, assemblyName, true) == 0)
					{
						result = assembly;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Walks the parameter type and the argument type together by position to find what
		/// genericParameterName stands for. Example: parameter IEnumerable&lt;T&gt; against
		/// argument List&lt;int&gt; pairs T with int and returns int. Arguments are paired by index
		/// without checking that both types share a generic definition.
		/// </summary>
		private IDomType FindGenericParameterType(IDomTypeReference parameterType, IDomType argumentType, string genericParameterName, Stack visited, IDomType contextType)
		{
			if ((parameterType != null) && (argumentType != null))
			{
				if (
					parameterType.IsGenericParameter &&
					(GetShortName(StripArraySuffix(parameterType.FullName)) == genericParameterName)
				)
				{
					return argumentType;
				}
				else if ((parameterType.IsGenericType && (parameterType.GenericTypeArguments != null)))
				{
					System.Collections.ICollection parameterArguments = parameterType.GenericTypeArguments;
					if (parameterArguments != null)
					{
						ICollection argumentArguments = null;
						// A non-generic argument whose base type is Nullable`1 supplies its own
						// RawFullName as the single argument, and Nullable`1 itself supplies
						// System.ValueType.
						if (argumentType.IsGenericType)
						{
							argumentArguments = argumentType.GenericTypeArguments;
						}
						else if (((argumentType.BaseType != null) && (argumentType.BaseType.FullName == "System.Nullable`1")))
						{
							argumentArguments = new IDomTypeReference[] { new TypeReference(argumentType.RawFullName, TextRange.Deleted) };
						}
						else if (argumentType.FullName == "System.Nullable`1")
						{
							argumentArguments = new IDomTypeReference[] { new TypeReference("System.ValueType", TextRange.Deleted) };
						}
						if (argumentArguments != null)
						{
							IDomTypeReference[] arguments = new IDomTypeReference[argumentArguments.Count];
							argumentArguments.CopyTo(arguments, 0);
							int index = 0;
							foreach (IDomTypeReference parameterArgument in parameterArguments)
							{
								if (index >= arguments.Length)
								{
									break;
								}
								// The visited stack is created on first descent. A parameter type
								// already on it from an outer call stops recursion with null,
								// which prevents endless loops on self-referencing types. The type
								// is popped only when its branch finds nothing.
								if (visited == null)
								{
									visited = new Stack();
								}
								else if (visited.Contains(parameterType))
								{
									return null;
								}
								visited.Push(parameterType);
								IDomType foundType = FindGenericParameterType(parameterArgument, ResolveTypeReference(arguments[index], contextType), genericParameterName, visited, contextType);
								if (foundType != null)
								{
									return foundType;
								}
								visited.Pop();
								index++;
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Collects the directories of the external references' assembly locations. A reference is
		/// skipped if it has no project content, an empty location or a directory that does not
		/// exist. Each directory is listed once, in order of first appearance, using an exact
		/// string match to spot duplicates.
		/// </summary>
		internal StringCollection GetAssemblyDirectories()
		{
			StringCollection directories = new StringCollection();
			foreach (string reference in externalReferences)
			{
				{
					IProjectContent projectContent = AssemblyCodeRepository.GetProjectContent(reference);
					if ((projectContent != null) && (projectContent.AssemblyLocation != null) && (projectContent.AssemblyLocation != null))
					{
						if (projectContent.AssemblyLocation.Length > 0)
						{
							string directory = Path.GetDirectoryName(projectContent.AssemblyLocation);
							if (Directory.Exists(directory))
							{
								if (!directories.Contains(directory))
								{
									directories.Add(directory);
								}
							}
						}
					}
				}
			}
			return directories;
		}

		/// <summary>
		/// For a generic type definition, joins the argument names between "=" and "?" with "-" as
		/// separator. Example: arguments K and V give "=K-V?". The length check works because the
		/// leading "=" is the only character before the first name.
		/// </summary>
		internal static string BuildGenericArgumentKey(IDomTypeReference typeReference)
		{
			if (typeReference.IsGenericTypeDefinition)
			{
				StringBuilder key = new StringBuilder();
				key.Append("=");
				foreach (IDomTypeReference typeArgument in typeReference.GenericTypeArguments)
				{
					if (key.Length > 1)
					{
						key.Append("-");
					}
					key.Append(typeArgument.Name);
				}
				key.Append("?");
				return key.ToString();
			}
			return string.Empty;
		}
	}
}
