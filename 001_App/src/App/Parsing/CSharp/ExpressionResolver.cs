using System;
using System.Collections;
using System.Text;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.CSharp;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

namespace App.Parsing.CSharp {

	/// <summary>
	/// Implements the core type/member resolution logic for code completion.
	/// </summary>
	internal class ExpressionResolver {

		public readonly CompletionContextResolver CodeResolver;

		private int				index;
		
		// This is true if the last successfully-resolved items is known ambiguous because it is a type name.
		private bool			isAmbiguousType;
		private bool			wasJustFullyResolved;
		private IDomType		lastResolvedType;
		private bool			isTypeToString;

		/// <summary>
		/// Returns the context object.
		/// </summary>
		private CSharpContext   Context {
			get {
				return CodeResolver.Context;
			}
		}

		/// <summary>
		/// Gets the declaration node containing the context.
		/// </summary>
		public IDomType TypeDeclarationNode {
			get {
				return this.Context.TypeDeclarationNode;
			}
			set {
				this.Context.TypeDeclarationNode = value;
			}
		}

		/// <summary>
		/// Gets the member node containing the context.
		/// </summary>
		public IDomMember MemberDeclarationNode {
			get {
				return this.Context.MemberDeclarationNode;
			}
			set {
				this.Context.MemberDeclarationNode = value;
			}
		}

		/// <summary>
		/// Gets a node that is containing the context.
		/// </summary>
		public IAstNode ContainingNode {
			get {
				return this.Context.ContainingNode;
			}
			set {
				this.Context.ContainingNode = value;
			}
		}
		/// <summary>
		/// Returns the project resolver.
		/// </summary>
		public DotNetProjectResolver ProjectResolver {
			get {
				return Context.ProjectResolver; 
			}
		}
		/// <summary>
		/// Returns the items.
		/// </summary>
		public DotNetContextItem[] Items {
			get {
				return Context.Items; 
			}
		}
		private StringBuilder sb = new StringBuilder();
		
		/// <summary>
		/// Creates a new instance of the <see langword="ExpressionResolver"/> class.
		/// </summary>
		/// <param name="codeResolver"><see cref="CompletionContextResolver"/></param>
		public ExpressionResolver(CompletionContextResolver codeResolver) {
			this.CodeResolver = codeResolver;
		}

		private void ClearContextState() {
			this.Context.Type = DotNetContextType.None;
		}

		/// <summary>
		/// Resolves as much information as possible based on the context provided.
		/// </summary>
		public void Resolve() {
			//--------------------------------------------------------
			// Ensure the context is usable
			//--------------------------------------------------------
			if ((this.ProjectResolver == null) || (this.Items == null)) {
				switch (this.Context.Type) {
					case DotNetContextType.IsType:
					case DotNetContextType.NewObjectDeclaration:
					case DotNetContextType.TypeDeclaration:
					case DotNetContextType.TypeOfType:
						return;
				}
				this.ClearContextState();
				return;
			}
			
			// Check the context type
			this.isTypeToString = (this.Context.Type == DotNetContextType.IsType) || (this.Context.Type == DotNetContextType.TypeDeclaration) || (this.Context.Type == DotNetContextType.TypeOfType);

			if ((this.Context.Type == DotNetContextType.BaseMemberAccess) && !this.ResolveBaseTypeReference())
				return;

			if ((this.Context.Type == DotNetContextType.ThisMemberAccess) && !this.ResolveThisTypeReference())
				return;
			
			// Perform full (or additional) resolve
			this.ResolveFull();
		}
		
		/// <summary>
		/// Resolves the base type of the declaring type as the first item.
		/// </summary>
		/// <returns>Whether the remaining fully-resolve phase is needed.</returns>
		private bool ResolveBaseTypeReference() {
			if (this.TypeDeclarationNode == null) {
				ClearContextState();
				return false;
			}

			// Get the base type reference
			IDomTypeReference baseType = this.TypeDeclarationNode.BaseType;
			if (baseType == null)
				baseType = new TypeReference(String.Empty, TextRange.Deleted);

			// Resolve the item for its array instantiations
			IDomType resolvedBaseType = baseType.Resolve(this.Context.ProjectResolver);
			if ((resolvedBaseType != null) && (Items[index].IndexerParameterCounts != null)) {
				Items[index].ResolvedInfo = this.Context.ResolveArrayTarget(ProjectResolver, resolvedBaseType, index, false);
				IDomMember resolvedMember = Items[index].ResolvedInfo as IDomMember;
				if ((resolvedMember != null) && (resolvedMember.ReturnType != null)) {
					Items[index].Type = DotNetContextItemType.Member;
					resolvedBaseType = ProjectResolver.ResolveConstructedReturnType(this.Context, index, resolvedBaseType);
				}
				else
					resolvedBaseType = null;
			}
			else
				Items[index].ResolvedInfo = resolvedBaseType;

			if (resolvedBaseType == null) {
				ClearContextState();
				return false;
			}

			sb.Append(resolvedBaseType.FullName);
			lastResolvedType = resolvedBaseType;
			wasJustFullyResolved = true;
			index++;
			return true;
		}

		/// <summary>
		/// Resolves the declaring type itself as the first item.
		/// </summary>
		/// <returns>Whether the remaining fully-resolve phase is needed.</returns>
		private bool ResolveThisTypeReference() {
			if ((this.TypeDeclarationNode != null) && (Items[index].IndexerParameterCounts != null)) {
				Items[index].ResolvedInfo = this.Context.ResolveArrayTarget(ProjectResolver, this.TypeDeclarationNode, index, false);
				IDomMember resolvedMember = Items[index].ResolvedInfo as IDomMember;
				if ((resolvedMember != null) && (resolvedMember.ReturnType != null)) {
					Items[index].Type = DotNetContextItemType.Member;
					this.TypeDeclarationNode = ProjectResolver.ResolveConstructedReturnType(this.Context, index, this.Context.TypeDeclarationNode);
				}
				else
					this.TypeDeclarationNode = null;
			}
			else
				Items[index].ResolvedInfo = this.TypeDeclarationNode;

			if (this.TypeDeclarationNode == null) {
				ClearContextState();
				return false;
			}

			sb.Append(this.TypeDeclarationNode.FullName);
			lastResolvedType = this.TypeDeclarationNode;
			wasJustFullyResolved = true;
			index++;
			return true;
		}
		
		/// <summary>
		/// Resolves the remaining items to a type
		/// </summary>
		private void ResolveFull() {
			while (index < Items.Length) {
				ResolveResult result;
				if (!wasJustFullyResolved) {
					// Append the item to the qualified name being searched for
					if (sb.Length > 0)
						sb.Append("/");
					sb.Append(Items[index].Text);
					result = this.ResolveName();
				}
				else {
					// A type-only context can't continue past a resolved type
					if (isTypeToString) {
						ClearContextState();
						return;
					}
					if (lastResolvedType == null) {
						ClearContextState();
						return;
					}
					result = this.ResolveMemberByType();
				}

				switch (result) {
					case ResolveResult.Abort:
						return;
					case ResolveResult.Success:
						index++;
						break;
					default:
						ClearContextState();
						return;
				}
			}
		}

		/// <summary>
		/// Resolves the current item while no type has been resolved yet.
		/// </summary>
		private ResolveResult ResolveName() {
			// Check for a native type
			if ((index == 0) && (Items[index].Type == DotNetContextItemType.NativeType)) {
				lastResolvedType = ProjectResolver.GetNativeType("" + Items[index].Text);
				if (lastResolvedType != null) {
					Items[index].ResolvedInfo = lastResolvedType;
					wasJustFullyResolved = true;
					return ResolveResult.Success;
				}
			}

			// Check for a local variable or parameter
			if (!isTypeToString && (index == 0) && (this.TypeDeclarationNode != null)) {
				ResolveResult result = this.ResolveLocalVariable();
				if (result != ResolveResult.KeepTrying)
					return result;
			}

			// Check for a member of the declaring type(s)
			if (!isTypeToString && (index == 0) && (this.TypeDeclarationNode != null)) {
				ResolveResult result = this.ResolveMember();
				if (result != ResolveResult.KeepTrying)
					return result;
			}

			if (Items[index].IndexerParameterCounts != null)
				return ResolveResult.KeepTrying;

			return this.ResolveNamespaceOrType();
		}

		/// <summary>
		/// Attempts to resolve the item as a local variable or parameter.
		/// </summary>
		private ResolveResult ResolveLocalVariable() {
			ArrayList localVariables = new ArrayList();
			DotNetContext.RecursivelyAddAllLocalVariablesAndParameters(this.Context, localVariables);
			lastResolvedType = null;
			foreach (AstNode astNode in localVariables) {
				if (DotNetContext.GetNodeName(astNode) != sb.ToString())
					continue;

				VariableDeclarator variable = astNode as VariableDeclarator;
				if (variable != null) {
					lastResolvedType = ProjectResolver.ResolveType(this.Context.GetVariableTypeReference(variable, this.Context.TypeDeclarationNode));
					if (lastResolvedType != null)
						Items[index].Type = variable.IsConstant ? DotNetContextItemType.Constant : DotNetContextItemType.Variable;
				}
				else {
					ParameterDeclaration param = astNode as ParameterDeclaration;
					if (param != null) {
						IDomTypeReference paramType = param.ParameterType;
						LambdaExpression lambdaParent = param.ParentNode as LambdaExpression;
						if (lambdaParent != null)
							paramType = Code.Resolution.ExpressionResolver.GetLambdaParameterType(this.Context, param);
						lastResolvedType = ProjectResolver.ResolveType(paramType);
						if (lastResolvedType != null)
							Items[index].Type = DotNetContextItemType.Parameter;
					}
				}
				if (lastResolvedType != null)
					break;
			}

			if (lastResolvedType == null)
				return ResolveResult.KeepTrying;

			// Resolve the item for its array instantiations
			if (Items[index].IndexerParameterCounts != null) {
				Items[index].ResolvedInfo = this.Context.ResolveArrayTarget(ProjectResolver, lastResolvedType, index, true);
				IDomType resolvedArrayItemType = Items[index].ResolvedInfo as IDomType;
				if (resolvedArrayItemType != null) {
					Items[index].Type = DotNetContextItemType.ArrayItem;
					lastResolvedType = (IDomType)Items[index].ResolvedInfo;
				}
				else {
					IDomMember resolvedArrayMember = Items[index].ResolvedInfo as IDomMember;
					if ((resolvedArrayMember != null) && (((IDomMember)Items[index].ResolvedInfo).ReturnType != null)) {
						Items[index].Type = DotNetContextItemType.Member;
						this.Context.AddTypeLevel(index++, lastResolvedType);
						lastResolvedType = ProjectResolver.ResolveConstructedReturnType(this.Context, index, lastResolvedType);
					}
					else {
						ClearContextState();
						return ResolveResult.Abort;
					}
				}
			}
			else
				Items[index].ResolvedInfo = lastResolvedType;

			wasJustFullyResolved = true;
			return ResolveResult.Success;
		}
		
		/// <summary>
		/// Attempts to resolve the item as a member of the declaring type(s).
		/// </summary>
		private ResolveResult ResolveMember() {
			lastResolvedType = this.TypeDeclarationNode;

			// Check the members of the declaring type
			DomBindingFlags accessFlags = isAmbiguousType ? DomBindingFlags.Static : DomBindingFlags.Instance;
			IDomMember member = ProjectResolver.GetBestMember(lastResolvedType, lastResolvedType, Items[index].Text, DomBindingFlags.ExcludeIndexers | DomBindingFlags.Static | accessFlags | this.Context.GetLookupBindingFlags(index) | DomBindingFlags.AllAccessTypes | DomBindingFlags.ExcludeEditorNeverBrowsable, this.Context, index);
			if ((member == null) && !isAmbiguousType)
				member = ProjectResolver.FindExtensionMember(lastResolvedType, this.Context.ImportedNamespaces, lastResolvedType, Items[index].Text, DomBindingFlags.Instance | this.Context.GetLookupBindingFlags(index) | DomBindingFlags.AllAccessTypes);

			if ((member != null) && ((this.Context.Type == DotNetContextType.NewObjectDeclaration) == (member.MemberType == DomMemberType.Constructor))) {
				wasJustFullyResolved = true;
				Items[index].Type = DotNetContextItemType.Member;
				Items[index].ResolvedInfo = member;
				isAmbiguousType = false;

				// Populate context items array
				this.Context.AddTypeLevel(index++, lastResolvedType);
				if (member.ReturnType == null) {
					lastResolvedType = null;
					return ResolveResult.Success;
				}

				// Resolve member return type and specify it as the type to search for additional members
				lastResolvedType = ProjectResolver.ResolveConstructedReturnType(this.Context, index, lastResolvedType);
				if ((lastResolvedType == null) || (Items[index].IndexerParameterCounts == null))
					return ResolveResult.Success;

				Items[index].ResolvedInfo = this.Context.ResolveArrayTarget(ProjectResolver, lastResolvedType, index, true);
				IDomType resolvedArrayType = Items[index].ResolvedInfo as IDomType;
				if (resolvedArrayType != null) {
					Items[index].Type = DotNetContextItemType.ArrayItem;
					lastResolvedType = (IDomType)Items[index].ResolvedInfo;
					return ResolveResult.Success;
				}

				IDomMember resolvedArrayMember = Items[index].ResolvedInfo as IDomMember;
				if ((resolvedArrayMember == null) || (((IDomMember)Items[index].ResolvedInfo).ReturnType == null)) {
					ClearContextState();
					return ResolveResult.Abort;
				}
				Items[index].Type = DotNetContextItemType.Member;
				this.Context.AddTypeLevel(index++, lastResolvedType);
				lastResolvedType = ProjectResolver.ResolveConstructedReturnType(this.Context, index, lastResolvedType);
				return ResolveResult.Success;
			}

			// Try again to find a static member in the containing types
			IDomType declaringType = this.TypeDeclarationNode.DeclaringType as IDomType;
			while (declaringType != null) {
				member = ProjectResolver.GetBestMember(lastResolvedType, declaringType, Items[index].Text, DomBindingFlags.Static | DomBindingFlags.ExcludeIndexers | this.Context.GetLookupBindingFlags(index) | DomBindingFlags.AllAccessTypes | DomBindingFlags.ExcludeEditorNeverBrowsable, this.Context, index);
				if (member != null) {
					wasJustFullyResolved = true;
					Items[index].Type = DotNetContextItemType.Member;
					Items[index].ResolvedInfo = member;
					isAmbiguousType = true;
					lastResolvedType = null;
					if (member.ReturnType != null)
						lastResolvedType = ProjectResolver.ResolveConstructedReturnType(this.Context, index, declaringType);
					break;
				}
				declaringType = declaringType.DeclaringType as IDomType;
			}

			if (declaringType == null)
				return ResolveResult.KeepTrying;
			return ResolveResult.Success;
		}
		
		/// <summary>
		/// Attempts to resolve the qualified name as a type, namespace alias or namespace.
		/// </summary>
		private ResolveResult ResolveNamespaceOrType() {
			int genericTypeArgumentCount = 0;
			IDomTypeReference[] genericTypeArguments = Items[index].GenericTypeArguments;
			if ((genericTypeArguments != null) && (Items[index].GenericTypeArguments.Length > 0))
				genericTypeArgumentCount = Items[index].GenericTypeArguments.Length;

			// Check if this is a reference to a 'namespace/type'
			string genericSuffix = (genericTypeArgumentCount > 0 ? "a" + genericTypeArgumentCount : String.Empty);
			lastResolvedType = ProjectResolver.GetType(this.Context, sb.ToString() + genericSuffix, DomBindingFlags.Default);
			if (lastResolvedType != null) {
				if ((genericTypeArgumentCount > 0) && lastResolvedType.IsGenericTypeDefinition && (lastResolvedType.GenericTypeArguments != null) && (genericTypeArgumentCount == lastResolvedType.GenericTypeArguments.Count))
					lastResolvedType = new Code.Resolution.ConstructedGenericType(lastResolvedType, Items[index].GenericTypeArguments);

				Items[index].Type = DotNetContextItemType.Type;
				Items[index].ResolvedInfo = lastResolvedType;
				wasJustFullyResolved = true;
				isAmbiguousType = (Context.Type != DotNetContextType.NewObjectDeclaration);
				return ResolveResult.Success;
			}

			// Check if we're dealing with a namespace alias
			if ((index == 0) && CodeResolver.NamespaceAliases.ContainsKey(Items[index].Text)) {
				sb.Remove(sb.Length - Items[index].Text.Length, Items[index].Text.Length);
				sb.Append(CodeResolver.NamespaceAliases[Items[index].Text]);
				this.Items[index].Type = DotNetContextItemType.NamespaceAlias;
				this.Items[index].ResolvedInfo = this.sb.ToString();
				isAmbiguousType = true;
				return ResolveResult.Success;
			}
			
			// Check if the text is already a namespace
			if (this.ProjectResolver.HasNamespace(sb.ToString())) {
				this.Items[index].Type = DotNetContextItemType.Namespace;
				this.Items[index].ResolvedInfo = this.sb.ToString();
				isAmbiguousType = true;
				return ResolveResult.Success;
			}
			
			// Check if the namespace is in an imported namespace
			if (this.Context.ImportedNamespaces != null) {
				bool resolved = false;
				foreach (string importedNamespace in this.Context.ImportedNamespaces) {
					if (this.ProjectResolver.HasNamespace(importedNamespace + "/" + this.sb)) {
						this.Items[index].Type = DotNetContextItemType.Namespace;
						this.Items[index].ResolvedInfo = importedNamespace + "/" + this.sb;
						isAmbiguousType = true;
						resolved = true;
						break;
					}
				}
				if (resolved)
					return ResolveResult.Success;
			}

			return ResolveResult.KeepTrying;
		}
		
		/// <summary>
		/// Attempts to resolve the item as a member of the last resolved type.
		/// </summary>
		private ResolveResult ResolveMemberByType() {

			// Invoking a delegate resolves to its invocation method
			if (lastResolvedType.Type == DomTypeType.Delegate) {
				IDomMember invokeMember = lastResolvedType.GetMember(new IDomType[] { lastResolvedType }, "", DomBindingFlags.Public | DomBindingFlags.Instance);
				if ((invokeMember != null) && (invokeMember.ReturnType != null)) {
					DotNetContextItem invokeItem = new DotNetContextItem(DotNetContextItemType.Member, new TextRange(Items[index].TextRange.StartOffset), "");
					invokeItem.ResolvedInfo = invokeMember;
					this.Context.InsertItems(index, new DotNetContextItem[] { invokeItem });
					lastResolvedType = ProjectResolver.ResolveConstructedReturnType(this.Context, index, lastResolvedType);
					return ResolveResult.Success;
				}
			}

			// Attempt to find the member
			DomBindingFlags accessFlags = isAmbiguousType ? DomBindingFlags.Static : DomBindingFlags.Instance;
			IDomMember member = ProjectResolver.GetBestMember(this.TypeDeclarationNode, lastResolvedType, this.Items[this.index].Text, DomBindingFlags.ExcludeIndexers | accessFlags | Context.GetLookupBindingFlags(index) | DomBindingFlags.AllAccessTypes | DomBindingFlags.ExcludeEditorNeverBrowsable, Context, this.index);

			// Attempt to resolve as an extension method
			if ((member == null) && !isAmbiguousType)
				member = ProjectResolver.FindExtensionMember(this.TypeDeclarationNode, this.Context.ImportedNamespaces, lastResolvedType, Items[index].Text, DomBindingFlags.Instance | Context.GetLookupBindingFlags(index) | DomBindingFlags.AllAccessTypes);

			if (member != null) {
				if (this.Context.Type == DotNetContextType.NewObjectDeclaration)
					this.Context.Type = DotNetContextType.NamespaceTypeOrMember;

				this.Items[index].Type = DotNetContextItemType.Member;
				this.Items[index].ResolvedInfo = member;
				isAmbiguousType = false;

				if (member.ReturnType == null) {
					lastResolvedType = null;
					return ResolveResult.Success;
				}

				// Get the type of the member's return type
				lastResolvedType = ProjectResolver.ResolveConstructedReturnType(this.Context, index, lastResolvedType);
				if ((lastResolvedType == null) || (this.Items[index].IndexerParameterCounts == null))
					return ResolveResult.Success;

				// Resolve array item(s)
				this.Items[index].ResolvedInfo = this.Context.ResolveArrayTarget(ProjectResolver, lastResolvedType, index, true);
				IDomType resolvedArrayType = this.Items[index].ResolvedInfo as IDomType;
				if (resolvedArrayType != null) {
					this.Items[index].Type = DotNetContextItemType.ArrayItem;
					lastResolvedType = (IDomType)this.Items[index].ResolvedInfo;
					return ResolveResult.Success;
				}

				IDomMember resolvedArrayMember = this.Items[index].ResolvedInfo as IDomMember;
				if ((resolvedArrayMember == null) || (((IDomMember)this.Items[index].ResolvedInfo).ReturnType == null)) {
					ClearContextState();
					return ResolveResult.Abort;
				}
				this.Items[index].Type = DotNetContextItemType.Member;
				this.Context.AddTypeLevel(index++, lastResolvedType);
				lastResolvedType = ProjectResolver.ResolveConstructedReturnType(this.Context, index, lastResolvedType);
				return ResolveResult.Success;
			}

			// Check if this is a reference to a nested 'namespace/type'
			if (sb.Length > 0)
				sb.Append("/");
			sb.Append(Items[index].Text);
			if (Items[index].IndexerParameterCounts != null)
				return ResolveResult.KeepTrying;

			lastResolvedType = ProjectResolver.GetType(this.Context, sb.ToString(), DomBindingFlags.Default);
			if (lastResolvedType == null)
				return ResolveResult.KeepTrying;

			Items[index].Type = DotNetContextItemType.Type;
			Items[index].ResolvedInfo = lastResolvedType;
			isAmbiguousType = (this.Context.Type != DotNetContextType.NewObjectDeclaration);
			return ResolveResult.Success;
		}

		private enum ResolveResult : int {
			Success = 0,
			KeepTrying = 1,
			Abort = 2,
		}
	}
}
