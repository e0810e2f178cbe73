/*
 * Recursive-descent matching for query expressions, building query AST nodes from the token
 * stream. MatchQueryExpression requires one of two leading operators, then loops through
 * MatchQueryOperator. MatchQueryOperator dispatches on the lookahead token to one matcher per
 * operator kind. Each matcher records its start offset from the lookahead before consuming
 * anything. It sets its end offset from Token once its last Match succeeds. On failure every
 * matcher returns false at once, and the out value may still hold a partly filled node, so callers
 * must check the result before using it.
 */
namespace App.DotNetParsing
{
	using QuaneniaSoftware.SyntaxEditor;
	using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
	using QuaneniaSoftware.SyntaxEditor.ParserGenerator;

	internal partial class VisualBasicSemanticParser : RecursiveDescentSemanticParser
	{
		protected virtual bool MatchQueryExpression(out Expression queryExpression)
		{
			// The node is created before any token is consumed so its start can be taken from the
			// lookahead. On a false return the caller still receives this partly filled node.
			queryExpression = new QueryExpression();
			queryExpression.StartOffset = LookAheadToken.StartOffset;
			AstNode queryOperator;
			
			// Only the two openers handled by MatchFromQueryOperator (token 28) and
			// MatchAggregateQueryOperator (token 22) may begin a query. Any other lookahead fails
			// without consuming a token.
			if (TokenIs(LookAheadToken, 28))
			{
				if (MatchFromQueryOperator(out queryOperator))
					((QueryExpression)queryExpression).QueryOperators.Add(queryOperator);
				else
					return false;
			}
			else if (TokenIs(LookAheadToken, 22))
			{
				if (MatchAggregateQueryOperator(out queryOperator))
					((QueryExpression)queryExpression).QueryOperators.Add(queryOperator);
				else
					return false;
			}
			else
				return false;
		
			// Later operators are taken while the lookahead is in multi-match set 33 or starts the
			// pair 29,31. The pair test lets a group join continue the query. A sub-match failure
			// aborts the whole expression, so one bad clause makes the entire query fail.
			while (IsInMultiMatchSet(33, LookAheadToken) || IsTokenPairAhead(29, 31))
			{
				if (MatchQueryOperator(out queryOperator))
					((QueryExpression)queryExpression).QueryOperators.Add(queryOperator);
				else
					return false;
			}
			
			// Token.EndOffset is read after the last operator matched, so the span covers the
			// whole operator chain.
			queryExpression.EndOffset = Token.EndOffset;
			return true;
		}
		
		/// <summary>Matches the query operator.</summary>
		/// <param name="queryOperator">The resulting query operator.</param>
		/// <returns>An indication of whether the match was successful.</returns>
		protected virtual bool MatchQueryOperator(out AstNode queryOperator)
		{
			// The null here only survives when no branch applies. Each branch's matcher overwrites
			// the out value, even on failure.
			queryOperator = null;
			
			if (TokenIs(LookAheadToken, 28))
			{
				if (MatchFromQueryOperator(out queryOperator))
					return true;
				else
					return false;
			}
			else if (TokenIs(LookAheadToken, 22))
			{
				if (MatchAggregateQueryOperator(out queryOperator))
					return true;
				else
					return false;
			}
			else if (TokenIs(LookAheadToken, 162))
			{
				if (MatchSelectQueryOperator(out queryOperator))
					return true;
				else
					return false;
			}
			else if (TokenIs(LookAheadToken, 26))
			{
				if (MatchDistinctQueryOperator(out queryOperator))
					return true;
				else
					return false;
			}
			else if (TokenIs(LookAheadToken, 35))
			{
				if (MatchWhereQueryOperator(out queryOperator))
					return true;
				else
					return false;
			}
			else if (TokenIs(LookAheadToken, 32))
			{
				if (MatchOrderByQueryOperator(out queryOperator))
					return true;
				else
					return false;
			}
			else if (TokenIs(LookAheadToken, 33) || TokenIs(LookAheadToken, 34))
			{
				if (MatchPartitionQueryOperator(out queryOperator))
					return true;
				else
					return false;
			}
			else if (TokenIs(LookAheadToken, 116))
			{
				if (MatchLetQueryOperator(out queryOperator))
					return true;
				else
					return false;
			}
			else if (TokenIs(LookAheadToken, 29) && !IsTokenPairAhead(29, 31))
			{
				if (MatchGroupByQueryOperator(out queryOperator))
					return true;
				else
					return false;
			}
			else if (TokenIs(LookAheadToken, 31))
			{
				if (MatchJoinQueryOperator(out queryOperator))
					return true;
				else
					return false;
			}
			else if (IsTokenPairAhead(29, 31))
			{
				if (MatchGroupJoinQueryOperator(out queryOperator))
					return true;
				else
					return false;
			}
			else
				return false;
		}
		
		/// <summary>Matches the collection range variable declaration.</summary>
		/// <param name="collectionRangeVariableDeclaration">The collection range variable declaration to match.</param>
		/// <returns>An indication of whether the match was successful.</returns>
		protected virtual bool MatchCollectionRangeVariableDeclaration(out CollectionRangeVariableDeclaration collectionRangeVariableDeclaration)
		{
			// The declaration is the identifier with an optional type after token 43, then token
			// 108 and a source expression. All three checks are required except the type.
			collectionRangeVariableDeclaration = new CollectionRangeVariableDeclaration();
			collectionRangeVariableDeclaration.StartOffset = LookAheadToken.StartOffset;
			QualifiedIdentifier identifier;
			// This placeholder type is an empty name positioned at the lookahead start. It is used
			// when no type follows the identifier, so the declarator always receives a non-null
			// type reference.
			TypeReference typeReference = new TypeReference(string.Empty, new TextRange(LookAheadToken.StartOffset));
			
			if (MatchNonQueryIdentifier(out identifier))
			{
				if (TokenIs(LookAheadToken, 43))
				{
					// Once token 43 is seen, a type name must follow; a missing type fails the
					// whole declaration rather than falling back to the placeholder.
					if (!Match(43) || !MatchTypeName(out typeReference, false))
						return false;
				}
				
				// The declarator is built before the source is parsed, so it exists on the node
				// even if matching the source then fails.
				collectionRangeVariableDeclaration.VariableDeclarator = new VariableDeclarator(typeReference, identifier, false, true);
				
				if (Match(108))
				{
					Expression source;
					
					if (MatchExpression(out source))
						collectionRangeVariableDeclaration.Source = source;
					else
						return false;
				}
				else
					return false;
			}
			else
				return false;
		
			collectionRangeVariableDeclaration.EndOffset = Token.EndOffset;
			return true;
		}
		
		/// <summary>Matches the expression range variable declaration.</summary>
		/// <param name="variableDeclarator">The variable declarator to match.</param>
		/// <returns>An indication of whether the match was successful.</returns>
		protected virtual bool MatchExpressionRangeVariableDeclaration(out VariableDeclarator variableDeclarator)
		{
			variableDeclarator = null;
			QualifiedIdentifier identifier = null;
			TypeReference typeReference = new TypeReference(string.Empty, new TextRange(LookAheadToken.StartOffset));
			Expression initializer;
			int startOffset = LookAheadToken.StartOffset;
			
			// The identifier form is chosen only when token 43 or 221 follows an identifier. For
			// example, with lookahead "x 221 y+1", identifier x is matched, the placeholder type
			// is kept, 221 is consumed, and "y+1" becomes the initializer. With "y+1" alone, the
			// identifier stays null and the whole text is the initializer.
			if (IsTokenAfterIdentifier(43) || IsTokenAfterIdentifier(221))
			{
				if (!MatchNonQueryIdentifier(out identifier))
					return false;
				
				if (TokenIs(LookAheadToken, 43))
				{
					if (!Match(43) || !MatchTypeName(out typeReference, false))
						return false;
				}
				
				// In the named form token 221 is mandatory, even after a type was given.
				if (!Match(221))
					return false;
			}
			
			variableDeclarator = new VariableDeclarator(typeReference, identifier, false, true);
			// startOffset was captured before the identifier was consumed, so the span includes
			// the name and type, not just the initializer.
			variableDeclarator.StartOffset = startOffset;
			
			if (MatchExpression(out initializer))
				variableDeclarator.Initializer = initializer;
			else
				return false;
		
			variableDeclarator.EndOffset = Token.EndOffset;
			return true;
		}
		
		/// <summary>Matches the from query operator.</summary>
		/// <param name="queryOperator">The resulting query operator.</param>
		/// <returns>An indication of whether the match was successful.</returns>
		protected virtual bool MatchFromQueryOperator(out AstNode queryOperator)
		{
			// A From operator holds one or more collection range declarations separated by token
			// 205. The first is required; each 205 must be followed by another declaration.
			queryOperator = new FromQueryOperator();
			queryOperator.StartOffset = LookAheadToken.StartOffset;
			CollectionRangeVariableDeclaration collectionRangeVariableDeclaration = null;
			
			if (Match(28))
			{
				if (MatchCollectionRangeVariableDeclaration(out collectionRangeVariableDeclaration))
					((FromQueryOperator)queryOperator).CollectionRangeVariableDeclarations.Add(collectionRangeVariableDeclaration);
				else
					return false;
		
				// The loop ends at the first lookahead that is not 205. Any trailing token is left
				// for MatchQueryExpression to inspect.
				while (TokenIs(LookAheadToken, 205))
				{
					if (Match(205))
					{
						if (MatchCollectionRangeVariableDeclaration(out collectionRangeVariableDeclaration))
							((FromQueryOperator)queryOperator).CollectionRangeVariableDeclarations.Add(collectionRangeVariableDeclaration);
						else
							return false;
					}
					else
						return false;
				}
			}
			else
				return false;
		
			queryOperator.EndOffset = Token.EndOffset;
			return true;
		}
		
		/// <summary>Matches the join query operator.</summary>
		/// <param name="queryOperator">The resulting query operator.</param>
		/// <returns>An indication of whether the match was successful.</returns>
		protected virtual bool MatchJoinQueryOperator(out AstNode queryOperator)
		{
			// A join is one range declaration, an optional nested join, then token 139 and one or
			// more conditions separated by token 41.
			queryOperator = new JoinQueryOperator();
			queryOperator.StartOffset = LookAheadToken.StartOffset;
			CollectionRangeVariableDeclaration collectionRangeVariableDeclaration = null;
			
			if (Match(31))
			{
				if (MatchCollectionRangeVariableDeclaration(out collectionRangeVariableDeclaration))
					((JoinQueryOperator)queryOperator).CollectionRangeVariableDeclaration = collectionRangeVariableDeclaration;
				else
					return false;
		
				// A nested join is matched recursively before this join's own condition, so inner
				// conditions are consumed first. Example: "31 a 108 x 31 b 108 y 139 c1 139 c2"
				// nests b's join as ChildJoin with condition c1, then the outer join takes c2.
				if (TokenIs(LookAheadToken, 31))
				{
					AstNode childJoin;
					
					if (MatchJoinQueryOperator(out childJoin))
						((JoinQueryOperator)queryOperator).ChildJoin = (JoinQueryOperator)childJoin;
					else
						return false;
				}

				// Token 139 is required; a join without a condition list fails here even if its
				// declaration matched.
				if (Match(139))
				{
					JoinCondition joinCondition;
					
					if (MatchJoinCondition(out joinCondition))
						((JoinQueryOperator)queryOperator).Conditions.Add(joinCondition);
					else
						return false;
		
					while (TokenIs(LookAheadToken, 41))
					{
						if (Match(41))
						{
							if (MatchJoinCondition(out joinCondition))
								((JoinQueryOperator)queryOperator).Conditions.Add(joinCondition);
							else
								return false;
						}
						else
							return false;
					}
				}
				else
					return false;
			}
			else
				return false;
		
			queryOperator.EndOffset = Token.EndOffset;
			return true;
		}
		
		/// <summary>Matches the join condition.</summary>
		/// <param name="joinCondition">The resulting join condition.</param>
		/// <returns>An indication of whether the match was successful.</returns>
		protected virtual bool MatchJoinCondition(out JoinCondition joinCondition)
		{
			// A condition is exactly two expressions joined by token 27, stored as left and right
			// in source order.
			joinCondition = new JoinCondition();
			joinCondition.StartOffset = LookAheadToken.StartOffset;
			Expression expression;
			
			if (MatchExpression(out expression))
			{
				joinCondition.LeftConditionExpression = expression;
				
				if (Match(27))
				{
					if (MatchExpression(out expression))
						joinCondition.RightConditionExpression = expression;
					else
						return false;
				}
				else
					return false;
			}
			else
				return false;
		
			joinCondition.EndOffset = Token.EndOffset;
			return true;
		}
		
		/// <summary>Matches the let query operator.</summary>
		/// <param name="queryOperator">The resulting query operator.</param>
		/// <returns>An indication of whether the match was successful.</returns>
		protected virtual bool MatchLetQueryOperator(out AstNode queryOperator)
		{
			// Let and Select share the same shape. They take one or more expression range
			// declarations separated by token 205.
			queryOperator = new LetQueryOperator();
			queryOperator.StartOffset = LookAheadToken.StartOffset;
			
			if (Match(116))
			{
				VariableDeclarator variableDeclarator;
				
				// The declarators may be named or bare expressions, depending on the lookahead
				// test in MatchExpressionRangeVariableDeclaration.
				if (MatchExpressionRangeVariableDeclaration(out variableDeclarator))
					((LetQueryOperator)queryOperator).VariableDeclarators.Add(variableDeclarator);
				else
					return false;
		
				while (TokenIs(LookAheadToken, 205))
				{
					if (Match(205))
					{
						if (MatchExpressionRangeVariableDeclaration(out variableDeclarator))
							((LetQueryOperator)queryOperator).VariableDeclarators.Add(variableDeclarator);
						else
							return false;
					}
					else
						return false;
				}
			}
			else
				return false;
		
			queryOperator.EndOffset = Token.EndOffset;
			return true;
		}
		
		/// <summary>Matches the select query operator.</summary>
		/// <param name="queryOperator">The resulting query operator.</param>
		/// <returns>An indication of whether the match was successful.</returns>
		protected virtual bool MatchSelectQueryOperator(out AstNode queryOperator)
		{
			// Select builds its declarators the same way as Let. Only the keyword token (162) and
			// the node type differ.
			queryOperator = new SelectQueryOperator();
			queryOperator.StartOffset = LookAheadToken.StartOffset;
			
			if (Match(162))
			{
				VariableDeclarator variableDeclarator;
				
				if (MatchExpressionRangeVariableDeclaration(out variableDeclarator))
					((SelectQueryOperator)queryOperator).VariableDeclarators.Add(variableDeclarator);
				else
					return false;
		
				// Each 205 commits to another declarator; a separator followed by something that
				// is not an expression fails the operator.
				while (TokenIs(LookAheadToken, 205))
				{
					if (Match(205))
					{
						if (MatchExpressionRangeVariableDeclaration(out variableDeclarator))
							((SelectQueryOperator)queryOperator).VariableDeclarators.Add(variableDeclarator);
						else
							return false;
					}
					else
						return false;
				}
			}
			else
				return false;
		
			queryOperator.EndOffset = Token.EndOffset;
			return true;
		}
		
		/// <summary>Matches the distinct query operator.</summary>
		/// <param name="queryOperator">The resulting query operator.</param>
		/// <returns>An indication of whether the match was successful.</returns>
		protected virtual bool MatchDistinctQueryOperator(out AstNode queryOperator)
		{
			queryOperator = new DistinctQueryOperator();
			// The range is set from the lookahead before consuming it, so the node spans exactly
			// the single token matched below.
			queryOperator.TextRange = new TextRange(LookAheadToken.StartOffset, LookAheadToken.EndOffset);
			
			if (Match(26))
				return true;
			else
				return false;
		}
		
		/// <summary>Matches the where query operator.</summary>
		/// <param name="queryOperator">The resulting query operator.</param>
		/// <returns>An indication of whether the match was successful.</returns>
		protected virtual bool MatchWhereQueryOperator(out AstNode queryOperator)
		{
			// The condition expression is mandatory after token 35.
			queryOperator = new WhereQueryOperator();
			queryOperator.StartOffset = LookAheadToken.StartOffset;
			
			if (Match(35))
			{
				Expression condition;
				
				if (MatchExpression(out condition))
					((WhereQueryOperator)queryOperator).Condition = condition;
				else
					return false;
			}
			else
				return false;
		
			queryOperator.EndOffset = Token.EndOffset;
			return true;
		}
		
		/// <summary>Matches the partition query operator.</summary>
		/// <param name="queryOperator">The resulting query operator.</param>
		/// <returns>An indication of whether the match was successful.</returns>
		protected virtual bool MatchPartitionQueryOperator(out AstNode queryOperator)
		{
			// The node type is not known until after the optional token 190 is seen. So the out
			// value stays null until the expression matches, and a failure leaves it null.
			queryOperator = null;
			bool selectWhile = false;
			Expression expression;
			// The start is captured up front because no node exists yet to hold it.
			int startOffset = LookAheadToken.StartOffset;
			
			if (TokenIs(LookAheadToken, 33))
			{
				if (Match(33))
				{
					// Token 190 is consumed only when it is the lookahead. Its presence switches
					// the result to the While variant, such as SkipWhileQueryOperator in place of
					// SkipQueryOperator.
					if (TokenIs(LookAheadToken, 190) && Match(190))
						selectWhile = true;
				}
				else
					return false;
				
				if (MatchExpression(out expression))
				{
					if (selectWhile)
					{
						queryOperator = new SkipWhileQueryOperator();
						((SkipWhileQueryOperator)queryOperator).Expression = expression;
					}
					else
					{
						queryOperator = new SkipQueryOperator();
						((SkipQueryOperator)queryOperator).Expression = expression;
					}
				}
				else
					return false;
			}
			else if (TokenIs(LookAheadToken, 34))
			{
				// This mirrors the token 33 branch, producing TakeWhileQueryOperator or
				// TakeQueryOperator instead.
				if (Match(34))
				{
					if (TokenIs(LookAheadToken, 190) && Match(190))
						selectWhile = true;
				}
				else
					return false;
				
				if (MatchExpression(out expression))
				{
					if (selectWhile)
					{
						queryOperator = new TakeWhileQueryOperator();
						((TakeWhileQueryOperator)queryOperator).Expression = expression;
					}
					else
					{
						queryOperator = new TakeQueryOperator();
						((TakeQueryOperator)queryOperator).Expression = expression;
					}
				}
				else
					return false;
			}
			else
				return false;
			
			// The range runs from the captured start to the end of the expression's last token.
			if (queryOperator != null)
				queryOperator.TextRange = new TextRange(startOffset, Token.EndOffset);

			return true;
		}
		
		/// <summary>Matches the order by query operator.</summary>
		/// <param name="queryOperator">The resulting query operator.</param>
		/// <returns>An indication of whether the match was successful.</returns>
		protected virtual bool MatchOrderByQueryOperator(out AstNode queryOperator)
		{
			// Order-by needs tokens 32 and 24 in sequence, then one or more orderings separated by
			// token 205.
			queryOperator = new OrderByQueryOperator();
			queryOperator.StartOffset = LookAheadToken.StartOffset;
			
			if (Match(32))
			{
				if (Match(24))
				{
					Ordering ordering;
					
					if (MatchOrderExpression(out ordering))
						((OrderByQueryOperator)queryOperator).Orderings.Add(ordering);
					else
						return false;
		
					while (TokenIs(LookAheadToken, 205))
					{
						if (Match(205))
						{
							if (MatchOrderExpression(out ordering))
								((OrderByQueryOperator)queryOperator).Orderings.Add(ordering);
							else
								return false;
						}
						else
							return false;
					}
				}
				else
					return false;
			}
			else
				return false;
		
			queryOperator.EndOffset = Token.EndOffset;
			return true;
		}
		
		/// <summary>Matches the order expression.</summary>
		/// <param name="ordering">The resulting order.</param>
		/// <returns>An indication of whether the match was successful.</returns>
		protected virtual bool MatchOrderExpression(out Ordering ordering)
		{
			// An ordering is an expression with an optional direction token. Token 23 gives
			// Ascending and token 25 gives Descending.
			ordering = new Ordering();
			ordering.StartOffset = LookAheadToken.StartOffset;
			Expression expression;
			
			if (MatchExpression(out expression))
			{
				ordering.Expression = expression;
				
				// When neither token follows, no token is consumed and Direction keeps whatever
				// value the new Ordering had.
				if (TokenIs(LookAheadToken, 23) || TokenIs(LookAheadToken, 25))
				{
					if (TokenIs(LookAheadToken, 23))
					{
						if (Match(23))
							ordering.Direction = OrderingDirection.Ascending;
						else
							return false;
					}
					else if (TokenIs(LookAheadToken, 25))
					{
						if (Match(25))
							ordering.Direction = OrderingDirection.Descending;
						else
							return false;
					}
					else
						return false;
				}
			}
			else
				return false;
		
			// The end offset covers the direction token when one was matched, otherwise only the
			// expression.
			ordering.EndOffset = Token.EndOffset;
			return true;
		}
	}
}
