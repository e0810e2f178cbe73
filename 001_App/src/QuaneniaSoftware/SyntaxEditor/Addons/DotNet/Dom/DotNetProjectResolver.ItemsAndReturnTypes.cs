/*
 * Builds IntelliPrompt member-list entries and works out the types that members in a dotted
 * context chain return. The Add*Items methods all fill one caller-supplied Hashtable keyed by
 * display text, so an entry with a key that is already present replaces the earlier one.
 * ResolveItemType walks back along the context items, resolving the previous item's type first,
 * and ResolveConstructedReturnType stores each computed return type on its context item.
 * ResolveMethodReturnType infers generic parameters from explicit type arguments, the previous
 * item's constructed type, an extension target or argument types. It uses CollectTypeNames to find
 * which generic parameter names a type reference mentions.
 */
using System;
using System.Collections;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context;
using Code.Resolution;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom
{
    public partial class DotNetProjectResolver : QuaneniaSoftware.ComponentModel.DisposableObject
    {
        /// <summary>
        /// Adds one entry per member that GetMembers returns for type as seen from contextType,
        /// with editor-never-browsable members always excluded on top of the caller's flags.
        /// </summary>
        internal void AddMemberItems(Hashtable items, IDomType contextType, IDomType type, DomBindingFlags flags)
        {
            bool isAnonymous = type.Name == "<>f__AnonymousType";
            if (isAnonymous)
            {
                string fullName = type.FullName;
                if (fullName == "")
                {
                    return;
                }
            }
            IDomMember[] members = this.GetMembers(contextType, type, null, flags | DomBindingFlags.ExcludeEditorNeverBrowsable);
            if (members == null)
            {
                return;
            }
            for (int index = 0; index < members.Length; index++)
            {
                IDomMember member = members[index];
                if (member.Name == null)
                {
                    continue;
                }
                // Names containing '.' or '/' are dropped, so only simple identifiers reach the
                // list; a member named "IFoo.Bar", for example, is skipped.
                if (member.Name.IndexOfAny(new char[] { '.', '/' }) != -1)
                {
                    continue;
                }
                // For enumerations, fields and constants count as static and every other member
                // counts as instance, and a member is kept only when that matches whether Static
                // was requested. With Static set, a constant (isInstanceMember false, wantsStatic
                // true) passes, while a method (true, true) is skipped.
                if (type.Type == DomTypeType.Enumeration)
                {
                    bool isInstanceMember = (member.MemberType == DomMemberType.Field)
                         ? false
                         : !(member.MemberType == DomMemberType.Constant);
                    bool wantsStatic = (flags & DomBindingFlags.Static) == DomBindingFlags.Static;
                    if (isInstanceMember == wantsStatic)
                    {
                        continue;
                    }
                }
                string memberName = member.Name;
                // The "<>" suffix gives generic methods their own key, so a generic Foo and a
                // non-generic Foo become "Foo<>" and "Foo". Non-generic overloads share one key,
                // and the last overload wins.
                string suffix = (!member.IsGenericMethod ? string.Empty : "<>");
                string key = memberName + suffix;
                // The key doubles as display text, while the plain member name without the suffix
                // is passed separately.
                items[key] = new IntelliPromptMemberListItem(key, member.ImageIndex, null, member.Name, null, member);
            }
        }

        /// <summary>
        /// Adds a fixed keyword list for C# or VB; context is not read, and any other language
        /// leaves keywords null and adds nothing.
        /// </summary>
        internal void AddKeywordItems(DotNetLanguage language, Hashtable items, DotNetContext context)
        {
            string[] keywords = null;
            switch (language)
            {
                case DotNetLanguage.CSharp:
                {
                    string[] csharpKeywords = new string[15];
                    csharpKeywords[0] = "abstract";
                    csharpKeywords[1] = "as";
                    csharpKeywords[2] = "base";
                    csharpKeywords[3] = "bool";
                    csharpKeywords[4] = "break";
                    csharpKeywords[5] = "byte";
                    csharpKeywords[6] = "case";
                    csharpKeywords[7] = "char";
                    csharpKeywords[8] = "checked";
                    csharpKeywords[9] = "class";
                    csharpKeywords[10] = "continue";
                    csharpKeywords[11] = "decimal";
                    csharpKeywords[12] = "default";
                    csharpKeywords[13] = "delegate";
                    csharpKeywords[14] = "do";
                    keywords = csharpKeywords;
                    break;
                }
                case DotNetLanguage.VB:
                {
                    string[] vbKeywords = new string[15];
                    vbKeywords[0] = "Addhandler";
                    vbKeywords[1] = "As";
                    vbKeywords[2] = "Base";
                    vbKeywords[3] = "";
                    vbKeywords[4] = "";
                    vbKeywords[5] = "";
                    vbKeywords[6] = "";
                    vbKeywords[7] = "Byte";
                    vbKeywords[8] = "";
                    vbKeywords[9] = "";
                    vbKeywords[10] = "";
                    vbKeywords[11] = "";
                    vbKeywords[12] = "";
                    vbKeywords[13] = "";
                    vbKeywords[14] = "Do";
                    keywords = vbKeywords;
                    break;
                }
            }
            if (keywords == null)
            {
                return;
            }
            for (int index = 0; index < keywords.Length; index++)
            {
                string keyword = keywords[index];
                // Every keyword entry uses the same image index and is keyed by its own text.
                items[keyword] = new IntelliPromptMemberListItem(keyword, 0x33);
            }
        }

        /// <summary>
        /// Adds each type from GetTypes for namespaceName unless it is marked
        /// editor-never-browsable. When includeModuleMembers is set, the members of standard-module
        /// types are also added to the same table, so they appear next to the types without
        /// qualification.
        /// </summary>
        internal void AddNestedTypeItems(Hashtable items, IDomType contextType, string namespaceName, DomBindingFlags flags, bool includeModuleMembers)
        {
            ICollection types = this.GetTypes(contextType, namespaceName, flags);
            IEnumerator enumerator = types.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    IDomType type = (IDomType) enumerator.Current;
                    if (type.IsEditorBrowsableNever)
                    {
                        continue;
                    }
                    // The key is the name returned by StripGenericArity, plus "<>" for generic
                    // type definitions, so a generic and a non-generic type with the same base
                    // name get separate entries.
                    string typeName = StripGenericArity(type.Name);
                    string suffix = (!type.IsGenericTypeDefinition
                         ? string.Empty
                         : "<>");
                    string key = typeName + suffix;
                    items[key] = new IntelliPromptMemberListItem(key, type.ImageIndex, null, StripGenericArity(type.Name), null, type);
                    if (!includeModuleMembers)
                    {
                        continue;
                    }
                    if (type.Type != DomTypeType.StandardModule)
                    {
                        continue;
                    }
                    // Module members share the table with types, so a member key equal to a type
                    // key replaces that type's entry.
                    this.AddMemberItems(items, contextType, type, flags);
                }
            }
            finally
            {
                // Disposes the enumerator the same way a foreach loop would, even when the loop
                // exits early.
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Fills items with the locals and parameters that
        /// RecursivelyAddAllLocalVariablesAndParameters collects for context, keyed by node name.
        /// When two nodes share a name, the one later in the collected list wins.
        /// </summary>
        internal void AddVariableItems(Hashtable items, DotNetContext context)
        {
            ArrayList variables = new ArrayList();
            DotNetContext.RecursivelyAddAllLocalVariablesAndParameters(context, variables);
            IEnumerator enumerator = variables.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    IAstNode node = (IAstNode) enumerator.Current;
                    string name = DotNetContext.GetNodeName(node);
                    VariableDeclarator declarator = node as VariableDeclarator;
                    if (declarator != null)
                    {
                        // Constant declarators get a different image index from ordinary
                        // variables, and parameters reuse the ordinary-variable index. Nodes that
                        // are neither kind add nothing.
                        items[name] = new IntelliPromptMemberListItem(name, ((!declarator.IsConstant
                             ? 11
                             : 3)), node);
                        continue;
                    }
                    ParameterDeclaration declaration = node as ParameterDeclaration;
                    if (declaration != null)
                    {
                        items[name] = new IntelliPromptMemberListItem(name, 11, node);
                    }
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the generic parameter names that occur in typeReference as Hashtable keys with
        /// null values. ResolveMethodReturnType later fills those values with the types it infers.
        /// </summary>
        private static Hashtable CollectTypeNames(IDomTypeReference typeReference, string filterName)
        {
            Hashtable names = new Hashtable();
            DotNetProjectResolver.CollectTypeNames(names, typeReference, filterName, null);
            return names;
        }

        /// <summary>
        /// A generic parameter records its short name, a generic type recurses into its type
        /// arguments, and any other reference adds nothing. With filterName set, only that name is
        /// recorded and the walk stops at the first hit, so callers can use Count &gt; 0 as an
        /// "occurs in" test. For Dictionary&lt;K, List&lt;T&gt;&gt; with no filter, the result is K
        /// and T.
        /// </summary>
        private static void CollectTypeNames(Hashtable names, IDomTypeReference typeReference, string filterName, Stack visited)
        {
            if (typeReference == null)
            {
                return;
            }
            if (typeReference.IsGenericParameter)
            {
                string name = GetShortName(StripArraySuffix(typeReference.FullName));
                if ((filterName == null) || (name == filterName))
                {
                    if (!names.ContainsKey(name))
                    {
                        names[name] = null;
                    }
                }
                return;
            }
            if (!typeReference.IsGenericType)
            {
                return;
            }
            ICollection arguments = typeReference.GenericTypeArguments;
            if (arguments == null)
            {
                return;
            }
            IEnumerator enumerator = arguments.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    IDomTypeReference argument = (IDomTypeReference) enumerator.Current;
                    // The stack is created on the first type argument and holds the generic
                    // references currently being descended. Meeting a reference that is already on
                    // the stack ends the walk, which stops a self-containing reference from
                    // recursing forever.
                    if (visited == null)
                    {
                        visited = new Stack();
                    }
                    else if (visited.Contains(typeReference))
                    {
                        return;
                    }
                    visited.Push(typeReference);
                    DotNetProjectResolver.CollectTypeNames(names, argument, filterName, visited);
                    // In filtered mode one match answers the question, so the walk returns at
                    // once.
                    if ((filterName != null) && (names.Count > 0))
                    {
                        return;
                    }
                    visited.Pop();
                }
            }
            finally
            {
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Resolves the reference. If the result is a generic definition and the reference supplies
        /// exactly as many type arguments as the definition declares, the result is wrapped in
        /// ConstructedGenericType. A reference to List with one argument whose definition has one
        /// parameter becomes constructed, while a count mismatch or missing arguments return the
        /// open definition.
        /// </summary>
        internal IDomType ResolveType(IDomTypeReference typeReference)
        {
            if (typeReference == null)
            {
                return null;
            }
            IDomType type = typeReference.Resolve(this);
            if (type == null)
            {
                return type;
            }
            if (!type.IsGenericTypeDefinition)
            {
                return type;
            }
            ICollection arguments = typeReference.GenericTypeArguments;
            ICollection parameters = type.GenericTypeArguments;
            if ((arguments == null) || (parameters == null))
            {
                return type;
            }
            if (arguments.Count != parameters.Count)
            {
                return type;
            }
            type = new ConstructedGenericType(type, arguments);
            return type;
        }

        /// <summary>
        /// Caches the computed type on the item. ResolveMethodReturnType calls this again for the
        /// previous item, so one call can recompute several earlier items in the chain.
        /// </summary>
        internal IDomType ResolveConstructedReturnType(DotNetContext context, int index, IDomType contextType)
        {
            IDomType returnType = this.ResolveMethodReturnType(context, index, contextType);
            context.Items[index].ConstructedReturnType = returnType;
            return returnType;
        }

        /// <summary>
        /// If the item resolved to a type rather than a member, that type is the result. If the
        /// member's return type mentions generic parameters, the method tries, in order, the item's
        /// explicit type arguments, the previous item's constructed type, and inference from
        /// parameters. When none of these succeeds, it resolves the declared return type against
        /// FindGenericBaseType of the declaring type.
        /// </summary>
        private IDomType ResolveMethodReturnType(DotNetContext context, int index, IDomType contextType)
        {
            DotNetContextItem item = context.Items[index];
            IDomMember member = item.ResolvedInfo as IDomMember;
            if (member == null)
            {
                return (item.ResolvedInfo as IDomType);
            }
            if (member.ReturnType != null)
            {
                Hashtable typeArguments = DotNetProjectResolver.CollectTypeNames(member.ReturnType, null);
                if (typeArguments.Count > 0)
                {
                    // Starting at int.MaxValue makes the explicit-argument check below fail unless
                    // the member is a generic method. Otherwise the loop stops at the position
                    // whose short name equals the return type's, or ends at the parameter count
                    // when none matches. For T Get<T>() written as Get<int>(), T is at position 0,
                    // so int is resolved directly.
                    int argumentIndex = 0x7fffffff;
                    string returnTypeName = GetShortName(StripArraySuffix(member.ReturnType.FullName));
                    if (member.IsGenericMethod && (member.GenericTypeArguments != null))
                    {
                        argumentIndex = 0;
                        IEnumerator enumerator = member.GenericTypeArguments.GetEnumerator();
                        try
                        {
                            while (enumerator.MoveNext())
                            {
                                IDomTypeReference genericArgument = (IDomTypeReference) enumerator.Current;
                                if (GetShortName(StripArraySuffix(genericArgument.FullName)) == returnTypeName)
                                {
                                    break;
                                }
                                argumentIndex++;
                            }
                        }
                        finally
                        {
                            IDisposable disposable = enumerator as IDisposable;
                            if (disposable != null)
                            {
                                disposable.Dispose();
                            }
                        }
                    }
                    if ((item.GenericTypeArguments != null) && (argumentIndex < item.GenericTypeArguments.Length))
                    {
                        return this.ResolveTypeReference(item.GenericTypeArguments[argumentIndex], contextType);
                    }

                    // Copies the keys into an array, because the values are assigned below and
                    // setting a Hashtable entry while enumerating its Keys would invalidate that
                    // enumerator.
                    string[] names = new string[typeArguments.Count];
                    typeArguments.Keys.CopyTo(names, 0);
                    // Class-level parameters are bound from the previous item's constructed type
                    // by matching each still-unbound name by position against the definition's
                    // parameter names. If the previous item is List<string> and the return type is
                    // T, T at definition position 0 maps to string.
                    if (index > 0)
                    {
                        ConstructedGenericType targetType = this.ResolveConstructedReturnType(context, index - 1, contextType) as ConstructedGenericType;
                        if ((targetType != null) && (targetType.GenericTypeArguments != null) && (targetType.GenericDefinitionType.GenericTypeArguments != null))
                        {
                            IDomTypeReference[] definitionArguments = new IDomTypeReference[targetType.GenericDefinitionType.GenericTypeArguments.Count];
                            IDomTypeReference[] constructedArguments = new IDomTypeReference[targetType.GenericTypeArguments.Count];
                            targetType.GenericDefinitionType.GenericTypeArguments.CopyTo(definitionArguments, 0);
                            targetType.GenericTypeArguments.CopyTo(constructedArguments, 0);
                            foreach (string name in names)
                            {
                                if (typeArguments[name] != null)
                                {
                                    continue;
                                }
                                for (int position = 0; position < definitionArguments.Length; position++)
                                {
                                    if ((definitionArguments[position].Name == name) && (position < constructedArguments.Length))
                                    {
                                        typeArguments[name] = this.ResolveTypeReference(constructedArguments[position], contextType);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Each name still has to be backed by the parameters: every parameter whose
                    // type mentions the name is tried as a source for its type.
                    IDomParameter[] parameters = member.Parameters;
                    if ((parameters != null) && (parameters.Length > 0))
                    {
                        bool allResolved = true;
                        foreach (string name in names)
                        {
                            for (int position = 0; position < parameters.Length; position++)
                            {
                                IDomParameter parameter = parameters[position];
                                if (DotNetProjectResolver.CollectTypeNames(parameter.ParameterType, name).Count <= 0)
                                {
                                    continue;
                                }
                                IDomType resolvedType = null;
                                // For extension methods the previous item is the extended object,
                                // so its type, or its return type when it is a member, is matched
                                // against the first parameter's type.
                                if (member.IsExtension)
                                {
                                    IDomType extendedType = context.Items[index - 1].ResolvedInfo as IDomType;
                                    if (extendedType == null)
                                    {
                                        extendedType = this.ResolveItemType(context, index - 1);
                                    }
                                    if (extendedType != null)
                                    {
                                        resolvedType = this.FindGenericParameterType(parameters[0].ParameterType, extendedType, name, null, contextType);
                                    }
                                }
                                if ((resolvedType == null) && ((item.ArgumentsText != null) || (item.UnresolvedArguments != null)))
                                {
                                    // ResolveArguments fills item.ResolvedArguments from the
                                    // argument text or the unresolved arguments before they are
                                    // read.
                                    context.ResolveArguments(item, contextType);
                                    if (item.ResolvedArguments != null)
                                    {
                                        // When an extension method is called with one argument
                                        // fewer than it has parameters, the first parameter is the
                                        // implied target, so argument positions shift down by one.
                                        // In Select(this IEnumerable<T> s, Func<T,R> f) called
                                        // with one argument, parameter 1 maps to argument 0, and
                                        // Math.Max keeps parameter 0 at 0.
                                        bool skipsTarget = member.IsExtension && (item.ResolvedArguments.Length == parameters.Length - 1);
                                        int argumentPosition = Math.Max(0, position - (skipsTarget ? 1 : 0));
                                        if (argumentPosition < item.ResolvedArguments.Length)
                                        {
                                            IDomType argumentType = this.ResolveTypeReference(item.ResolvedArguments[argumentPosition], contextType);
                                            if (argumentType != null)
                                            {
                                                resolvedType = this.FindGenericParameterType(parameter.ParameterType, argumentType, name, null, contextType);
                                            }
                                        }
                                    }
                                }
                                if (resolvedType != null)
                                {
                                    typeArguments[name] = resolvedType;
                                    continue;
                                }
                                // A parameter that yields nothing stops the search only if no
                                // earlier step bound the name. Any name still unbound afterwards
                                // abandons the whole inference and falls through to the declared
                                // return type.
                                if (typeArguments[name] == null)
                                {
                                    allResolved = false;
                                    break;
                                }
                            }
                            if (typeArguments[name] == null)
                            {
                                allResolved = false;
                            }
                            if (!allResolved)
                            {
                                break;
                            }
                        }

                        if (allResolved)
                        {
                            // When the return type is exactly the one inferred parameter, such as
                            // T or T[], the inferred type is returned, rebuilt with the declared
                            // array ranks if there are any. A generic return type such as
                            // IEnumerable<R> is instead constructed from the inferred map.
                            if ((names.Length == 1) && (names[0] == returnTypeName))
                            {
                                IDomType elementType = (IDomType) typeArguments[returnTypeName];
                                if (member.ReturnType.ArrayRanks != null)
                                {
                                    // Builds a reference to the element type's full name that
                                    // carries the declared ranks, so resolving it yields the array
                                    // type.
                                    QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference arrayReference = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(elementType.FullName, TextRange.Deleted);
                                    arrayReference.ArrayRanks = member.ReturnType.ArrayRanks;
                                    IDomType arrayType = this.ResolveTypeReference(arrayReference, contextType);
                                    return arrayType;
                                }
                                return elementType;
                            }
                            if (member.ReturnType.IsGenericType)
                            {
                                IDomType constructedType = this.ResolveTypeWithArguments(member.ReturnType, typeArguments, contextType);
                                return constructedType;
                            }
                        }
                    }
                }
            }
            // Used when there is no return type, no generic parameter, or no successful inference;
            // the return type is resolved against FindGenericBaseType of the resolved declaring
            // type.
            return this.ResolveTypeReference(member.ReturnType, this.FindGenericBaseType(member.DeclaringType.Resolve(this), contextType));
        }

        /// <summary>
        /// Returns null unless the item resolved to a member. For a member after another item, the
        /// target is the previous item's type, or that item's own return type when it is a member,
        /// and the constructed return type is computed against it and cached.
        /// </summary>
        internal IDomType ResolveItemType(DotNetContext context, int index)
        {
            IDomMember member = context.Items[index].ResolvedInfo as IDomMember;
            if (member == null)
            {
                return null;
            }
            if (index > 0)
            {
                IDomType targetType = context.Items[index - 1].ResolvedInfo as IDomType;
                if (targetType == null)
                {
                    targetType = context.ProjectResolver.ResolveItemType(context, index - 1);
                }
                if (targetType != null)
                {
                    return this.ResolveConstructedReturnType(context, index, targetType);
                }
            }
            // For the first item, or when the target cannot be resolved, the declared return type
            // is resolved without any generic construction.
            IDomTypeReference returnType = member.ReturnType;
            return ((returnType != null)
                 ? returnType.Resolve(this)
                 : null);
        }
    }
}
