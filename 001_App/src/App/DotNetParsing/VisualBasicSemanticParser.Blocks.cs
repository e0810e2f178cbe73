/*
 * Parses Visual Basic statement blocks, statement lists, label names, Select Case clauses and
 * ReDim clauses into syntax-tree nodes. MatchBlock drives the process: it loops over the token
 * stream and calls MatchStatements for each statement run, and MatchStatements in turn calls
 * MatchStatement once per separated statement. Every method reads lookahead tokens before
 * consuming them and takes its end offset from the last consumed token. A failed match returns
 * false, and MatchBlock recovers from it by skipping to the end of the statement.
 */
namespace App.DotNetParsing {
    using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;

  /// <summary>
  /// Implements the Visual Basic language's parsing rules.
  /// </summary>
  internal partial class VisualBasicSemanticParser : QuaneniaSoftware.SyntaxEditor.ParserGenerator.RecursiveDescentSemanticParser {

    /// <summary>
    /// Attempts to match the following pattern:
    /// Statements [Comment]
    /// </summary>
    protected virtual bool MatchBlock(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Statement statement) {
      // The start offset comes from the lookahead token because nothing has been consumed yet.
      statement = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.BlockStatement();
      statement.StartOffset = base.LookAheadToken.StartOffset;

      QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Statement childStatement;

      // Ensures only one syntax error is reported for a run of consecutive lines that cannot start
      // a statement; it is reset once a valid statement start is seen.
      bool hadSyntaxErrors = false;

      // The loop ends at end of input or when the enclosing construct's terminator is ahead, so
      // nested blocks stop without consuming their parent's end.
      while (!this.IsAtEnd) {
        if (IsStatementListEndAhead())
          break;

        // Token 5 is skipped as trivia rather than parsed, so it never reaches MatchStatements.
        if (this.TokenIs(base.LookAheadToken, 5)) {
          SkipTrivia();
          continue;
        }

        // This outer test uses multi-match set 27, while the inner loop below uses set 16 with
        // otherwise the same lookahead checks.
        if ((this.IsInMultiMatchSet(27, base.LookAheadToken) || IsEndStatementAhead()) || (IsTokenAfterIdentifier(207) || (IsTokenPairAhead(11, 207) || (IsMemberAccessAhead(true) || IsIfOperatorAhead() || (this.TokenIs(base.LookAheadToken, 22, 28) && !this.TokenIs(this.GetLookAheadToken(2), 205, 200)))))) {
          hadSyntaxErrors = false;
          while ((this.IsInMultiMatchSet(16, base.LookAheadToken) || IsEndStatementAhead()) || (IsTokenAfterIdentifier(207) || (IsTokenPairAhead(11, 207) || (IsMemberAccessAhead(true) || IsIfOperatorAhead() || (this.TokenIs(base.LookAheadToken, 22, 28) && !this.TokenIs(this.GetLookAheadToken(2), 205, 200)))))) {
            // A partially built statement is still added when matching fails, so text already
            // recognised on a bad line stays in the tree.
            bool matched = MatchStatements(out childStatement);
            if (childStatement != null)
              ((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.BlockStatement)(statement)).Statements.Add(childStatement);
            if (matched)
              continue;
            // After a failed statement, the inner loop either stops at the list terminator or
            // discards the rest of the line and tries again.
            if (IsStatementListEndAhead())
              break;
            else
              SkipStatementEnd();
          }
        }
        else {
          if (!hadSyntaxErrors) {
            // The message is reported through the decoder; the flag set on the next line
            // suppresses further reports until a valid statement resets it.
            this.ReportSyntaxError(StringDecoder.ep(""));
            hadSyntaxErrors = true;
          }
          SkipStatementEnd();
        }
      }

      AttachComments(((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.BlockStatement)(statement)).Comments, false);
      // The block spans from the first lookahead token to the last consumed token; with no
      // statements, both come from the current position.
      statement.EndOffset = base.Token.EndOffset;

      // Always succeeds, because errors are reported and skipped rather than propagated.
      return true;
    }

    /// <summary>
    /// Attempts to match the following pattern:
    /// [SimpleName | DecimalIntegerLiteral]
    /// </summary>
    protected virtual bool MatchLabelName(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression) {
      // On both failure paths the expression stays null.
      expression = null;

      // An identifier becomes a SimpleName; token 11 becomes a decimal-integer literal. Any other
      // token rejects the label without consuming input.
      if (this.IsInMultiMatchSet(1, base.LookAheadToken)) {
        if (!MatchSimpleIdentifier())
          return false;
        expression = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SimpleName(base.TokenText, base.Token.TextRange);
      }
      else if (this.TokenIs(base.LookAheadToken, 11)) {
        if (!base.Match(11))
          return false;
        expression = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralExpression(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralType.DecimalInteger, base.TokenText, base.Token.TextRange);
      }
      else
        return false;

      return true;
    }

    /// <summary>
    /// Attempts to match the following pattern:
    /// Statement [':' Statement]
    /// </summary>
    protected virtual bool MatchStatements(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Statement statement) {
      // If a later statement fails, the out value still holds everything matched so far, which
      // MatchBlock then adds.
      if (!MatchStatement(out statement))
        return false;

      while (this.TokenIs(base.LookAheadToken, 207)) {
        if (!(base.Match(207)))
          return false;

        QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Statement nextStatement;
        if (!MatchStatement(out nextStatement))
          return false;

        // The block is created only when a separator is actually seen. For example, "a" followed
        // by separated "b" and "c" yields one block of a, b and c ending at c's end offset. If the
        // first statement is already a BlockStatement, later statements are appended to it
        // directly.
        QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.BlockStatement block = statement as QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.BlockStatement;
        if (block == null) {
          block = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.BlockStatement();
          block.StartOffset = statement.StartOffset;
          block.Statements.Add(statement);
          statement = block;
        }
        block.Statements.Add(nextStatement);

        block.EndOffset = nextStatement.EndOffset;
      }

      return true;
    }

    /// <summary>
    /// Attempts to match the following pattern:
    /// [IS] ('=' | '&lt;&gt;' | '&lt;' | '&gt;' | '&gt;=' | '&lt;=') Expression | Expression ['To' Expression]
    /// </summary>
    protected virtual bool MatchCaseClause(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SwitchSection parent) {
      QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression caseExpression;

      // Captured before any prefix is consumed, so the label's range includes the optional leading
      // keyword and the operator.
      int startOffset = base.LookAheadToken.StartOffset;
      QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType prefixOperatorType = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.None;
      if (this.IsInMultiMatchSet(28, base.LookAheadToken)) {
        // Token 112 is optional and consumed without checking the result.
        if (this.TokenIs(base.LookAheadToken, 112))
          Match(112);

        if (this.TokenIs(base.LookAheadToken, 221)) {
          if (!Match(221))
            return false;
          prefixOperatorType = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.Equality;
        }
        else if (this.TokenIs(base.LookAheadToken, 225)) {
          if (!Match(225))
            return false;
          prefixOperatorType = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.Inequality;
        }
        else if (this.TokenIs(base.LookAheadToken, 222)) {
          if (!Match(222))
            return false;
          prefixOperatorType = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.GreaterThan;
        }
        else if (this.TokenIs(base.LookAheadToken, 220)) {
          if (!Match(220))
            return false;
          prefixOperatorType = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.LessThan;
        }
        else if (this.TokenIs(base.LookAheadToken, 224)) {
          if (!Match(224))
            return false;
          prefixOperatorType = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.GreaterThanOrEqual;
        }
        else if (this.TokenIs(base.LookAheadToken, 223)) {
          if (!Match(223))
            return false;
          prefixOperatorType = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType.LessThanOrEqual;
        }
        else
          return false;
        
        // A relational form becomes a UnaryExpression that pairs the chosen operator with the
        // operand.
        if (!MatchExpression(out caseExpression))
          return false;
        caseExpression = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.UnaryExpression(prefixOperatorType, caseExpression);
      }
      else {
        // The same expression-start lookahead as in MatchBlock guards this branch, so a clause
        // that cannot begin an expression fails without consuming input.
        if (!(this.IsInMultiMatchSet(4, base.LookAheadToken) || IsMemberAccessAhead(true) || IsIfOperatorAhead() || (this.TokenIs(base.LookAheadToken, 22, 28) && !this.TokenIs(this.GetLookAheadToken(2), 205, 200))))
          return false;
        if (!MatchExpression(out caseExpression))
          return false;

        if (this.TokenIs(base.LookAheadToken, 177)) {
          if (!Match(177))
            return false;
          QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression upperBound;
          if (!MatchExpression(out upperBound))
            return false;

          // A range is stored as a BinaryExpression whose operator type is still None in this
          // branch. It spans from the lower bound to the end of the upper bound.
          caseExpression = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.BinaryExpression(prefixOperatorType, caseExpression, upperBound, new QuaneniaSoftware.SyntaxEditor.TextRange(caseExpression.StartOffset, base.Token.EndOffset));
        }
      }

      // Each matched clause adds one label to the parent section, so a Case line with several
      // clauses gives several labels.
      parent.Labels.Add(new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SwitchLabel(caseExpression, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, base.Token.EndOffset)));
      return true;
    }

    /// <summary>
    /// Attempts to match the following pattern:
    /// PrimaryExpression ArraySizeInitializationModifier
    /// </summary>
    protected virtual bool MatchRedimClause(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ArrayRedimClause result) {
      result = null;

      // Recorded before parsing so the clause range starts at the array expression.
      int startOffset = base.LookAheadToken.StartOffset;

      QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression arrayExpression;
      int[] arrayRanks;

      // Both parts must match; if either fails, result stays null and the caller sees false.
      if (!MatchPrimaryExpression(false, out arrayExpression))
        return false;
      if (!MatchArraySizeInitializationModifier(out arrayRanks))
        return false;

      result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ArrayRedimClause(arrayExpression, arrayRanks, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, base.Token.EndOffset));

      return true;
    }
    
    /// <summary>
    /// Expression
    /// </summary>
    protected virtual bool MatchExpression(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression first) {
      // The whole expression grammar enters at the exclusive-disjunction level, so this method
      // only passes that result through.
      if (!MatchExclusiveDisjunctionExpression(out first))
        return false;

      return true;
    }
  }
}
