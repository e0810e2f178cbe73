using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Code.Resolution;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom.Implementation {

	/// <summary>
	/// Provides the types, namespaces and documentation of a referenced assembly, read through reflection.
	/// </summary>
	/// <remarks>
	/// Type names may separate namespaces with <c>.</c> and nested types with <c>+</c> or <c>.</c>; the resolver also joins
	/// a scope and a name with <c>/</c>, which is taken for either.
	/// Documentation comes from the assembly's metadata cache: the <c>&lt;MetadataCache&gt;</c> XML file named after the assembly
	/// (in the cache folder, else beside the assembly), indexed into a binary <see cref="CacheFile"/> in the cache folder.
	/// </remarks>
	public class ReflectionProjectContent : IProjectContent, IDisposable {

		private Assembly assembly;
		private string cachePath;
		private Dictionary<string, Type> types;
		private Dictionary<string, Type> typesIgnoreCase;
		private Dictionary<string, List<Type>> typesByNamespace;
		private Dictionary<string, bool> namespaces;
		private List<Type> extensionTypes;
		private Dictionary<Type, ReflectionDomType> domTypes = new Dictionary<Type, ReflectionDomType>();
		private CacheFile documentationCache;
		private bool documentationCacheOpened;

		/// <summary>Initializes a new instance of the <see cref="ReflectionProjectContent"/> class.</summary>
		/// <param name="assembly">The assembly.</param>
		/// <param name="cachePath">The folder that holds metadata cache files, or <c>null</c>.</param>
		public ReflectionProjectContent(Assembly assembly, string cachePath) {
			if (assembly == null)
				throw new ArgumentNullException("assembly");
			this.assembly = assembly;
			this.cachePath = cachePath;
		}

		/// <summary>Gets the assembly.</summary>
		public Assembly Assembly {
			get { return assembly; }
		}

		#region Type Table

		private void EnsureTypes() {
			if (types != null)
				return;
			Type[] allTypes;
			try {
				allTypes = assembly.GetTypes();
			}
			catch (ReflectionTypeLoadException exception) {
				allTypes = exception.Types;
			}
			catch (NotSupportedException) {
				// Dynamic assemblies
				allTypes = new Type[0];
			}
			Dictionary<string, Type> table = new Dictionary<string, Type>(StringComparer.Ordinal);
			Dictionary<string, Type> tableIgnoreCase = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
			Dictionary<string, List<Type>> byNamespace = new Dictionary<string, List<Type>>(StringComparer.Ordinal);
			Dictionary<string, bool> namespaceTable = new Dictionary<string, bool>(StringComparer.Ordinal);
			List<Type> extensions = new List<Type>();
			foreach (Type type in allTypes) {
				if ((type == null) || !IsVisible(type) || (type.FullName == null))
					continue;
				table[type.FullName] = type;
				if (!tableIgnoreCase.ContainsKey(type.FullName))
					tableIgnoreCase[type.FullName] = type;
				if (type.IsNested)
					continue;
				string namespaceName = type.Namespace ?? string.Empty;
				List<Type> namespaceTypes;
				if (!byNamespace.TryGetValue(namespaceName, out namespaceTypes))
					byNamespace[namespaceName] = namespaceTypes = new List<Type>();
				namespaceTypes.Add(type);
				for (string name = namespaceName; name.Length > 0; name = (name.LastIndexOf('.') != -1 ? name.Substring(0, name.LastIndexOf('.')) : string.Empty))
					namespaceTable[name] = true;
				if (type.IsAbstract && type.IsSealed && type.IsDefined(typeof(ExtensionAttribute), false))
					extensions.Add(type);
			}
			typesIgnoreCase = tableIgnoreCase;
			typesByNamespace = byNamespace;
			namespaces = namespaceTable;
			extensionTypes = extensions;
			types = table;
		}

		/// <summary>
		/// Splits a qualified name into its parts: at <c>.</c> and <c>+</c> (reflection names) and at the separator that the
		/// parsers and the resolver join qualified names with.
		/// </summary>
		internal static string[] SplitName(string name) {
			return name.Split(new string[] { ".", "+", StringDecoder.ep("/") }, StringSplitOptions.None);
		}

		/// <summary>Gets a namespace name in the form reflection gives it.</summary>
		private static string GetNamespaceKey(string namespaceName) {
			return (string.IsNullOrEmpty(namespaceName) ? string.Empty : string.Join(".", SplitName(namespaceName)));
		}

		private static bool IsVisible(Type type) {
			if (type.IsNested)
				return ((type.IsNestedPublic || type.IsNestedFamily || type.IsNestedFamORAssem) && IsVisible(type.DeclaringType));
			return type.IsPublic;
		}

		/// <summary>Finds a type by name; the name may use <c>.</c>, <c>+</c> or <c>/</c> between its parts.</summary>
		internal Type FindType(string typeName, bool ignoreCase) {
			if (string.IsNullOrEmpty(typeName))
				return null;
			this.EnsureTypes();
			Dictionary<string, Type> table = (ignoreCase ? typesIgnoreCase : types);
			Type type;
			if (table.TryGetValue(typeName, out type))
				return type;
			string[] parts = SplitName(typeName);
			// Try each split between namespace and (nested) type names
			for (int typeIndex = parts.Length - 1; typeIndex >= 0; typeIndex--) {
				string name = string.Join(".", parts, 0, typeIndex + 1);
				if (typeIndex < parts.Length - 1)
					name += "+" + string.Join("+", parts, typeIndex + 1, parts.Length - typeIndex - 1);
				if (table.TryGetValue(name, out type))
					return type;
			}
			return null;
		}

		/// <summary>Gets the <see cref="IDomType"/> of a type of the assembly.</summary>
		/// <param name="type">The type (constructed types give their definition).</param>
		internal ReflectionDomType GetDomType(Type type) {
			if (type == null)
				return null;
			if (type.IsGenericType && !type.IsGenericTypeDefinition)
				type = type.GetGenericTypeDefinition();
			if (type.Assembly != assembly)
				return null;
			lock (domTypes) {
				ReflectionDomType domType;
				if (!domTypes.TryGetValue(type, out domType))
					domTypes[type] = domType = new ReflectionDomType(this, type);
				return domType;
			}
		}

		private ICollection ToDomTypes(IEnumerable<Type> typeList) {
			ArrayList result = new ArrayList();
			if (typeList != null) {
				foreach (Type type in typeList) {
					if (IsVisible(type))
						result.Add(this.GetDomType(type));
				}
			}
			return result;
		}

		#endregion

		#region IProjectContent

		/// <inheritdoc/>
		public string AssemblyLocation {
			get {
				try {
					return assembly.Location;
				}
				catch (NotSupportedException) {
					return null;
				}
			}
		}

		/// <inheritdoc/>
		public IDomType GetType(IDomType[] contextTypes, string typeName, DomBindingFlags flags) {
			return this.GetDomType(this.FindType(typeName, ((flags & DomBindingFlags.IgnoreCase) == DomBindingFlags.IgnoreCase)));
		}

		/// <inheritdoc/>
		public ICollection GetTypes(IDomType[] contextTypes, string namespaceName, DomBindingFlags flags) {
			this.EnsureTypes();
			List<Type> namespaceTypes;
			typesByNamespace.TryGetValue(GetNamespaceKey(namespaceName), out namespaceTypes);
			return this.ToDomTypes(namespaceTypes);
		}

		/// <inheritdoc/>
		public ICollection GetNestedTypes(IDomType[] contextTypes, string typeName, DomBindingFlags flags) {
			Type type = this.FindType(typeName, ((flags & DomBindingFlags.IgnoreCase) == DomBindingFlags.IgnoreCase));
			return this.ToDomTypes(type != null ? type.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic) : null);
		}

		/// <inheritdoc/>
		public ICollection GetStandardModules(IDomType[] contextTypes, string namespaceName, DomBindingFlags flags) {
			ArrayList result = new ArrayList();
			foreach (IDomType type in this.GetTypes(contextTypes, namespaceName, flags)) {
				if (type.Type == DomTypeType.StandardModule)
					result.Add(type);
			}
			return result;
		}

		/// <inheritdoc/>
		public bool HasNamespace(string namespaceName) {
			if (string.IsNullOrEmpty(namespaceName))
				return false;
			this.EnsureTypes();
			return namespaces.ContainsKey(GetNamespaceKey(namespaceName));
		}

		/// <inheritdoc/>
		public ICollection GetChildNamespaceNames(string namespaceName) {
			this.EnsureTypes();
			string prefix = (string.IsNullOrEmpty(namespaceName) ? string.Empty : GetNamespaceKey(namespaceName) + ".");
			Dictionary<string, bool> names = new Dictionary<string, bool>(StringComparer.Ordinal);
			foreach (string name in namespaces.Keys) {
				if ((name.Length > prefix.Length) && name.StartsWith(prefix, StringComparison.Ordinal)) {
					string childName = name.Substring(prefix.Length);
					int index = childName.IndexOf('.');
					names[(index != -1 ? childName.Substring(0, index) : childName)] = true;
				}
			}
			return new ArrayList(names.Keys);
		}

		/// <inheritdoc/>
		public ICollection GetExtensionMethods(DotNetProjectResolver projectResolver, IDomType[] contextTypes, string[] importedNamespaces, IDomType[] targetTypes, string name, DomBindingFlags flags) {
			this.EnsureTypes();
			ArrayList result = new ArrayList();
			if ((targetTypes == null) || (targetTypes.Length == 0))
				return result;
			Dictionary<string, bool> namespaceNames = new Dictionary<string, bool>(StringComparer.Ordinal);
			if (importedNamespaces != null) {
				foreach (string namespaceName in importedNamespaces) {
					if (namespaceName != null)
						namespaceNames[GetNamespaceKey(namespaceName)] = true;
				}
			}
			if (contextTypes != null) {
				foreach (IDomType contextType in contextTypes) {
					if ((contextType != null) && (contextType.Namespace != null))
						namespaceNames[GetNamespaceKey(contextType.Namespace)] = true;
				}
			}
			DomBindingFlags memberFlags = DomBindingFlags.Static | DomBindingFlags.Public | DomBindingFlags.ExtensionMethod | (flags & (DomBindingFlags.IgnoreCase | DomBindingFlags.ExcludeEditorBrowsableNever));
			foreach (Type extensionType in extensionTypes) {
				if (!namespaceNames.ContainsKey(extensionType.Namespace ?? string.Empty))
					continue;
				foreach (IDomMember method in this.GetDomType(extensionType).GetMembers(contextTypes, name, memberFlags)) {
					IDomParameter[] parameters = method.Parameters;
					if ((parameters != null) && (parameters.Length > 0) && IsExtensionTarget(parameters[0].ParameterType, targetTypes))
						result.Add(method);
				}
			}
			return result;
		}

		/// <summary>Gets whether the type of an extension method's first parameter accepts one of the target types.</summary>
		internal static bool IsExtensionTarget(IDomTypeReference parameterType, IDomType[] targetTypes) {
			if (parameterType == null)
				return false;
			foreach (IDomType targetType in targetTypes) {
				if (targetType == null)
					continue;
				if ((parameterType.ArrayRanks != null) != (targetType.ArrayRanks != null))
					continue;
				if (parameterType.IsGenericParameter || (parameterType.FullName == targetType.FullName))
					return true;
			}
			return false;
		}

		#endregion

		#region Documentation

		/// <summary>Gets the documentation of the type or member with the XML documentation ID, or <c>null</c>.</summary>
		/// <param name="documentationId">The documentation ID (e.g. <c>T:System.String</c>).</param>
		internal DomDocumentationProvider GetDocumentation(string documentationId) {
			CacheFile cache = this.GetDocumentationCache();
			if ((cache == null) || (documentationId == null))
				return null;
			string value;
			lock (cache) {
				value = cache.LookUpValue(documentationId);
			}
			return (value != null ? new DomDocumentationProvider(value) : null);
		}

		private CacheFile GetDocumentationCache() {
			lock (domTypes) {
				if (!documentationCacheOpened) {
					documentationCacheOpened = true;
					documentationCache = OpenDocumentationCache();
				}
				return documentationCache;
			}
		}

		/// <summary>Gets the metadata cache XML file of the assembly, or <c>null</c>.</summary>
		internal string FindMetadataFile() {
			string fileName = assembly.GetName().Name + ".xml";
			if (cachePath != null) {
				string path = Path.Combine(cachePath, fileName);
				if (File.Exists(path))
					return path;
			}
			string location = this.AssemblyLocation;
			if (!string.IsNullOrEmpty(location)) {
				string path = Path.Combine(Path.GetDirectoryName(location), fileName);
				if (File.Exists(path))
					return path;
			}
			return null;
		}

		/// <summary>Gets the binary cache file path of the assembly, or <c>null</c>.</summary>
		internal string GetCacheFilePath() {
			return (cachePath != null ? Path.Combine(cachePath, assembly.GetName().Name + ".cache") : null);
		}

		private CacheFile OpenDocumentationCache() {
			string metadataFile = this.FindMetadataFile();
			string cacheFile = this.GetCacheFilePath();
			if (metadataFile == null)
				return null;
			if (cacheFile == null)
				return new CacheFile(metadataFile);
			try {
				// The cache records the metadata file it was built from, whose time and length decide its freshness
				FileInfo source = new FileInfo(metadataFile);
				CacheFile.CacheFileHeader header = CacheFile.ReadHeader(cacheFile);
				if ((header != null) && header.IsUpToDate() && string.Equals(header.SourcePath, metadataFile, StringComparison.Ordinal)) {
					CacheFile cache = CacheFile.OpenIndex(source.LastWriteTimeUtc, cacheFile);
					if (cache != null)
						return cache;
				}
				return CacheFile.CreateCacheFile(metadataFile, source.LastWriteTimeUtc, source.Length, cacheFile);
			}
			catch (IOException) {
				return new CacheFile(metadataFile);
			}
			catch (UnauthorizedAccessException) {
				return new CacheFile(metadataFile);
			}
		}

		/// <summary>Closes the documentation cache.</summary>
		public void Dispose() {
			lock (domTypes) {
				if (documentationCache != null)
					documentationCache.Dispose();
				documentationCache = null;
				documentationCacheOpened = false;
			}
		}

		#endregion

		#region Attributes

		/// <summary>Gets whether a type or member is marked <see cref="EditorBrowsableState.Never"/>.</summary>
		internal static bool IsEditorBrowsableNever(MemberInfo memberInfo) {
			try {
				object[] attributes = memberInfo.GetCustomAttributes(typeof(EditorBrowsableAttribute), false);
				foreach (EditorBrowsableAttribute attribute in attributes) {
					if (attribute.State == EditorBrowsableState.Never)
						return true;
				}
			}
			catch (Exception) {
				// Attributes of unavailable assemblies
			}
			return false;
		}

		/// <summary>Gets whether a type carries an attribute with the full name.</summary>
		internal static bool HasAttribute(Type type, string attributeFullName) {
			try {
				foreach (CustomAttributeData attribute in CustomAttributeData.GetCustomAttributes(type)) {
					if (attribute.Constructor.DeclaringType.FullName == attributeFullName)
						return true;
				}
			}
			catch (Exception) {
				// Attributes of unavailable assemblies
			}
			return false;
		}

		#endregion

		/// <summary>Returns the assembly name.</summary>
		public override string ToString() {
			return assembly.FullName;
		}
	}
}
