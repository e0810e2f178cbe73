/*
 * Parses Visual Basic logical, comparison and shift expressions, along with lambda, New and
 * field-initializer forms, into AST nodes using recursive descent over numbered tokens. Each
 * binary level first parses its left operand through the next tighter level, so the call chain
 * runs exclusive disjunction, inclusive disjunction, conjunction, negation, comparison, shift,
 * then concatenation. Every method returns false as soon as a required token or sub-expression
 * fails to match, and passes the node it built back through its out parameter. Each binary node's
 * TextRange starts at the lookahead captured before the left operand and ends at the last matched
 * token.
 */
#region Using Directives

using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using System;

#endregion


namespace App.DotNetParsing {
  internal partial class VisualBasicSemanticParser : QuaneniaSoftware.SyntaxEditor.ParserGenerator.RecursiveDescentSemanticParser {

    // MatchComparisonExpression
    protected virtual bool MatchComparisonExpression(out Expression expression) {
      // The start offset is taken before the left operand is consumed, so every BinaryExpression
      // built in the loop spans the whole chain from its first operand.
      int startOffset = this.LookAheadToken.StartOffset;
      if (!MatchShiftOperatorExpression(out expression)) {
        return false;
      }
      // Set 32 is the group of lookahead tokens that start a comparison operator; any member
      // without a branch below makes the parse fail.
      while (this.IsInMultiMatchSet(32, this.LookAheadToken)) {
        OperatorType operatorType = OperatorType.None;
        if (this.TokenIs(this.LookAheadToken, 221)) {
          // =
          if (!this.Match(221)) {
            return false;
          }
          operatorType = OperatorType.Equality;
        }
        else if (this.TokenIs(this.LookAheadToken, 225)) {
          // <>
          if (!this.Match(225)) {
            return false;
          }
          operatorType = OperatorType.Inequality;
        }
        else if (this.TokenIs(this.LookAheadToken, 220)) {
          // <
          if (!this.Match(220)) {
            return false;
          }
          operatorType = OperatorType.LessThan;
        }
        else if (this.TokenIs(this.LookAheadToken, 222)) {
          // >
          if (!this.Match(222)) {
            return false;
          }
          operatorType = OperatorType.GreaterThan;
        }
        else if (this.TokenIs(this.LookAheadToken, 223)) {
          // <=
          if (!this.Match(223)) {
            return false;
          }
          operatorType = OperatorType.LessThanOrEqual;
        }
        else if (this.TokenIs(this.LookAheadToken, 224)) {
          // >=
          if (!this.Match(224)) {
            return false;
          }
          operatorType = OperatorType.GreaterThanOrEqual;
        }
        else if (this.TokenIs(this.LookAheadToken, 112)) {
          // is
          if (!this.Match(112)) {
            return false;
          }
          operatorType = OperatorType.ReferenceEquality;
        }
        else if (this.TokenIs(this.LookAheadToken, 114)) {
          // isnot
          if (!this.Match(114)) {
            return false;
          }
          operatorType = OperatorType.ReferenceInequality;
        }
        else if (this.TokenIs(this.LookAheadToken, 118)) {
          // like
          if (!this.Match(118)) {
            return false;
          }
          operatorType = OperatorType.Like;
        }
        else {
          return false;
        }

        Expression expression2;
        // The right operand reuses this same method, so it absorbs every later comparison in the
        // chain. For a = b < c, the recursion returns Binary(b < c), the outer level builds
        // Binary(a = (b < c)), and the loop then ends because no operator is left.
        if (!MatchComparisonExpression(out expression2)) {
          return false;
        }

        // Create a binary expression
        expression = new BinaryExpression(operatorType, expression, expression2, new TextRange(startOffset, this.Token.EndOffset));
      }
      // With no operator after the left operand, the shift-level result is returned unchanged.
      return true;
    }

    // MatchNegationExpression
    protected virtual bool MatchNegationExpression(out Expression expression) {
      // Counts every leading token 133 so that each one can be turned into its own UnaryExpression
      // wrapper afterwards.
      OperatorType operatorType = OperatorType.None;
      int negationCount = 0;
      while (this.TokenIs(this.LookAheadToken, 133)) {
        if (this.Match(133)) {
          operatorType = OperatorType.Negation;
          negationCount++;
        }
      }
      // Negation wraps a whole comparison, so the operand is parsed at comparison level. Two
      // leading 133 tokens before x yield Negation(Negation(x)). These unary nodes carry no
      // TextRange.
      if (this.MatchComparisonExpression(out expression)) {
        for (; negationCount > 0; negationCount--)
          expression = new UnaryExpression(operatorType, expression);
        return true;
      }
      return false;
    }

    // MatchConjunctionExpression
    protected virtual bool MatchConjunctionExpression(out Expression expression) {
      // Captured before the first operand so that the ConditionalAnd range covers both sides.
      int startOffset = this.LookAheadToken.StartOffset;
      if (!MatchNegationExpression(out expression)) {
        return false;
      }

      // Tokens 41 and 42 both produce OperatorType.ConditionalAnd; the tree keeps no record of
      // which one appeared.
      while (this.TokenIs(this.LookAheadToken, 41) || this.TokenIs(this.LookAheadToken, 42)) {
        if (this.TokenIs(this.LookAheadToken, 41)) {
          if (!this.Match(41))
            return false;
        }
        else if (this.TokenIs(this.LookAheadToken, 42)) {
          if (!this.Match(42))
            return false;
        }
        else {
          return false;
        }

        Expression expression2;
        // Recursing into this level makes the right side absorb the rest of the conjunction chain,
        // so a, b, c joined by these tokens nest as a op (b op c).
        if (!MatchConjunctionExpression(out expression2)) {
          return false;
        }

        // Create a binary expression
        expression = new BinaryExpression(OperatorType.ConditionalAnd, expression, expression2, new TextRange(startOffset, this.Token.EndOffset));
      }
      return true;
    }
    
    // MatchInclusiveDisjunctionExpression
    protected virtual bool MatchInclusiveDisjunctionExpression(out Expression expression) {
      // Works the same way as the conjunction level, one step looser, with its operands parsed
      // through MatchConjunctionExpression.
      int startOffset = this.LookAheadToken.StartOffset;
      if (!MatchConjunctionExpression(out expression)) {
        return false;
      }

      // Tokens 143 and 144 both map to OperatorType.ConditionalOr.
      while (this.TokenIs(this.LookAheadToken, 143) || this.TokenIs(this.LookAheadToken, 144)) {
        if (this.TokenIs(this.LookAheadToken, 143)) {
          if (!this.Match(143))
            return false;
        }
        else if (this.TokenIs(this.LookAheadToken, 144)) {
          if (!this.Match(144))
            return false;
        }
        else {
          return false;
        }

        Expression expression2;
        if (!MatchInclusiveDisjunctionExpression(out expression2)) {
          return false;
        }

        // Create a binary expression
        expression = new BinaryExpression(OperatorType.ConditionalOr, expression, expression2, new TextRange(startOffset, this.Token.EndOffset));
      }
      return true;
    }
    
    // MatchExclusiveDisjunctionExpression
    protected virtual bool MatchExclusiveDisjunctionExpression(out Expression expression) {
      int startOffset = this.LookAheadToken.StartOffset;
      if (!MatchInclusiveDisjunctionExpression(out expression)) {
        return false;
      }

      // Token 195 is the only operator at this level. Its operands come from the inclusive
      // disjunction level, which therefore binds tighter.
      while (this.TokenIs(this.LookAheadToken, 195)) {
        if (!this.Match(195))
          return false;

        Expression expression2;
        // Recursion makes the chain right-nested, as in the other binary levels.
        if (!MatchExclusiveDisjunctionExpression(out expression2)) {
          return false;
        }

        // Create a binary expression
        expression = new BinaryExpression(OperatorType.ExclusiveOr, expression, expression2, new TextRange(startOffset, this.Token.EndOffset));
      }
      return true;
    }
    
    // MatchShiftOperatorExpression
    protected virtual bool MatchShiftOperatorExpression(out Expression expression) {
      int startOffset = this.LookAheadToken.StartOffset;
      if (!MatchConcatenationOperatorExpression(out expression)) {
        return false;
      }
      // Token 226 is << and 227 is >>, as the comments on the branches say. Operands come from
      // MatchConcatenationOperatorExpression, so concatenation binds tighter than shifting.
      while (this.TokenIs(this.LookAheadToken, 226) || this.TokenIs(this.LookAheadToken, 227)) {
        Expression expression2;
        OperatorType operatorType = OperatorType.None;
        if (this.TokenIs(this.LookAheadToken, 226)) { // <<
          if (!this.Match(226))
            return false;
          operatorType = OperatorType.LeftShift;
        }
        else if (this.TokenIs(this.LookAheadToken, 227)) { // >>
          if (!this.Match(227))
            return false;
          operatorType = OperatorType.RightShift;
        }
        else
          return false;
        // Recursing at the same level nests a << b >> c as a << (b >> c).
        if (!MatchShiftOperatorExpression(out expression2))
          return false;
        expression = new BinaryExpression(operatorType, expression, expression2, new TextRange(startOffset, this.Token.EndOffset));
      }
      return true;
    }

    // MatchLambdaExpression
    protected virtual bool MatchLambdaExpression(out Expression expression) {
      // The out parameter is cleared first so that every early false return leaves it null.
      expression = null;
      int startOffset = this.LookAheadToken.StartOffset;
      AstNodeList leftValues = null;
      if (!this.Match(96))
        return false;
      // The parenthesised parameter part is optional, and inside it the parameter list is matched
      // only when the lookahead is in set 17. Empty parentheses therefore leave leftValues null.
      if (this.TokenIs(this.LookAheadToken, 199)) {
        if (!this.Match(199))
          return false;
        if (this.IsInMultiMatchSet(17, this.LookAheadToken) && !this.MatchParameterList(null, out leftValues))
          return false;
        if (!this.Match(200))
          return false;
      }
      Expression lambdaBody;
      // The body is parsed as a full expression and wrapped in a StatementExpression.
      bool matched = this.MatchExpression(out lambdaBody);
      // The lambda node is built even when the body failed to match, so a caller that sees false
      // can still receive a partial node.
      expression = new LambdaExpression(new StatementExpression(lambdaBody), new TextRange(startOffset, this.Token.EndOffset));
      if (leftValues != null)
        ((LambdaExpression)expression).Parameters.AddRange(leftValues.ToArray());
      // The result reflects only whether the body matched, since the earlier token failures have
      // already returned.
      return matched;
    }
    
    // MatchNewExpression
    protected virtual bool MatchNewExpression(out Expression expression, bool omitNew) {
      // Type, arguments and initializer all start null and stay so for any part that is absent
      // from the source.
      expression = null;
      int startOffset = this.LookAheadToken.StartOffset;
      TypeReference type = null;
      AstNodeList arguments = null;
      ObjectCollectionInitializerExpression initializerExpression = null;
      if (!this.Match(131))
        return false;

      if (this.IsInMultiMatchSet(31, this.LookAheadToken)) {
        // Constructor arguments are read between tokens 199 and 200. When omitNew is set and array
        // bounds with an initializer follow, that step is skipped so that the array branch can
        // consume token 199 instead.
        if (!this.MatchNonArrayTypeName(out type, false))
          return false;

        //Ctor
        if ((!omitNew || !this.IsArrayBoundsWithInitializerAhead()) && this.TokenIs(this.LookAheadToken, 199)) {
          if (!this.Match(199))
            return false;
          // An argument list is parsed only when one of these lookahead checks suggests an
          // argument. Otherwise the parentheses are matched as empty and arguments stays null.
          if (this.IsInMultiMatchSet(24, this.LookAheadToken) || this.IsKeywordAhead() || this.IsMemberAccessAhead(true) || this.IsIfOperatorAhead() ||
              (this.TokenIs(this.LookAheadToken, new int[] { 22, 28 }) && !this.TokenIs(this.GetLookAheadToken(2), new int[] { 205, 200 }))) {
            if (!this.MatchArgumentList(out arguments))
              return false;
          }
          if (!this.Match(200))
            return false;
        }
      }

      //Is this something that could be array initialization?
      if (omitNew && type != null) {
        // This array branch runs only when omitNew is true and a type was parsed. It needs the
        // size modifier and an element initializer both to succeed.
        int[] ranks = null;
        Expression arrayInitializer = null;
        //Check for array bounds.
        if (this.TokenIs(this.LookAheadToken, 199)) {
          if (!this.MatchArraySizeInitializationModifier(out ranks))
            return false;
          
          //Check for array initialization.
          if (!this.MatchArrayElementInitializer(out arrayInitializer)) {
            return false;
          }
          // The ranks are stored on the TypeReference itself, and the node is marked IsArray. It
          // returns at once, so no object initializer is looked for afterwards.
          expression = new ObjectCreationExpression(type, new TextRange(startOffset, this.Token.EndOffset));
          ((ObjectCreationExpression)expression).IsArray = true;
          type.ArrayRanks = ranks;
          ((ObjectCreationExpression)expression).Initializer = (ObjectCollectionInitializerExpression)arrayInitializer;
          return true;
        }
      }

      //Object initializer?
      if (this.TokenIs(this.LookAheadToken, 192)) {
        // The object initializer opens with tokens 192 and 201 and then needs at least one field
        // initializer.
        AstNodeList children = new AstNodeList(null);
        int startOffset2 = base.LookAheadToken.StartOffset;
        if (!Match(192))
          return false;
        if (!Match(201))
          return false;

        Expression fieldInitializer;
        if (!MatchFieldInitializer(out fieldInitializer))
          return false;
        children.Add(fieldInitializer);
        // Token 205 separates further field initializers. Each one is collected in order into
        // children.
        while (this.TokenIs(this.LookAheadToken, 205)) {
          if (!Match(205))
            return false;
          if (!MatchFieldInitializer(out fieldInitializer))
            return false;
          children.Add(fieldInitializer);
        }

        // Match the closing curly brace
        if (!Match(202))
          return false;

        // The initializer's range starts at token 192, not at the New token.
        initializerExpression = new ObjectCollectionInitializerExpression(new TextRange(startOffset2, this.Token.EndOffset));
        initializerExpression.Initializers.AddRange(children.ToArray());
        // When no type name was given, a TypeReference named "Implicit" is created, spanning the
        // initializer.
        if (type == null)
          type = new TypeReference("Implicit", initializerExpression.TextRange);
      }
      expression = new ObjectCreationExpression(type, new TextRange(startOffset, this.Token.EndOffset));
      // Arguments are copied in only when a non-empty argument list was parsed. Initializer may
      // stay null.
      if (arguments != null)
        ((ObjectCreationExpression)expression).Arguments.AddRange(arguments.ToArray());
      ((ObjectCreationExpression)expression).Initializer = initializerExpression;
      return true;
    }

    // MatchFieldInitializer
    protected virtual bool MatchFieldInitializer(out Expression expression) {
      // Expression is set to null first so that every false return leaves it null.
      expression = null;
      SimpleName name;
      int startOffset = this.LookAheadToken.StartOffset;
      // When token 206 follows the current identifier, the parser first advances one token before
      // trying to match 206.
      if (this.IsTokenAfterIdentifier(206))
        AdvanceToNext();
      // Only an initializer that starts with token 206 is accepted. Without it the method returns
      // false having consumed nothing further.
      if (this.Match(206)) {
        QualifiedIdentifier identifier;
        if (!this.MatchIdentifierOrKeyword(out identifier))
          return false;
        name = new SimpleName(identifier.Text, identifier.TextRange);
        // Token 221, which the comparison code marks as =, must separate the name from its value.
        if (!this.Match(221))
          return false;
        Expression lhs;
        if (!this.MatchExpression(out lhs))
          return false;
        // An AssignmentExpression with OperatorType.None is built, with the SimpleName as its
        // target. The variable lhs holds the value being assigned.
        expression = new AssignmentExpression(OperatorType.None, name , lhs, new TextRange(startOffset, this.Token.EndOffset));
        return true;
      }
      return false;
    }
  }
}
