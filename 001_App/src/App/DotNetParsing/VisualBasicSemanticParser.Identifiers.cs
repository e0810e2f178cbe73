/*
 * Recognises identifiers, modifiers and variable declarators for a recursive-descent Visual Basic
 * semantic parser, and also sets up the compilation unit, attaches comments and records syntax
 * errors. Each matcher tests LookAheadToken against fixed numeric token IDs and consumes the token
 * with Match, or reports false without consuming anything. The declarator probe scans ahead inside
 * a StartPeek/StopPeek bracket, so it only inspects tokens and leaves the parser's position
 * unchanged. BuildCompilationUnit creates the compilationUnit field that ReportSyntaxError appends
 * to, so it has to run before any error is reported.
 */
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;
using System.Collections;

namespace App.DotNetParsing
{
  internal partial class VisualBasicSemanticParser : RecursiveDescentSemanticParser
  {
    /// <summary>
    /// Returns true only when the lookahead is an identifier and the peeked tokens reach 43, 200,
    /// 205 or 221 before anything else. IDs 199 and 210 are stepped over, so an identifier followed
    /// by 199 and then 200 gives true.
    /// </summary>
    private bool IsVariableDeclaratorAhead()
    {
      if (!IsIdentifierToken(LookAheadToken))
        return false;

      // Every later return, including one caused by an exception, passes through the finally block
      // that ends this peek session.
      StartPeek();
      try
      {
        Peek(); // Initialize PeekToken
        while (!IsAtEnd)
        {
          // Is this the start of a match region (embedded language element?)
          if (TokenIsLanguageChange(PeekToken))
            return false;

          switch (PeekToken.ID)
          {
            case 43:
            case 200:
            case 205:
            case 221:
              return true;

            case 199:
            case 210:
              // Stepping past 199 or 210 and looping is the only path that continues the scan;
              // every other token decides the result at once.
              Peek();
              break;

            default:
              return false;
          }
        }
        // Running out of input before any decisive token means no declarator.
        return false;
      }
      finally
      {
        // StopPeek ends the peek session, so the caller's LookAheadToken is the same one it saw
        // before the probe.
        StopPeek();
      }
    }

    /// <summary>
    /// Marks typeReference as a generic parameter when compareName is set and its Name equals any
    /// type parameter's name; otherwise it recurses into the generic type arguments with
    /// compareName set. With parameters {T} and List(Of T) passed with compareName false, List
    /// itself is not compared and the nested T is marked.
    /// </summary>
    private void MarkGenericParameters(QuaneniaSoftware.SyntaxEditor.IAstNodeList typeParameters, QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference typeReference, bool compareName)
    {
      if ((typeParameters == null) || (typeReference == null))
        return;

      if (compareName)
      {
        foreach (QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference typeParameter in typeParameters)
        {
          if (typeParameter.Name == typeReference.Name)
          {
            typeReference.IsGenericParameter = true;
            // After a match the method stops, so the type arguments of a marked reference are not
            // visited.
            return;
          }
        }
      }

      if (typeReference.GenericTypeArguments != null)
      {
        foreach (QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference typeArgument in typeReference.GenericTypeArguments)
          MarkGenericParameters(typeParameters, typeArgument, true);
      }
    }

    public void Parse()
    {
      MatchCompilationUnit();
    }

    /// <summary>
    /// Determines whether the specified token is a "simple identifier".
    /// </summary>
    /// <returns>
    /// <c>true</c> if a simple identifier...
    /// </returns>
    protected virtual bool MatchSimpleIdentifier()
    {
		// Tries ID 20 and then IDs 22 through 35 in order, consuming the first one that matches;
		// ID 21 is not accepted.
		if (TokenIs(LookAheadToken, 20))
		  Match(20);
		else if (TokenIs(LookAheadToken, 22))
		  Match(22);
		else if (TokenIs(LookAheadToken, 23))
		  Match(23);
		else if (TokenIs(LookAheadToken, 24))
		  Match(24);
		else if (TokenIs(LookAheadToken, 25))
		  Match(25);
		else if (TokenIs(LookAheadToken, 26))
		  Match(26);
		else if (TokenIs(LookAheadToken, 27))
		  Match(27);
		else if (TokenIs(LookAheadToken, 28))
		  Match(28);
		else if (TokenIs(LookAheadToken, 29))
		  Match(29);
		else if (TokenIs(LookAheadToken, 30))
		  Match(30);
		else if (TokenIs(LookAheadToken, 31))
		  Match(31);
		else if (TokenIs(LookAheadToken, 32))
		  Match(32);
		else if (TokenIs(LookAheadToken, 33))
		  Match(33);
		else if (TokenIs(LookAheadToken, 34))
		  Match(34);
		else if (TokenIs(LookAheadToken, 35))
		  Match(35);
		else
		  return false;
	
      return true;
    }

    /// <summary>
    /// Matches an identifier that cannot contain keywords.
    /// </summary>
    /// <param name="tokenText">Receives the matched "non-query" identifier.</param>
    /// <returns>
    /// <c>true</c> if a match...
    /// </returns>
    protected virtual bool MatchNonQueryIdentifier(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier tokenText)
    {
      // The text and range are read before Match consumes the token. The result of Match(20) is
      // not checked, and the method returns true in every case.
      tokenText = new QualifiedIdentifier(LookAheadTokenText, LookAheadToken.TextRange);
      Match(20);
      
      // Remove brackets if they exist
      int charCount = tokenText.Text.Length;
      // The length check above 2 keeps "[]" unchanged, while "[Dim]" becomes "Dim".
      if ((charCount > 2) && tokenText.Text.StartsWith("[") && tokenText.Text.EndsWith("]"))
        tokenText.Text = tokenText.Text.Substring(1, tokenText.Text.Length - 2);
      
      return true;
    }

    /// <summary>
    /// Matches an identifier.
    /// </summary>
    /// <param name="tokenText">Receives the matched identifier.</param>
    /// <returns>
    /// <c>true</c> if a match...
    /// </returns>
    protected virtual bool MatchIdentifier(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier tokenText)
    {
      // tokenText is built before the ID test, so even when the method returns false it holds the
      // text of the unconsumed lookahead token.
      tokenText = new QualifiedIdentifier(LookAheadTokenText, LookAheadToken.TextRange);

	  if (TokenIs(LookAheadToken, 20))
	  {
		  Match(20);
	  }
	  else if (TokenIs(LookAheadToken, 22))
	  {
		  Match(22);
	  }
	  else if (TokenIs(LookAheadToken, 23))
	  {
		  Match(23);
	  }
	  else if (TokenIs(LookAheadToken, 24))
	  {
		  Match(24);
	  }
	  else if (TokenIs(LookAheadToken, 25))
	  {
		  Match(25);
	  }
	  else if (TokenIs(LookAheadToken, 26))
	  {
		  Match(26);
	  }
	  else if (TokenIs(LookAheadToken, 27))
	  {
		  Match(27);
	  }
	  else if (TokenIs(LookAheadToken, 28))
	  {
		  Match(28);
	  }
	  else if (TokenIs(LookAheadToken, 29))
	  {
		  Match(29);
	  }
	  else if (TokenIs(LookAheadToken, 30))
	  {
		  Match(30);
	  }
	  else if (TokenIs(LookAheadToken, 31))
	  {
		  Match(31);
	  }
	  else if (TokenIs(LookAheadToken, 32))
	  {
		  Match(32);
	  }
	  else if (TokenIs(LookAheadToken, 33))
	  {
		  Match(33);
	  }
	  else if (TokenIs(LookAheadToken, 34))
	  {
		  Match(34);
	  }
	  else if (TokenIs(LookAheadToken, 35))
	  {
		  Match(35);
	  }
	  else
	    return false;

      // Remove brackets if they exist
      int charCount = tokenText.Text.Length;
      // This uses the same bracket stripping as MatchNonQueryIdentifier, applied to any of the
      // accepted token IDs.
      if ((charCount > 2) && tokenText.Text.StartsWith("[") && tokenText.Text.EndsWith("]"))
        tokenText.Text = tokenText.Text.Substring(1, tokenText.Text.Length - 2);

      return true;
    }

    /// <summary>
    /// Matches an identifier or a keyword which can be used as an identifier.
    /// </summary>
    /// <param name="tokenText">Receives the matched identifier or keyword.</param>
    /// <returns>
    /// <c>true</c> if a match...
    /// </returns>
    protected virtual bool MatchIdentifierOrKeyword(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier tokenText)
    {
      // Keywords are tested first and taken with AdvanceToNext. Otherwise MatchIdentifier sets
      // tokenText, even when it fails.
      tokenText = null;
      
      // Simple tokens are taken from the lookahead token and skipped with AdvanceToNext instead of
      // being matched by ID.
      if (IsKeywordAhead()) {
        tokenText = new QualifiedIdentifier(this.LookAheadTokenText, this.LookAheadToken.TextRange);
        this.AdvanceToNext();
        return true;
      }
      else if (this.MatchIdentifier(out tokenText))
        return true;

      return false;
    }

    /// <summary>
    /// Matches a DFN modifier.
    /// </summary>
    /// <param name="modifierValue">Receives the modifier value.</param>
    /// <returns>
    /// <c>true</c> if a match...
    /// </returns>
    protected virtual bool MatchModifier(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers modifierValue)
    {
      // Maps each modifier token to a Modifiers value, and some IDs share one value: 125 and 126
      // both give Abstract, 135 and 136 both give Final, and 165 and 168 both give Static.
      modifierValue = Modifiers.None;

	  if (TokenIs(LookAheadToken, 153))
	  {
	    // If Match fails here, modifierValue stays None but the method still returns true; false
	    // is returned only when the lookahead is none of the listed IDs.
	    if (Match(153))
	    {
	      modifierValue = Modifiers.Public;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 152))
	  {
	    if (Match(152))
	    {
	      modifierValue = Modifiers.Family;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 95))
	  {
	    if (Match(95))
	    {
	      modifierValue = Modifiers.Assembly;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 150))
	  {
	    if (Match(150))
	    {
	      modifierValue = Modifiers.Private;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 76))
	  {
	    if (Match(76))
	    {
	      modifierValue = Modifiers.Default;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 78))
	  {
	    if (Match(78))
	    {
	      modifierValue = Modifiers.Dim;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 125))
	  {
	    if (Match(125))
	    {
	      modifierValue = Modifiers.Abstract;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 126))
	  {
	    if (Match(126))
	    {
	      modifierValue = Modifiers.Abstract;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 130))
	  {
	    if (Match(130))
	    {
	      modifierValue = Modifiers.Narrowing;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 135))
	  {
	    if (Match(135))
	    {
	      modifierValue = Modifiers.Final;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 136))
	  {
	    if (Match(136))
	    {
	      modifierValue = Modifiers.Final;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 145))
	  {
	    if (Match(145))
	    {
	      modifierValue = Modifiers.Overloads;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 146))
	  {
	    if (Match(146))
	    {
	      modifierValue = Modifiers.Virtual;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 147))
	  {
	    if (Match(147))
	    {
	      modifierValue = Modifiers.Override;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 149))
	  {
	    if (Match(149))
	    {
	      modifierValue = Modifiers.Partial;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 155))
	  {
	    if (Match(155))
	    {
	      modifierValue = Modifiers.ReadOnly;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 164))
	  {
	    if (Match(164))
	    {
	      modifierValue = Modifiers.New;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 165))
	  {
	    if (Match(165))
	    {
	      modifierValue = Modifiers.Static;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 168))
	  {
	    if (Match(168))
	    {
	      modifierValue = Modifiers.Static;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 191))
	  {
	    if (Match(191))
	    {
	      modifierValue = Modifiers.Widening;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 193))
	  {
	    if (Match(193))
	    {
	      modifierValue = Modifiers.WithEvents;
	    }
	  }
	  else if (TokenIs(LookAheadToken, 194))
	  {
	    if (Match(194))
	    {
	      modifierValue = Modifiers.WriteOnly;
	    }
	  }
	  else
	    return false;

      return true;
    }
    
    #region Behavior
    /// <summary>
    /// Starts a fresh scope stack and a VB compilation unit on every call, then parses an argument
    /// list. The list is returned, and the unit stays in the compilationUnit field.
    /// </summary>
    internal QuaneniaSoftware.SyntaxEditor.IAstNodeList BuildCompilationUnit()
    {
      // Initialize
      scopeStack = new System.Collections.Stack();
      compilationUnit = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.CompilationUnit();
      compilationUnit.SourceLanguage = DotNetLanguage.VB;
      // The start offset is taken from the lookahead token before anything is consumed.
      compilationUnit.StartOffset = this.LookAheadToken.StartOffset;
	  
      QuaneniaSoftware.SyntaxEditor.AstNodeList matchArgumentListReturn;
      this.MatchArgumentList(out matchArgumentListReturn);
      // The end offset is the end of whichever token is the lookahead after the argument list has
      // been matched.
      compilationUnit.EndOffset = this.LookAheadToken.EndOffset;
      return matchArgumentListReturn;
    }
    
    /// <summary>
    /// Adds the comments the lexical parser reaps for the parent node's range to childNodes. It
    /// does nothing when there is no parent, when the lexer is not a DocumentationCommentParser, or
    /// when no comments come back.
    /// </summary>
    private void AttachComments(QuaneniaSoftware.SyntaxEditor.IAstNodeList childNodes, bool forceHangType)
    {
      if ((childNodes == null) || (childNodes.ParentNode == null))
        return;
        
      DocumentationCommentParser lexer = this.LexicalParser as DocumentationCommentParser;
      if (lexer != null)
      {
        // Read comments immediately to the left of this declaration
        QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Comment[] comments = ((DocumentationCommentParser)this.LexicalParser).ReapComments(childNodes.ParentNode.TextRange);
        if (comments == null)
          return;

        foreach (QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Comment comment in comments)
          childNodes.Add(comment);
        if (!forceHangType)
          return;
          
        // Appending puts the comments after the existing children, so only forceHangType re-sorts
        // the parent's children into source order by start offset.
        childNodes.ParentNode.ChildNodes.SortByStartOffset();
      }
    }

    /// <summary>
    /// Returns null when the lexical parser cannot collect documentation comments.
    /// </summary>
    private string GetDocumentationComments()
    {
      DocumentationCommentParser lexer = this.LexicalParser as DocumentationCommentParser;
      if (lexer != null)
        return lexer.ReapDocumentationComments();
      return null;
    }
    #endregion
    
    #region Miscellaneous

    /// <summary>
    /// Scans the recorded errors from newest to oldest and drops the new one if any error has the
    /// same start offset, whatever its message. For two errors at offset 120, only the first is
    /// kept.
    /// </summary>
    protected override void ReportSyntaxError(QuaneniaSoftware.SyntaxEditor.TextRange textRange, string message)
    {
      // Avoid duplicate error messages at the same offset
	  for (int index = this.compilationUnit.SyntaxErrors.Count; index > 0; --index)
	    if (((SyntaxError)this.compilationUnit.SyntaxErrors[index - 1]).TextRange.StartOffset == textRange.StartOffset)
		    return;
		    
      this.compilationUnit.SyntaxErrors.Add(new SyntaxError(textRange, message));
    }
    
    #endregion
  }
}
