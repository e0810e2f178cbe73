/*
 * Resolves a CSharpContext that describes the code at a target offset in a document, so that
 * completion can learn what each context item refers to. Resolve is the only public entry point.
 * It finds the AST node containing the offset and sets the enclosing type and member declaration
 * nodes. It then reparents any generic type arguments and records the imported namespaces and
 * aliases. Last, it dispatches on the context type to fill each item's ResolvedInfo. Results are
 * written into the shared context, apart from the document and alias table kept here, and a
 * context that cannot be resolved has its type set to None.
 */
using System;
using System.Collections;
using System.Drawing.Design;
using System.Resources;
using System.Text;
using QuaneniaSoftware.ComponentModel;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.CSharp;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

namespace App.Parsing.CSharp
{
  /// <summary>
  /// This helper class resolves references embedded inside expressions and stores them in the context.
  /// </summary>
  internal class CompletionContextResolver
  {
    // Fields
    public readonly CSharpContext Context;

    /// <summary>
    /// Set at the start of each Resolve call; only ResolveDocumentationComment reads it.
    /// </summary>
    private Document document;
    /// <summary>
    /// Alias table from the compilation unit's imports for the containing node, filled by
    /// ResolveImportedNamespaces and readable by other classes in the assembly.
    /// </summary>
    private Hashtable namespaceAliases;

    private Document Document
    {
      get { return this.document;}
      set { this.document = value;}
    }

    internal Hashtable NamespaceAliases
    {
      get { return this.namespaceAliases;}
      private set { this.namespaceAliases = value;}
    }

    // Methods
    public CompletionContextResolver(CSharpContext context)
    {
      this.Context = context;
    }

    /// <summary>
    /// These properties pass straight through to the context, so setting them changes the shared
    /// context that callers see.
    /// </summary>
    public IDomType TypeDeclarationNode
    {
      get { return this.Context.TypeDeclarationNode;}
      set { this.Context.TypeDeclarationNode = value;}
    }

    public IDomMember MemberDeclarationNode
    {
      get { return this.Context.MemberDeclarationNode;}
      set { this.Context.MemberDeclarationNode = value;}
    }

    public IAstNode ContainingNode
    {
      get { return this.Context.ContainingNode;}
      set { this.Context.ContainingNode = value;}
    }

    public DotNetProjectResolver ProjectResolver
    {
      get { return this.Context.ProjectResolver;}
    }

    public DotNetContextItem[] Items
    {
      get { return this.Context.Items;}
    }

    /// <summary>
    /// Setting the type to None is how every resolve step signals that no completion applies.
    /// </summary>
    private void ClearContextType()
    {
      this.Context.Type = DotNetContextType.None;
    }

    public void Resolve(Document document)
    {
      this.Document = document;
      CompilationUnit CU = this.Context.CompilationUnit;
      // A missing compilation unit or an empty context ends resolution, with the context marked
      // None.
      if ((CU == null) || this.Context.IsEmpty())
      {
        this.ClearContextType();
        return;
      }
      // Later steps derive the type, member, imports and generic-argument parents from this node,
      // so it must be set first.
      this.ContainingNode = this.Context.CompilationUnit.GetContainingNode(this.Context.TargetOffset);
      // A false result means the context was cleared, for example when the offset lies in a
      // member's own name, so nothing further runs.
      if (!this.ResolveDeclarationNodes())
      {
        return;
      }
      // Items may be null here; ResolveUsingDeclaration checks again, while the other handlers
      // index Items[0] directly.
      if (this.Items != null)
      {
        this.LinkGenericTypeArguments();
      }
      this.ResolveImportedNamespaces();
      // Context types not listed keep their current value and get no item resolution.
      switch (this.Context.Type)
      {
        case DotNetContextType.BaseMemberAccess:
        case DotNetContextType.IsType:
        case DotNetContextType.IsTypeOfType:
        case DotNetContextType.NamespaceTypeOrMember:
        case DotNetContextType.NewObjectDeclaration:
        case DotNetContextType.ThisMemberAccess:
        case DotNetContextType.TryCastType:
        case DotNetContextType.TypeOfType:
          this.ResolveExpression();
          break;

        case DotNetContextType.DocumentationCommentTag:
          this.ResolveDocumentationComment();
          break;

        case DotNetContextType.ThisAccess:
          this.ResolveThisAccess();
          break;

        case DotNetContextType.BaseAccess:
          this.ResolveBaseAccess();
          break;

        case DotNetContextType.NativeType:
          this.ResolveNativeType();
          break;

        case DotNetContextType.StringLiteral:
          this.ResolveStringLiteral();
          break;

        case DotNetContextType.UsingDeclaration:
          this.ResolveUsingDeclaration();
          break;
      }
    }

    /// <summary>
    /// Sets the type and member declaration nodes for the context.
    /// </summary>
    private bool ResolveDeclarationNodes()
    {
      // For documentation comments, the declaration is the node that follows the comment, not the
      // node containing the offset.
      if (this.Context.Type == DotNetContextType.DocumentationCommentTag)
      {
        AstNodeLocator locator = new AstNodeLocator();
        CompilationUnit compilationUnit = this.Context.CompilationUnit;
        IAstNode node = locator.FindNodeAtOrAfter(compilationUnit, this.Context.TargetOffset);
        AstNode node2 = node as AstNode;
        if (node2 == null)
        {
          return true;
        }
        int startOffset = node.StartOffset;
        int target = this.Context.TargetOffset;
        // A node starting before the offset contains it, so the comment is not in front of a
        // declaration and nothing is set.
        if (startOffset < target)
        {
          return true;
        }
        // A non-statement node that begins before its parent's start is replaced by the parent, so
        // the comment attaches to the outer declaration.
        if ((((AstNode) node).NodeCategory != DotNetNodeCategory.Statement) && (this.Context.TargetOffset < node.ParentNode.StartOffset))
        {
          node = node.ParentNode as AstNode;
        }
        // A node with a parent is used only when that parent is a block whose body starts at or
        // before the offset; otherwise no declaration is set.
        if (node.ParentNode != null)
        {
          IBlockAstNode blockNode = node.ParentNode as IBlockAstNode;
          if (blockNode == null)
          {
            return true;
          }
          int blockStartOffset = ((IBlockAstNode)node.ParentNode).BlockStartOffset;
          if (this.Context.TargetOffset < blockStartOffset)
          {
            return true;
          }
        }
        if (node is IDomMember)
        {
          this.MemberDeclarationNode = (IDomMember) node;
        }
        else if (node is IDomType)
        {
          this.TypeDeclarationNode = (IDomType) node;
        }
        return true;
      }
      // The type is the containing node itself if it is a TypeDeclaration, else its
      // ParentTypeDeclaration, and is then resolved through the project resolver.
      this.TypeDeclarationNode = this.ContainingNode as TypeDeclaration;
      if (this.TypeDeclarationNode == null)
      {
        AstNode containingAstNode = this.ContainingNode as AstNode;
        if (containingAstNode != null)
        {
          this.TypeDeclarationNode = ((AstNode) this.ContainingNode).ParentTypeDeclaration;
        }
      }
      IDomType resolved = this.TypeDeclarationNode;
      if (resolved != null)
      {
        this.TypeDeclarationNode = resolved.Resolve(this.ProjectResolver);
      }
      // The member is the containing node or its nearest IDomMember ancestor. A local
      // VariableDeclarator is skipped one level further up, so a local variable does not count as
      // the enclosing member.
      this.MemberDeclarationNode = this.ContainingNode as IDomMember;
      if ((this.MemberDeclarationNode == null) && (this.ContainingNode != null))
      {
        this.MemberDeclarationNode = this.ContainingNode.FindAncestor(typeof(IDomMember)) as IDomMember;
        if ((this.MemberDeclarationNode is VariableDeclarator) && ((VariableDeclarator) this.MemberDeclarationNode).IsLocal)
        {
          this.MemberDeclarationNode = ((AstNode) this.MemberDeclarationNode).FindAncestor(typeof(IDomMember)) as IDomMember;
        }
      }
      // Members whose node category is Statement are dropped, leaving only declaration-level
      // members.
      if (this.MemberDeclarationNode != null)
      {
        DotNetNodeCategory nodeCategory = ((AstNode) this.MemberDeclarationNode).NodeCategory;
        if (nodeCategory == DotNetNodeCategory.Statement)
        {
          this.MemberDeclarationNode = null;
        }
      }
      // If the offset falls inside the member's declared name, the context is cleared and false is
      // returned, so no completion runs while that name is being typed.
      TypeMemberDeclaration declaration = this.MemberDeclarationNode as TypeMemberDeclaration;
      if (declaration != null)
      {
        QualifiedIdentifier name = ((TypeMemberDeclaration) this.MemberDeclarationNode).Name;
        if ((name != null) && name.Contains(this.Context.TargetOffset))
        {
          this.ClearContextType();
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Links the types used as generic type arguments to the containing node.
    /// </summary>
    private void LinkGenericTypeArguments()
    {
      // Each generic type argument node is given the containing node as parent, which places it in
      // the same tree scope for which the imports are gathered.
      foreach (DotNetContextItem item in this.Items)
      {
        if (item.GenericTypeArguments != null)
        {
          foreach (IAstNode node in item.GenericTypeArguments)
          {
            node.ParentNode = this.ContainingNode;
          }
        }
      }
    }

    /// <summary>
    /// The imported namespaces go into the context, while the aliases are kept on this resolver.
    /// </summary>
    private void ResolveImportedNamespaces()
    {
      string[] namespaces;
      Hashtable aliases;
      this.Context.CompilationUnit.GetImportedNamespaces(this.ContainingNode, out namespaces, out aliases);
      this.Context.ImportedNamespaces = namespaces;
      this.NamespaceAliases = aliases;
    }

    /// <summary>
    /// The resolver receives this instance, so it can reach the context, declaration nodes and
    /// NamespaceAliases.
    /// </summary>
    private void ResolveExpression()
    {
      ExpressionResolver expressionResolver = new ExpressionResolver(this);
      expressionResolver.Resolve();
    }

    /// <summary>
    /// Without a document the comment is set to an empty string and no text is scanned.
    /// </summary>
    private void ResolveDocumentationComment()
    {
      Document document = this.Document;
      if (document == null)
      {
        this.Context.DocumentationComment = "";
        return;
      }
      StringBuilder builder = new StringBuilder();
      TextStream reader = this.Document.GetTextStream(this.Context.TargetOffset);
      bool atCommentStart = false;
      // This walks backwards from the offset over whitespace, line terminators and documentation
      // comment tokens. It stops at the first other token or at the document start.
      while (!reader.IsAtDocumentStart)
      {
        switch (reader.PeekTokenReverse().ID)
        {
          case CSharpTokenID.Whitespace:
          case CSharpTokenID.LineTerminator:
          case CSharpTokenID.DocumentationCommentDelimiter:
          case CSharpTokenID.DocumentationCommentText:
          case CSharpTokenID.DocumentationCommentTag:
            break;

          default:
            atCommentStart = true;
            break;
        }
        if (atCommentStart)
        {
          break;
        }
        reader.ReadTokenReverse();
      }
      bool atCommentEnd = false;
      // This reads forward, keeping text and tag tokens and skipping whitespace and delimiters,
      // until a token of any other kind appears. For example, a tag token, a line terminator and a
      // text token yield the tag, then "!", then the text.
      while (!reader.IsAtDocumentEnd)
      {
        switch (reader.Token.ID)
        {
          case CSharpTokenID.LineTerminator:
            builder.Append("!");
            break;

          case CSharpTokenID.DocumentationCommentText:
          case CSharpTokenID.DocumentationCommentTag:
            builder.Append(reader.TokenText);
            break;

          case CSharpTokenID.Whitespace:
          case CSharpTokenID.DocumentationCommentDelimiter:
            break;

          default:
            atCommentEnd = true;
            break;
        }
        if (atCommentEnd)
        {
          break;
        }
        reader.ReadToken();
      }
      this.Context.DocumentationComment = builder.ToString();
    }

    /// <summary>
    /// Resolves a base access against the enclosing type's BaseType and expects at least one item.
    /// </summary>
    private void ResolveBaseAccess()
    {
      IDomType resolved = this.TypeDeclarationNode;
      if (resolved == null)
      {
        this.ClearContextType();
      }
      else
      {
        IDomTypeReference baseType = this.TypeDeclarationNode.BaseType;
        if (baseType == null)
        {
          baseType = new TypeReference("", TextRange.Deleted);
        }
        resolved = baseType.Resolve(this.ProjectResolver);
        if (resolved != null)
        {
          // When the base access has indexer arguments, the indexer target is resolved. Success
          // turns the context into a BaseMemberAccess with the item as a member, and failure sets
          // it to None.
          if (this.Items[0].IndexerParameterCounts != null)
          {
            this.Items[0].ResolvedInfo = this.Context.ResolveArrayTarget(this.ProjectResolver, resolved, 0, false);
            if (this.Items[0].ResolvedInfo != null)
            {
              this.Items[0].Type = DotNetContextItemType.Member;
              this.Context.Type = DotNetContextType.BaseMemberAccess;
            }
            else
            {
              this.Context.Type = DotNetContextType.None;
            }
          }
          else
          {
            this.Items[0].ResolvedInfo = resolved;
          }
        }
      }
    }

    /// <summary>
    /// Expects at least two items: the second item's text is looked up as a native type, and the
    /// first item keeps its own text as its ResolvedInfo.
    /// </summary>
    private void ResolveNativeType()
    {
      IDomType resolved = null;
      DotNetProjectResolver resolver = this.ProjectResolver;
      if (resolver != null)
      {
        resolved = this.ProjectResolver.GetNativeType("" + this.Items[1].Text);
      }
      if (resolved == null)
      {
        this.ClearContextType();
      }
      else
      {
        this.Items[0].ResolvedInfo = this.Items[0].Text;
        this.Items[1].ResolvedInfo = resolved;
      }
    }

    /// <summary>
    /// A missing project resolver sets the context to None. An indexed literal resolves its indexer
    /// and becomes a NamespaceTypeOrMember context, and otherwise the item resolves to the native
    /// type.
    /// </summary>
    private void ResolveStringLiteral()
    {
      DotNetProjectResolver resolver = this.ProjectResolver;
      if (resolver == null)
      {
        this.Context.Type = DotNetContextType.None;
      }
      else if (this.Items[0].IndexerParameterCounts != null)
      {
        this.Items[0].ResolvedInfo = this.Context.ResolveArrayTarget(this.ProjectResolver, this.ProjectResolver.GetNativeType(""), 0, false);
        if (this.Items[0].ResolvedInfo != null)
        {
          this.Items[0].Type = DotNetContextItemType.Member;
          this.Context.Type = DotNetContextType.NamespaceTypeOrMember;
        }
        else
        {
          this.Context.Type = DotNetContextType.None;
        }
      }
      else
      {
        this.Items[0].ResolvedInfo = this.ProjectResolver.GetNativeType("");
      }
    }

    /// <summary>
    /// Without an enclosing type the context is cleared.
    /// </summary>
    private void ResolveThisAccess()
    {
      if (this.TypeDeclarationNode == null)
      {
        this.ClearContextType();
      }
      else
      {
        // A plain access resolves to the enclosing type itself. An indexed access resolves the
        // indexer target, turning the context into ThisMemberAccess on success and None on
        // failure.
        if (this.Items[0].IndexerParameterCounts == null)
        {
          this.Items[0].ResolvedInfo = this.TypeDeclarationNode;
        }
        else
        {
          this.Items[0].ResolvedInfo = this.Context.ResolveArrayTarget(this.ProjectResolver, this.TypeDeclarationNode, 0, false);
          if (this.Items[0].ResolvedInfo != null)
          {
            DotNetContextItem[] items = this.Items;
            items[0].Type = DotNetContextItemType.Member;
            this.Context.Type = DotNetContextType.ThisMemberAccess;
          }
          else
          {
            this.Context.Type = DotNetContextType.None;
          }
        }
      }
    }

    private void ResolveUsingDeclaration()
    {
      DotNetContextItem[] items = this.Items;
      if (items == null)
      {
        return;
      }
      StringBuilder builder = new StringBuilder();
      // Each item becomes a namespace whose ResolvedInfo is the path up to and including it. For
      // example, items System, Collections and Generic give "System", "System/Collections" and
      // "System/Collections/Generic".
      foreach (DotNetContextItem item2 in this.Items)
      {
        int length = builder.Length;
        if (length > 0)
        {
          builder.Append("/");
        }
        builder.Append(item2.Text);
        item2.Type = DotNetContextItemType.Namespace;
        item2.ResolvedInfo = builder.ToString();
      }
    }
  }
}
