using System;
using System.Collections;
using System.IO;
using System.Reflection;
using QuaneniaSoftware.ComponentModel;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom.Implementation;
using Code.Resolution;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom
{
    public partial class DotNetProjectResolver : DisposableObject
    {
        /// <summary>
        /// Returns the DOM type's raw full name AND prefix it with the namespaces (when applicable).
        /// </summary>
        private static string GetQualifiedTypeName(IDomTypeReference typeReference)
        {
            TypeReference typeReferenceNode    = typeReference as TypeReference;
            
            if (typeReferenceNode != null)
            {
                string              ns     = typeReference.Namespace;
                if (ns != null && ns.Length > 0)
                {                 
                    int index = ns.IndexOf('.');
                    if (index == -1)
                    {
                        CompilationUnit unit = typeReferenceNode.RootNode as CompilationUnit;
                        if (unit != null)
                        {
                            unit.GetImportedNamespaces(typeReferenceNode, out var namespacePrefixes, out var  namespaceTable);
                            string          aliasedNamespace = (string)namespaceTable[ns];
                            if (aliasedNamespace != null)
                                return aliasedNamespace + "/" + typeReference.Name;
                        }
                    }
                }

                return typeReference.RawFullName;
            }

            return typeReference.RawFullName;
        }

        /// <summary>
        /// Gets the language keyword for the specified type name, if the language has one.
        /// </summary>
        /// <param name="language">The language to use.</param>
        /// <param name="rawFullName">The system name to map.</param>
        /// <returns>A string.</returns>
        internal static string GetLanguageKeyword(DotNetLanguage language, string rawFullName)
        {
            switch (language)
            {
                case DotNetLanguage.CSharp:
                    switch (rawFullName.ToLower())
                    {
                    case "system.array": return LanguageTypeNames.CSharp_Array;
                    case "system.boolean": return LanguageTypeNames.CSharp_Bool;
                    case "system.byte": return LanguageTypeNames.CSharp_Byte;
                    case "system.char": return LanguageTypeNames.CSharp_Char;
                    case "system.decimal": return LanguageTypeNames.CSharp_Decimal;
                    case "system.double": return LanguageTypeNames.CSharp_Double;
                    case "system.int16": return LanguageTypeNames.CSharp_Short;
                    case "system.int32": return LanguageTypeNames.CSharp_Int;
                    case "system.int64": return LanguageTypeNames.CSharp_Long;
                    case "system.nullable`1": return LanguageTypeNames.CSharp_Nullable;
                    case "system.object": return LanguageTypeNames.CSharp_Object;
                    case "system.sbyte": return LanguageTypeNames.CSharp_SByte;
                    case "system.single": return LanguageTypeNames.CSharp_Float;
                    case "system.string": return LanguageTypeNames.CSharp_String;
                    case "system.uint16": return LanguageTypeNames.CSharp_UShort;
                    case "system.uint32": return LanguageTypeNames.CSharp_UInt;
                    case "system.uint64": return LanguageTypeNames.CSharp_ULong;
                    case "system.void": return LanguageTypeNames.CSharp_Void;
                    }
                    break;
                case DotNetLanguage.VB:
                    switch (rawFullName.ToLower())
                    {
                    case "microsoft.visualbasic.collection": return LanguageTypeNames.VB_Array;
                    case "system.boolean": return LanguageTypeNames.VB_Bool;
                    case "system.byte": return LanguageTypeNames.VB_Byte;
                    case "system.char": return LanguageTypeNames.VB_Char;
                    case "system.datetime": return LanguageTypeNames.VB_DateTime;
                    case "system.double": return LanguageTypeNames.VB_Double;
                    case "system.int16": return LanguageTypeNames.VB_Short;
                    case "system.int32": return LanguageTypeNames.VB_Int;
                    case "system.int64": return LanguageTypeNames.VB_Long;
                    case "system.object": return LanguageTypeNames.VB_Object;
                    case "system.sbyte": return LanguageTypeNames.VB_SByte;
                    case "system.single": return LanguageTypeNames.VB_Float;
                    case "system.string": return LanguageTypeNames.VB_String;
                    case "system.uint16": return LanguageTypeNames.VB_UShort;
                    case "system.uint32": return LanguageTypeNames.VB_UInt;
                    case "system.uint64": return LanguageTypeNames.VB_ULong;
                    case "system.void": return LanguageTypeNames.VB_Void;
                    }
                    break;
            }

            return rawFullName;
        }

        
        private object GetGenericArgumentType(IDomType[] typeInheritanceHierarchy, int typeInheritanceHierarchyIndex, int genericTypeArgumentIndex)
        {
            if (typeInheritanceHierarchyIndex <= 0)
            {
                // Get the derived class to see if it specified a type for the type specified in the argument
                if (typeInheritanceHierarchy.Length > 0)
                {
                    ConstructedGenericType derivedType = typeInheritanceHierarchy[0] as ConstructedGenericType;
                    if (derivedType != null && derivedType.GenericTypeArguments.Count > 0 && genericTypeArgumentIndex < derivedType.GenericTypeArguments.Count)
                    {
                        var args = new IDomTypeReference[derivedType.GenericTypeArguments.Count];
                        derivedType.GenericTypeArguments.CopyTo(args, 0);
                        if (genericTypeArgumentIndex < args.Length)
                            return args[genericTypeArgumentIndex];
                    }
                }

                return null;
            }

            var genericType     = typeInheritanceHierarchy[typeInheritanceHierarchyIndex];
            var baseType        = typeInheritanceHierarchy[typeInheritanceHierarchyIndex - 1];

            if (!genericType.IsGenericTypeDefinition && !(genericType is ConstructedGenericType))
                return null;

            ConstructedGenericType constructedBase = baseType as ConstructedGenericType;

            // Get the base type if we're working from generic type definition
            if (constructedBase != null)
                baseType = constructedBase.GenericDefinitionType;

            TypeDeclaration  typeDeclaration   = baseType as TypeDeclaration;
            TypeWithBaseType typeWithBaseType  = baseType as TypeWithBaseType;

            if (typeDeclaration == null && typeWithBaseType == null)
            {
                // Assume the baseType is being used in the inheritance hierarchy, but isn't the generic definition
                if (constructedBase != null && constructedBase.GenericTypeArguments.Count > 0 && genericTypeArgumentIndex < constructedBase.GenericTypeArguments.Count)
                {
                    var args = new IDomTypeReference[constructedBase.GenericTypeArguments.Count];
                    constructedBase.GenericTypeArguments.CopyTo(args, 0);
                    return args[genericTypeArgumentIndex];
                }

                return null;
            }

            ICollection     baseTypes         = null;
            if (typeDeclaration != null)
                baseTypes = typeDeclaration.BaseTypes;
            else if (typeWithBaseType.BaseType != null)
                baseTypes = new IDomTypeReference[]{typeWithBaseType.BaseType};

            if (baseTypes != null)
            { 
                foreach (IDomTypeReference baseTypeRef in baseTypes)
                {
                    if (genericType.FullName == baseTypeRef.FullName)
                    {
                        var baseTypeRefGenericArgs = baseTypeRef.GenericTypeArguments;
                        if (baseTypeRefGenericArgs != null)
                        {
                            var genericTypeArgs = new IDomTypeReference[baseTypeRef.GenericTypeArguments.Count];
                            baseTypeRef.GenericTypeArguments.CopyTo(genericTypeArgs, 0);
                            if (genericTypeArgumentIndex < genericTypeArgs.Length)
                            {                            
                                if (genericTypeArgs[genericTypeArgumentIndex].IsGenericParameter)
                                {
                                    var baseTypeGenericArgs = baseType.GenericTypeArguments;
                                    if (baseTypeGenericArgs != null)
                                    {
                                        var baseTypeGenericParams = new IDomTypeReference[baseType.GenericTypeArguments.Count];
                                        baseType.GenericTypeArguments.CopyTo(baseTypeGenericParams, 0);
                                        for (int i = 0; i < baseTypeGenericParams.Length; i++)
                                        {
                                            if (genericTypeArgs[genericTypeArgumentIndex].FullName == baseTypeGenericParams[i].FullName)
                                                return GetGenericArgumentType(typeInheritanceHierarchy, typeInheritanceHierarchyIndex - 1, i);
                                        }
                                    }
                                }
                                else
                                    return genericTypeArgs[genericTypeArgumentIndex];
                            }
                        }

                        break;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Adds all assemblies defined in <see cref="AppDomain.CurrentDomain"/> as external references.
        /// </summary>
        /// <remarks>Adding an assembly that yields an exception will cause the rest of the assemblies to be added, but an exception will be re-thrown. This often happens with DLLs that didn't get cleaned up in the app domain, and the exception message will give you the bound location.</remarks>
        public void AddAllAssembliesInAppDomainAsExternalReferences()
        {
            Exception exceptionToThrow = null;
            
            foreach	(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                try
                {
                    this.AddExternalReference(assembly);
                }
                catch (Exception exc)
                {
                    if (exceptionToThrow == null)
                        exceptionToThrow = exc;
                }
            }
            
            if (exceptionToThrow != null)
                throw exceptionToThrow;
        }

        /// <summary>
        /// Adds an external reference to a <see cref="Assembly"/>.
        /// </summary>
        /// <param name="assembly">The <see cref="Assembly"/> to add.</param>
        public void AddExternalReference(Assembly assembly)
        {
            this.AddExternalReference(assembly, assembly.FullName);
        }

        /// <summary>
        /// Adds an external reference to a <see cref="Assembly"/> with a specified name.
        /// </summary>
        /// <param name="assembly">The <see cref="Assembly"/> to add.</param>
        /// <param name="name">The name by which to identify the assembly.</param>
        public void AddExternalReference(Assembly assembly, string name)
        {
            AssemblyCodeRepository.Add(assembly, name, this);
            if (!externalReferences.Contains(name))
                externalReferences.Add(name);
        }

        /// <summary>
        /// Adds an external reference to an assembly at a specific path.
        /// </summary>
        /// <param name="path">The path to the assembly.</param>
        /// <returns>True if successful.</returns>
        public bool AddExternalReference(string path)
        {
            path = AssemblyCodeRepository.Add(path, this);
            if (path != null)
            {
                if (!externalReferences.Contains(path))
                    externalReferences.Add(path);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Adds the external reference for MSCORLib.dll.
        /// </summary>
        public void AddExternalReferenceForMSCorLib()
        {
            this.AddExternalReference(FindLoadedAssembly("mscorlib"));
        }

        public bool AddExternalReferenceForSystemAssembly(string assemblyName)
        {
            if (assemblyName.ToLower().EndsWith(".dll"))
                assemblyName = assemblyName.Substring(0, assemblyName.Length - 4);
            
            Assembly theAssembly = FindLoadedAssembly(assemblyName);
            if (theAssembly != null)
            {
                AddExternalReference(theAssembly);
                return true;
            }
            else
            {
                assemblyName += ".dll";
                {
                    string path = Path.Combine(assemblyDirectory, assemblyName);
                    bool exists = File.Exists(path);
                    if (exists)
                        return AddExternalReference(path);
                }
                {
                    string path = Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), assemblyName);
                    bool exists = File.Exists(path);
                    if (exists)
                        return AddExternalReference(path);
                }
                {
                    string path = Environment.ExpandEnvironmentVariables(Path.Combine(@"%SystemRoot%\Microsoft.NET\Framework\v3.0\Windows Communication Foundation", assemblyName));
                    bool exists = File.Exists(path);
                    if (exists)
                        return AddExternalReference(path);
                }
            }

            return false;
        }


        /// <summary>
        /// Gets or sets the cache path that can be used for this project.
        /// </summary>
        /// <value>A <see cref="String"/>.</value>
        public string CachePath
        {
            get { return cacheDirectory; }
            set { cacheDirectory = value; }
        }

        /// <summary>
        /// Gets or sets the code snippet folders for this resolver.
        /// </summary>
        /// <value>A <see cref="CodeSnippetFolderCollection"/>.</value>
        /// <exception cref="ArgumentNullException">The value being set is a null reference (Nothing in Visual Basic).</exception>
        public CodeSnippetFolderCollection CodeSnippetFolders
        {
            get { return snippetFolders; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException();

                snippetFolders = value;
            }
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                for (int i = externalReferences.Count - 1; i >= 0; i--)
                    RemoveExternalReference(externalReferences[i]);
                externalReferences.Clear();
                sourceContent.Clear();
            }
        }
        
        /// <summary>
        /// Gets the collection of external reference identifiers for this project.
        /// </summary>
        /// <value>An <see cref="ICollection"/> containing <see cref="String"/> identifier values.</value>
        public ICollection ExternalReferences
        {
            get { return this.externalReferences; }
        }

        /// <summary>
        /// Gets the names of the available immediate child namespaces within the specified parent namespace.
        /// </summary>
        /// <param name="parentNamespace">The parent namespace to extract the child namespace names for.</param>
        /// <returns>An <see cref="ICollection"/> of <see cref="String"/> objects.</returns>
        public ICollection GetChildNamespaceNames(string parentNamespace)
        {
            var foundNamespaces                 = new Hashtable();
            foreach (var externalRef in this.externalReferences)
            {
                IProjectContent content         = AssemblyCodeRepository.GetProjectContent(externalRef);
                if (content != null)
                {
                    var childNames = content.GetChildNamespaceNames(parentNamespace);
                    foreach (string ns in childNames)
                        foundNamespaces[ns]     = true;
                }
            }

            if (sourceContent != null)
            {
                var nsNames                     = sourceContent.GetChildNamespaceNames(parentNamespace);
                foreach (string ns in nsNames)
                    foundNamespaces[ns]           = true;
            }

            return foundNamespaces.Keys;
        }
        
        [NonLocalizable] 
        internal IDomMember FindExtensionMember(IDomType type, string[] namespaceUse, IDomType targetType, string name, DomBindingFlags flags)
        {
            var typeInheritanceHierarchy   = this.GetTypeInheritanceHierarchy(type);
            var targetTypeInheritanceTypes = this.CollectTypeHierarchy(targetType);

            foreach (string s in this.externalReferences)
            {
                var content                = AssemblyCodeRepository.GetProjectContent(s);
                if (content != null)
                {
                    var extensionMethods = content.GetExtensionMethods(this, typeInheritanceHierarchy, namespaceUse, targetTypeInheritanceTypes, name, flags);
                    foreach (var item in extensionMethods)
                    {
                        var method         = (IDomMember)item;
                        return method;
                    }
                }
            }

            if (sourceContent != null)
            { 
                var extensionMethods = sourceContent.GetExtensionMethods(this, typeInheritanceHierarchy, namespaceUse, targetTypeInheritanceTypes, name, flags);
                foreach (var item in extensionMethods)
                {
                    var method = (IDomMember)item;
                    return method;
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the extension methods for the specified type.
        /// </summary>
        /// <param name="type">The type to get all extension methods for.</param>
        /// <param name="namespaceUse">The namespaces in use.</param>
        /// <param name="targetTypeName">The target type.</param>
        /// <param name="methodName">The method name.</param>
        /// <param name="flags">The binding flags.</param>
        /// <returns>An array of <see cref="IDomMember"/> objects.</returns>
        public IDomMember[] GetExtensionMethods(IDomType type, string[] namespaceUse,  IDomType targetTypeName, string methodName, DomBindingFlags flags)
        {
            var typeInheritanceHierarchy = this.GetTypeInheritanceHierarchy(type);
            var targetTypeInheritanceTypes = this.CollectTypeHierarchy(targetTypeName);

            ArrayList useableMembers = new ArrayList();

            foreach (string s in this.externalReferences)
            {
                IProjectContent content = AssemblyCodeRepository.GetProjectContent(s);
                if (content != null)
                {
                    var extensionMethods = content.GetExtensionMethods(this, typeInheritanceHierarchy, namespaceUse, targetTypeInheritanceTypes, methodName, flags);
                    foreach (var item in extensionMethods)
                    {
                        var method = (IDomMember)item;
                        useableMembers.Add(method);
                    }
                }
            }
            if (sourceContent != null)
            { 
                var extensionMethods = sourceContent.GetExtensionMethods(this, typeInheritanceHierarchy, namespaceUse, targetTypeInheritanceTypes, methodName, flags);
                foreach (var item in extensionMethods)
                {
                    var method = (IDomMember)item;
                    useableMembers.Add(method);
                }
            }

            return (IDomMember[])useableMembers.ToArray(typeof(IDomMember));
        }
    }
}
