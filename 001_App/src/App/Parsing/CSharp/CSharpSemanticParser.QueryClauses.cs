/*
 * Parses the clauses of a C# query expression body into AST operator nodes, using one token of
 * lookahead to pick each clause. MatchQueryBody loops over the optional from, let, where, join and
 * orderby clauses, then requires a closing select or group clause, and appends every node it
 * builds to a caller-supplied list. Each clause method takes its start offset from the lookahead
 * before consuming its keyword and its end offset from the last consumed token once the clause
 * succeeds. When a select or group clause carries a continuation, MatchQueryBody calls itself so
 * that the following clauses land in the same list.
 */
using System.Linq;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;

namespace App.Parsing.CSharp
{
  /// <summary>
  /// Provides a <see cref="RecursiveDescentSemanticParser"/> implementation that
  /// generates the .NET language AST.
  /// </summary>
  internal partial class CSharpSemanticParser : RecursiveDescentSemanticParser
  {
    /// <summary>
    /// Token IDs used by the query expression rules.
    /// </summary>
    private static class QueryTokenId
    {
      /// <summary>
      /// The clause methods compare the lookahead with these IDs through TokenIs and consume them
      /// through Match, so each keyword or punctuator is named here once instead of repeating the
      /// literal number.
      /// </summary>
      public const int Ascending = 19;
      public const int By = 22;
      public const int Descending = 23;
      public const int EqualsKeyword = 24;
      public const int From = 25;
      public const int Group = 26;
      public const int Into = 27;
      public const int Join = 28;
      public const int Let = 29;
      public const int On = 30;
      public const int OrderBy = 31;
      public const int Select = 32;
      public const int Where = 33;
      public const int Comma = 129;
      public const int Assignment = 143;
    }

    /// <summary>
    /// Adds nodes in source order and returns false on the first clause that fails, leaving any
    /// nodes already added in the list. A body with no select or group clause fails even when every
    /// earlier clause matched.
    /// </summary>
    protected virtual bool MatchQueryBody(IAstNodeList nodes)
    {
      AstNode node;
      bool done = false;

      // The loop runs while the lookahead is in multi-match set 36, and the chain below picks one
      // clause per pass.
      while (this.IsInMultiMatchSet(36, this.LookAheadToken))
      {
        // A lookahead that is in the set but is none of the five clause keywords ends the whole
        // match with false rather than leaving the loop.
        if (this.TokenIs(this.LookAheadToken, QueryTokenId.From))
        {
          if (!MatchFromClause(out node)) return false;
          nodes.Add(node);
        }
        else if (this.TokenIs(this.LookAheadToken, QueryTokenId.Let))
        {
          if (!MatchLetClause(out node)) return false;
          nodes.Add(node);
        }
        else if (this.TokenIs(this.LookAheadToken, QueryTokenId.Where))
        {
          if (!MatchWhereClause(out node)) return false;
          nodes.Add(node);
        }
        else if (this.TokenIs(this.LookAheadToken, QueryTokenId.Join))
        {
          if (!MatchJoinClause(out node)) return false;
          nodes.Add(node);
        }
        else if (this.TokenIs(this.LookAheadToken, QueryTokenId.OrderBy))
        {
          if (!MatchOrderByClause(out node)) return false;
          nodes.Add(node);
        }
        else
          return false;
      }

      // Only select or group may end the body, and each sets done to say whether a continuation
      // follows.
      if (this.TokenIs(this.LookAheadToken, QueryTokenId.Select))
      {
        if (!MatchSelectClause(out node)) return false;
        nodes.Add(node);
        // MatchSelectClause always adds one declarator, whose Name stays null unless an into
        // identifier was parsed. For example, select x into y sets done to true, while plain
        // select x leaves it false.
        if ((node as SelectQueryOperator).VariableDeclarators.Count > 0)
        {
          VariableDeclarator variable = (VariableDeclarator)((SelectQueryOperator)node).VariableDeclarators[0];
          done = variable.Name != null;
        }
      }
      else if (this.TokenIs(this.LookAheadToken, QueryTokenId.Group))
      {
        if (!MatchGroupClause(out node)) return false;
        nodes.Add(node);
        // For group, a filled TargetExpressions list marks the into continuation, since
        // MatchGroupClause adds to it only in its into branch.
        done = (node as GroupQueryOperator).TargetExpressions.Count > 0;
      }
      else
        return false;

      if (done)
      {
        // The recursive call appends to the same list, so a continuation's clauses follow the
        // select or group node that introduced them.
        if (!MatchQueryBody(nodes)) return false;
      }
      return true;
    }

    /// <summary>
    /// Matches a <c>let</c> clause.
    /// </summary>
    /// <param name="node">The resulting node.</param>
    /// <returns><c>true</c> if it could be matched; otherwise, <c>false</c>.</returns>
    protected virtual bool MatchLetClause(out AstNode node)
    {
      node = new LetQueryOperator();
      // The start offset is read before Match consumes the let keyword, so the node's range
      // includes the keyword.
      node.StartOffset = this.LookAheadToken.StartOffset;

      if (!this.Match(QueryTokenId.Let)) return false;

      QualifiedIdentifier identifier;
      VariableDeclarator variable;
      Expression expression;

      // The type reference is positioned at the identifier's start, because the lookahead after
      // let is the range variable's name.
      TypeReference typeReference = new TypeReference(StringDecoder.ep(""), new TextRange(this.LookAheadToken.StartOffset));
      if (!MatchIdentifier(out identifier)) return false;
      // The declarator pairs the identifier with its initializer; Initializer is filled only after
      // the assignment token and expression also match.
      variable = new VariableDeclarator(typeReference, identifier, false, true);

      if (!this.Match(QueryTokenId.Assignment)) return false;
      if (!MatchExpression(out expression)) return false;
      variable.Initializer = expression;

      (node as LetQueryOperator).VariableDeclarators.Add(variable);

      // Token is the last consumed token here, so the range ends where the initializer expression
      // ends.
      node.EndOffset = this.Token.EndOffset;
      return true;
    }

    /// <summary>
    /// Matches a <c>where</c> clause.
    /// </summary>
    /// <param name="node">The resulting node.</param>
    /// <returns><c>true</c> if it could be matched; otherwise, <c>false</c>.</returns>
    protected virtual bool MatchWhereClause(out AstNode node)
    {
      node = new WhereQueryOperator();
      node.StartOffset = this.LookAheadToken.StartOffset;

      if (!this.Match(QueryTokenId.Where)) return false;

      Expression expression;
      // The condition is any expression; this parser does not check that it is boolean.
      if (!MatchExpression(out expression)) return false;
      (node as WhereQueryOperator).Condition = expression;

      node.EndOffset = this.Token.EndOffset;
      return true;
    }

    /// <summary>
    /// Matches a <c>join</c> clause.
    /// </summary>
    /// <param name="node">The resulting node.</param>
    /// <returns><c>true</c> if it could be matched; otherwise, <c>false</c>.</returns>
    protected virtual bool MatchJoinClause(out AstNode node)
    {
      node = new JoinQueryOperator();
      node.StartOffset = this.LookAheadToken.StartOffset;

      CollectionRangeVariableDeclaration declaration = null;
      Expression expression;
      // A join always gets exactly one condition, made of a left and a right expression around the
      // equals keyword.
      JoinCondition condition = new JoinCondition();

      if (!this.Match(QueryTokenId.Join)) return false;

      if (!MatchCollectionRangeVariableDeclaration(out declaration)) return false;

      (node as JoinQueryOperator).CollectionRangeVariableDeclaration = declaration;

      if (!this.Match(QueryTokenId.On)) return false;

      // The condition's range starts after the on keyword and ends with the right-hand expression,
      // so it excludes both on and equals.
      condition.StartOffset = this.LookAheadToken.StartOffset;

      if (!MatchExpression(out expression)) return false;
      condition.LeftConditionExpression = expression;

      if (!this.Match(QueryTokenId.EqualsKeyword)) return false;

      if (!MatchExpression(out expression)) return false;
      condition.RightConditionExpression = expression;

      condition.EndOffset = this.Token.EndOffset;
      (node as JoinQueryOperator).Conditions.Add(condition);

      if (this.TokenIs(this.LookAheadToken, QueryTokenId.Into))
      {
        if (!this.Match(QueryTokenId.Into)) return false;

        QualifiedIdentifier identifier;
        // The into name is stored as a SimpleName built from the identifier's text and range, not
        // as a declarator.
        if (!MatchIdentifier(out identifier)) return false;
        (node as JoinQueryOperator).TargetExpressions.Add(new SimpleName(identifier.Text, identifier.TextRange));
      }

      node.EndOffset = this.Token.EndOffset;
      return true;
    }

    /// <summary>
    /// Matches a <c>orderby</c> clause.
    /// </summary>
    /// <param name="node">The resulting node.</param>
    /// <returns><c>true</c> if it could be matched; otherwise, <c>false</c>.</returns>
    protected virtual bool MatchOrderByClause(out AstNode node)
    {
      node = new OrderByQueryOperator();
      node.StartOffset = this.LookAheadToken.StartOffset;

      if (!this.Match(QueryTokenId.OrderBy)) return false;
      Ordering ordering;

      // At least one ordering is required; the loop below adds one more for each comma, so a, b, c
      // yields three Ordering entries.
      if (!MatchOrdering(out ordering)) return false;
      (node as OrderByQueryOperator).Orderings.Add(ordering);

      while (this.TokenIs(this.LookAheadToken, QueryTokenId.Comma))
      {
        if (!this.Match(QueryTokenId.Comma)) return false;
        if (!MatchOrdering(out ordering)) return false;
        (node as OrderByQueryOperator).Orderings.Add(ordering);
      }

      node.EndOffset = this.Token.EndOffset;
      return true;
    }

    /// <summary>
    /// Matches an order.
    /// </summary>
    /// <param name="ordering">The resulting ordering.</param>
    /// <returns><c>true</c> if it could be matched; otherwise, <c>false</c>.</returns>
    protected virtual bool MatchOrdering(out Ordering ordering)
    {
      ordering = new Ordering();
      ordering.StartOffset = this.LookAheadToken.StartOffset;

      Expression expression;
      if (!MatchExpression(out expression)) return false;
      ordering.Expression = expression;

      // Direction is set only when an ascending or descending keyword follows the expression;
      // without one, the property keeps whatever value Ordering starts with.
      if (this.TokenIs(this.LookAheadToken, QueryTokenId.Ascending))
      {
        if (!this.Match(QueryTokenId.Ascending)) return false;
        ordering.Direction = OrderingDirection.Ascending;
      }
      else if (this.TokenIs(this.LookAheadToken, QueryTokenId.Descending))
      {
        if (!this.Match(QueryTokenId.Descending)) return false;
        ordering.Direction = OrderingDirection.Descending;
      }

      // The ordering's range covers the direction keyword when one was consumed, and otherwise
      // ends with the expression.
      ordering.EndOffset = this.Token.EndOffset;
      return true;
    }

    /// <summary>
    /// Matches a select clause.
    /// </summary>
    /// <param name="node">The resulting node.</param>
    /// <returns><c>true</c> if it could be matched; otherwise, <c>false</c>.</returns>
    protected virtual bool MatchSelectClause(out AstNode node)
    {
      node = new SelectQueryOperator();
      node.StartOffset = this.LookAheadToken.StartOffset;

      if (!this.Match(QueryTokenId.Select)) return false;

      Expression expression;
      TypeReference typeReference = new TypeReference(StringDecoder.ep(""), new TextRange(this.LookAheadToken.StartOffset));
      // The declarator starts with a null name, and MatchQueryBody reads that null to decide that
      // no continuation follows.
      VariableDeclarator variable = new VariableDeclarator(typeReference, null, false, true);
      if (!MatchExpression(out expression)) return false;
      variable.Initializer = expression;

      (node as SelectQueryOperator).VariableDeclarators.Add(variable);

      // With into, the identifier becomes the declarator's name, and the declarator's range is
      // narrowed to that identifier.
      if (this.TokenIs(this.LookAheadToken, QueryTokenId.Into))
      {
        if (!this.Match(QueryTokenId.Into)) return false;

        QualifiedIdentifier identifier;
        if (!MatchIdentifier(out identifier)) return false;
        variable.Name = identifier;
        variable.TextRange = identifier.TextRange;
      }

      node.EndOffset = this.Token.EndOffset;
      return true;
    }

    /// <summary>
    /// Matches a <c>group</c> clause.
    /// </summary>
    /// <param name="node">The resulting node.</param>
    /// <returns><c>true</c> if it could be matched; otherwise, <c>false</c>.</returns>
    protected virtual bool MatchGroupClause(out AstNode node)
    {
      node = new GroupQueryOperator();
      node.StartOffset = this.LookAheadToken.StartOffset;

      if (!this.Match(QueryTokenId.Group)) return false;

      Expression expression;
      // Each part of the group clause gets its own declarator with a fresh type reference placed
      // at that part's first token.
      TypeReference typeReference = new TypeReference(StringDecoder.ep(""), new TextRange(this.LookAheadToken.StartOffset));
      VariableDeclarator variable = new VariableDeclarator(typeReference, null, false, true);
      if (!MatchExpression(out expression)) return false;
      variable.Initializer = expression;

      (node as GroupQueryOperator).Groupings.Add(variable);

      // The by keyword is required, so a group clause without a key expression fails after the
      // grouped element has already been added to Groupings.
      if (!this.Match(QueryTokenId.By)) return false;

      typeReference = new TypeReference(StringDecoder.ep(""), new TextRange(this.LookAheadToken.StartOffset));
      variable = new VariableDeclarator(typeReference, null, false, true);
      if (!MatchExpression(out expression)) return false;
      variable.Initializer = expression;

      (node as GroupQueryOperator).GroupBys.Add(variable);

      // In the into branch an expression is parsed, not an identifier, and its declarator goes
      // into TargetExpressions. MatchQueryBody counts that list to detect a continuation.
      if (this.TokenIs(this.LookAheadToken, QueryTokenId.Into))
      {
        if (!this.Match(QueryTokenId.Into)) return false;

        typeReference = new TypeReference(StringDecoder.ep(""), new TextRange(this.LookAheadToken.StartOffset));
        variable = new VariableDeclarator(typeReference, null, false, true);
        if (!MatchExpression(out expression)) return false;
        variable.Initializer = expression;

        (node as GroupQueryOperator).TargetExpressions.Add(variable);
      }

      // The end offset comes from the last consumed token, so it covers the into part when one is
      // present.
      node.EndOffset = this.Token.EndOffset;
      return true;
    }

    /// <summary>
    /// Exposes queryMultiMatchSets through the base class's MultiMatchSets property.
    /// </summary>
    protected override bool[,] MultiMatchSets { get { return queryMultiMatchSets; } }
  }
}
