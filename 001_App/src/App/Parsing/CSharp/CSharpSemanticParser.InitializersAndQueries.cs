/*
 * Parses C# member and element initializers, anonymous object creation, implicitly typed array
 * creation and the first from clause of a query into SyntaxEditor .NET AST nodes. Each method
 * picks a branch by testing LookAheadToken, consumes tokens with the base parser's Match, reports
 * success through its bool result and hands its node back through an out parameter. Several
 * methods keep or build a partial node even when a nested match fails, so callers can still attach
 * what was read. Start offsets are read from the look-ahead before matching, and end offsets from
 * the last consumed Token afterwards.
 */
namespace App.Parsing.CSharp
{
	internal partial class CSharpSemanticParser : QuaneniaSoftware.SyntaxEditor.ParserGenerator.RecursiveDescentSemanticParser
	{
		protected virtual bool MatchMemberInitializer(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression)
		{
			expression = null;
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SimpleName name;
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression initializer;
			// Taken before the identifier is consumed so that the assignment's range covers the
			// name as well as the value.
			int startOffset = base.LookAheadToken.StartOffset;
			if (MatchSimpleIdentifier())
			{
				name = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SimpleName(base.TokenText, base.Token.TextRange);
				// Token 143 must follow the name; without it nothing is built and the caller sees
				// false.
				if (base.Match(143))
				{
					bool matched = true;
					// Any look-ahead that can begin an expression routes to MatchExpression, and
					// token 122 routes to the nested object or collection initializer. Any other
					// token fails at once, before initializer is read.
					if (base.TokenIs(base.LookAheadToken, 21) || base.IsInMultiMatchSet(0, base.LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart())
					{
						matched = MatchExpression(out initializer);
					}
					else if (base.TokenIs(base.LookAheadToken, 122))
					{
						matched = MatchObjectOrCollectionInitializer(out initializer);
					}
					else
					{
						return false;
					}
					// The assignment is built whenever a value node exists, even if its match
					// failed, so a partial initializer still lands in the tree while matched is
					// returned as false.
					if (initializer != null)
					{
						// For example, a name at offsets 10 to 13 whose value ends at offset 20
						// gives an assignment spanning 10 to 20.
						expression = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AssignmentExpression(default(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType), name, initializer, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, base.Token.EndOffset));
					}
					return matched;
				}
				return false;
			}
			return false;
		}

		protected virtual bool MatchElementInitializer(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression)
		{
			expression = null;
			// Unlike MatchMemberInitializer, this takes a non-assignment expression, so a plain
			// element cannot itself be an assignment.
			if (base.TokenIs(base.LookAheadToken, 21) || base.IsInMultiMatchSet(0, base.LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart())
			{
				if (!MatchNonAssignmentExpression(out expression))
				{
					return false;
				}
			}
			else if (base.TokenIs(base.LookAheadToken, 122))
			{
				// The node is created before token 122 is matched so that its start offset is the
				// position of that token.
				expression = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCollectionInitializerExpression();
				expression.StartOffset = base.LookAheadToken.StartOffset;
				if (!base.Match(122))
				{
					return false;
				}
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression element;
				bool matched = MatchExpression(out element);
				// An element is added even when its match failed, so the list keeps what was
				// parsed before the error.
				if (element != null)
				{
					((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCollectionInitializerExpression)expression).Initializers.Add(element);
				}
				if (!matched)
				{
					return false;
				}
				// Each token 129 introduces one more expression. For the sequence 122 E 129 E 129
				// E, the loop runs twice and the list holds three elements.
				while (base.TokenIs(base.LookAheadToken, 129))
				{
					if (!base.Match(129))
					{
						return false;
					}
					matched = MatchExpression(out element);
					if (element != null)
					{
						((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCollectionInitializerExpression)expression).Initializers.Add(element);
					}
					if (!matched)
					{
						return false;
					}
				}
				// The result of matching the closing 123 is not checked. The end offset is taken
				// from whatever token was consumed last, and the method still returns true.
				base.Match(123);
				expression.EndOffset = base.Token.EndOffset;
			}
			else
			{
				return false;
			}
			return true;
		}

		protected virtual bool MatchAnonymousObjectCreationExpression(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression)
		{
			expression = null;
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCollectionInitializerExpression initializer;
			int startOffset = base.LookAheadToken.StartOffset;
			// The range of token 79 is kept as the range of the type reference, because the
			// creation expression has no written type.
			QuaneniaSoftware.SyntaxEditor.TextRange newKeywordRange = base.LookAheadToken.TextRange;
			if (!base.Match(79))
			{
				return false;
			}
			bool matched = MatchAnonymousObjectInitializer(out initializer);
			// MatchAnonymousObjectInitializer creates its node whenever token 122 was matched, so
			// the expression is built in that case even if a declarator failed, and the failure is
			// still returned.
			if (matched || initializer != null)
			{
				expression = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCreationExpression(new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(StringDecoder.ep(""), newKeywordRange), new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, base.Token.EndOffset));
				((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCreationExpression)expression).Initializer = initializer;
				return matched;
			}
			return false;
		}

		protected virtual bool MatchAnonymousObjectInitializer(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCollectionInitializerExpression initializer)
		{
			initializer = null;
			QuaneniaSoftware.SyntaxEditor.AstNodeList declarators = new QuaneniaSoftware.SyntaxEditor.AstNodeList((QuaneniaSoftware.SyntaxEditor.IAstNode)null);
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression declarator;
			int startOffset = base.LookAheadToken.StartOffset;
			if (base.Match(122))
			{
				bool matched = true;
				if (base.TokenIs(base.LookAheadToken, 21) || base.IsInMultiMatchSet(14, base.LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart())
				{
					matched = MatchMemberDeclarator(out declarator);
					if (declarator != null)
					{
						declarators.Add(declarator);
					}
					// The loop stops on a 129 whose following token is 123, leaving that 129 to
					// the check below. For 122 D 129 D 129 123, two declarators are read and the
					// last 129 is consumed without starting a third.
					while (matched && base.TokenIs(base.LookAheadToken, 129) && !base.TokenIs(base.GetLookAheadToken(2), 123))
					{
						base.Match(129);
						matched = MatchMemberDeclarator(out declarator);
						if (declarator != null)
						{
							declarators.Add(declarator);
						}
					}
					if (matched && base.TokenIs(base.LookAheadToken, 129))
					{
						base.Match(129);
					}
				}
				// The closing 123 is matched only after a full success. On failure the node still
				// spans from token 122 to the last consumed token.
				if (matched)
				{
					base.Match(123);
				}
				initializer = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCollectionInitializerExpression(new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, base.Token.EndOffset));
				// Declarators are gathered in a separate list first, then copied into the node
				// once its range is known.
				initializer.Initializers.AddRange(declarators.ToArray());
				return matched;
			}
			return false;
		}

		protected virtual bool MatchMemberDeclarator(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression declarator)
		{
			declarator = null;
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression;
			if (MatchExpression(out expression))
			{
				// Each accepted form becomes an assignment with a simple name on its left. A bare
				// name x becomes x = x, and a member access a.b becomes b = a.b, named by its
				// member.
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SimpleName simpleName = expression as QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SimpleName;
				if (simpleName != null)
				{
					declarator = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AssignmentExpression(default(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType), simpleName, expression, expression.TextRange);
				}
				else
				{
					QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.MemberAccess memberAccess = expression as QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.MemberAccess;
					if (memberAccess != null)
					{
						declarator = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AssignmentExpression(default(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType), new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SimpleName(memberAccess.MemberName.Text, memberAccess.MemberName.TextRange), expression, expression.TextRange);
					}
					else
					{
						QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AssignmentExpression assignment = expression as QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AssignmentExpression;
						// An explicit assignment is kept as written only when its target is a
						// simple name. Any other target, and any other expression kind, reports an
						// error at the last token and fails.
						if (assignment != null)
						{
							QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SimpleName target = assignment.LeftExpression as QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SimpleName;
							if (target == null)
							{
								this.ReportSyntaxError(base.Token.TextRange, StringDecoder.ep(""));
								return false;
							}
							declarator = expression;
						}
						else
						{
							this.ReportSyntaxError(base.Token.TextRange, StringDecoder.ep(""));
							return false;
						}
					}
				}
				return true;
			}
			// On failure the partial expression is still returned, and callers add it when it is
			// not null.
			declarator = expression;
			return false;
		}

		protected virtual bool MatchImplicitlyTypedArrayCreationExpression(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression)
		{
			expression = null;
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression initializer;
			int startOffset = base.LookAheadToken.StartOffset;
			if (base.Match(79))
			{
				if (base.Match(124))
				{
					// Any number of 129 tokens may sit between 124 and 125. They are consumed but
					// not recorded in the node.
					while (base.TokenIs(base.LookAheadToken, 129))
					{
						if (!base.Match(129))
						{
							return false;
						}
					}
					if (base.Match(125))
					{
						if (MatchArrayInitializer(out initializer))
						{
							QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference elementType = null;
							QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference itemType = null;
							// The first item with a known type sets the element type. A later item
							// replaces it only when both type names equal the same decoded
							// constant. With no items, or with no typed item, elementType stays
							// null.
							foreach (QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression item in ((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCollectionInitializerExpression)initializer).Initializers)
							{
								itemType = GetTypeReferenceOrReport(item, true);
								if (elementType == null)
								{
									elementType = itemType;
								}
								else if (itemType != null && elementType.Name == StringDecoder.ep("") && itemType.Name == StringDecoder.ep(""))
								{
									elementType = itemType;
								}
							}
							// An initializer that yields no element type reports an error and
							// fails, so no array node is built.
							if (elementType == null)
							{
								this.ReportSyntaxError(base.Token.TextRange, StringDecoder.ep(""));
								return false;
							}
							expression = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCreationExpression(elementType);
							((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCreationExpression)expression).IsArray = true;
							((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCreationExpression)expression).IsImplicitlyTyped = true;
							expression.StartOffset = startOffset;
							expression.EndOffset = base.Token.EndOffset;
							((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCreationExpression)expression).Initializer = (QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCollectionInitializerExpression)initializer;
							return true;
						}
					}
				}
			}
			return false;
		}

		protected virtual bool MatchQueryExpression(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression)
		{
			// The node exists before the from clause is matched, so on failure the caller still
			// receives a QueryExpression holding only its start offset.
			expression = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QueryExpression();
			expression.StartOffset = base.LookAheadToken.StartOffset;
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AstNode fromClause;
			if (!MatchFromClause(out fromClause))
			{
				return false;
			}
			((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QueryExpression)expression).QueryOperators.Add(fromClause);
			// The body appends its operators to the same list after the from clause, which keeps
			// the first entry as the from operator.
			if (!MatchQueryBody(((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QueryExpression)expression).QueryOperators))
			{
				return false;
			}
			expression.EndOffset = base.Token.EndOffset;
			return true;
		}

		protected virtual bool MatchCollectionRangeVariableDeclaration(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.CollectionRangeVariableDeclaration declaration)
		{
			declaration = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.CollectionRangeVariableDeclaration();
			declaration.StartOffset = base.LookAheadToken.StartOffset;
			// The default type has a zero-length range at the current look-ahead and is used when
			// no explicit type is matched.
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference type = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(StringDecoder.ep(""), new QuaneniaSoftware.SyntaxEditor.TextRange(base.LookAheadToken.StartOffset));
			// When IsTypeThenToken(71) returns true, no type is parsed and the default reference
			// stays. Otherwise a type is parsed only when the look-ahead belongs to multi-match
			// set 29.
			bool isUntyped = IsTypeThenToken(71);
			if (!isUntyped && base.IsInMultiMatchSet(29, base.LookAheadToken))
			{
				if (!MatchType(out type))
				{
					return false;
				}
			}
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier name;
			if (!MatchIdentifier(out name))
			{
				return false;
			}
			// The declarator is attached before token 71 and the source are matched, so a partial
			// declaration keeps its variable.
			declaration.VariableDeclarator = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.VariableDeclarator(type, name, false, true);
			if (!base.Match(71))
			{
				return false;
			}
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression source;
			if (!MatchExpression(out source))
			{
				return false;
			}
			declaration.Source = source;
			declaration.EndOffset = base.Token.EndOffset;
			return true;
		}

		protected virtual bool MatchFromClause(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AstNode node)
		{
			// Created before token 25 is matched, so even a failed clause carries a start offset.
			node = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.FromQueryOperator();
			node.StartOffset = base.LookAheadToken.StartOffset;
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.CollectionRangeVariableDeclaration declaration = null;
			if (!base.Match(25))
			{
				return false;
			}
			// Only one range variable declaration is read here. The clause ends at the last token
			// of its source expression.
			if (!MatchCollectionRangeVariableDeclaration(out declaration))
			{
				return false;
			}
			((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.FromQueryOperator)node).CollectionRangeVariableDeclarations.Add(declaration);
			node.EndOffset = base.Token.EndOffset;
			return true;
		}
	}
}
