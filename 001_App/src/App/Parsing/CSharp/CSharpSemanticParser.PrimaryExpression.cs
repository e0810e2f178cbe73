/*
 * Parses one C# primary expression from the token stream into an AST node, then extends it with
 * any chain of postfix operations. MatchPrimaryExpression chooses a branch by peeking at
 * LookAheadToken, and sometimes at later tokens. It consumes tokens through Match and through
 * matcher methods declared elsewhere in the partial class. It builds literals, names, type
 * references, parenthesized, creation, typeof, sizeof, checked, unchecked, default and
 * anonymous-method nodes. A loop then wraps that first node again and again in member access,
 * pointer member access, post-increment, post-decrement, call and indexer nodes. Every failure
 * returns false at once, and expr then holds whatever node was built so far, which may be null or
 * partly filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;

namespace App.Parsing.CSharp
{
    internal partial class CSharpSemanticParser : RecursiveDescentSemanticParser
    {
        /// <summary>
        /// Returns true only when a whole primary expression and its postfix chain were consumed.
        /// The chain ends without error once the lookahead is no longer in multi-match set 8.
        /// </summary>
        protected virtual bool MatchPrimaryExpression(out Expression expr)
        {
			// The out parameter must be assigned on every path, including the final else that
			// rejects the lookahead, so it starts as null.
			expr = null;
            // Captured before any token is consumed, so composite nodes built later span from the
            // expression's first token to Token.EndOffset. This includes every wrapper made in the
            // postfix loop.
            int startOffset = LookAheadToken.StartOffset;
            // Each branch tests the lookahead first and then calls Match for the same token, still
            // checking Match's result. After the match, Token is the consumed token, and its
            // TextRange and TokenText feed the new node.
            if (TokenIs(LookAheadToken, 106))
            {
                if (!Match(106)) return false;
                // True, false and null literals carry no text value; only the kinds below pass
                // TokenText along.
                expr = new LiteralExpression(LiteralType.True, null, Token.TextRange);
            }
            else if (TokenIs(LookAheadToken, 61))
            {
                if (!Match(61)) return false;
                expr = new LiteralExpression(LiteralType.False, null, Token.TextRange);
            }
            else if (TokenIs(LookAheadToken, 11))
            {
                if (!Match(11)) return false;
                // Numeric, character and string literals pass the raw token text together with
                // their LiteralType; no value is computed here.
                expr = new LiteralExpression(LiteralType.DecimalInteger, TokenText, Token.TextRange);
            }
            else if (TokenIs(LookAheadToken, 12))
            {
                if (!Match(12)) return false;
                expr = new LiteralExpression(LiteralType.HexadecimalInteger, TokenText, Token.TextRange);
            }
            else if (TokenIs(LookAheadToken, 13))
            {
                if (!Match(13)) return false;
                expr = new LiteralExpression(LiteralType.Real, TokenText, Token.TextRange);
            }
            else if (TokenIs(LookAheadToken, 14))
            {
                if (!Match(14)) return false;
                expr = new LiteralExpression(LiteralType.Character, TokenText, Token.TextRange);
            }
            else if (TokenIs(LookAheadToken, 15))
            {
                if (!Match(15)) return false;
                expr = new LiteralExpression(LiteralType.String, TokenText, Token.TextRange);
            }
            else if (TokenIs(LookAheadToken, 16))
            {
                if (!Match(16)) return false;
                expr = new LiteralExpression(LiteralType.VerbatimString, TokenText, Token.TextRange);
            }
            else if (TokenIs(LookAheadToken, 80))
            {
                if (!Match(80)) return false;
                expr = new LiteralExpression(LiteralType.Null, null, Token.TextRange);
            }
            else if (IsInMultiMatchSet(3, LookAheadToken))
            {
                // Multi-match set 3 selects the identifier branch. MatchSimpleIdentifier consumes
                // the first name, so Token and TokenText now describe it.
                if (!MatchSimpleIdentifier())
                {
                    return false;
                }
                // When token 131 follows the name, the pair is read as one TypeReferenceExpression
                // instead of a simple name. No generic arguments are taken in this form.
                if (TokenIs(LookAheadToken, 131))
                {
                    // Read before Match(131), so TokenText here is still the first identifier and
                    // not token 131. Moving this line below the match would capture the wrong
                    // text.
                    string rightGreedyType = TokenText;
                    if (!(Match(131)))
                    {
                        return false;
                    }
                    if (!(MatchSimpleIdentifier()))
                    {
                        return false;
                    }
                    // The type name joins the first identifier, the string returned by
                    // StringDecoder.ep and the second identifier's text. Its range starts at
                    // startOffset, so it covers all three tokens.
                    expr = new TypeReferenceExpression(new TypeReference((rightGreedyType + StringDecoder.ep("") + TokenText),
                        new TextRange(startOffset, Token.EndOffset)));
                }
                else
                {
                    // The node is created before any type arguments so that they can be attached
                    // to it. Its range is the identifier alone, even when type arguments follow.
                    expr = new SimpleName(TokenText, Token.TextRange);
                    AstNodeList genericTypeArguments = null;
                    // Short-circuit order matters here. MatchTypeArgumentList runs only when
                    // IsGenericArgumentsAhead and token 144 both hold, and only its failure
                    // returns false. Otherwise genericTypeArguments stays null and nothing is
                    // added.
                    if ((IsGenericArgumentsAhead()
                        && (TokenIs(LookAheadToken, 144)
                        && (!MatchTypeArgumentList(out genericTypeArguments)))))
                    {
                        return false;
                    }
                    if ((genericTypeArguments != null))
                    {
                        // The parsed arguments are copied into the node's own GenericTypeArguments
                        // list.
                        expr.GenericTypeArguments.AddRange(genericTypeArguments.ToArray());
                    }
                }
            }
            else if (TokenIs(LookAheadToken, 126))
            {
                // Parenthesized form: token 126, then a full expression through MatchExpression,
                // then token 127.
                if ((!Match(126)))
                {
                    return false;
                }
                if ((!MatchExpression(out expr)))
                {
                    return false;
                }
                // The closing match is recorded first and the wrapper is built either way. If
                // token 127 is missing, the caller still gets a ParenthesizedExpression ending at
                // the last consumed token, along with the false result.
                bool closed = Match(127);
                expr = new ParenthesizedExpression(expr, new TextRange(startOffset, Token.EndOffset));
                if ((!closed))
                {
                    return false;
                }
            }
            else if (IsInMultiMatchSet(6, LookAheadToken))
            {
                // Multi-match set 6 branch: each listed token is consumed alone and becomes a
                // TypeReferenceExpression named by StringDecoder.ep. A set-6 token that none of
                // these tests name falls to the final else and fails.
                if (TokenIs(LookAheadToken, 41))
                {
                    if ((!Match(41)))
                    {
                        return false;
                    }
                    expr = new TypeReferenceExpression(new TypeReference((StringDecoder.ep("")), Token.TextRange));
                }
                else if (TokenIs(LookAheadToken, 43))
                {
                    if ((!Match(43)))
                    {
                        return false;
                    }
                    expr = new TypeReferenceExpression(new TypeReference((StringDecoder.ep("")), Token.TextRange));
                }
                else if (TokenIs(LookAheadToken, 46))
                {
                    if ((!Match(46)))
                    {
                        return false;
                    }
                    expr = new TypeReferenceExpression(new TypeReference((StringDecoder.ep("")), Token.TextRange));
                }
                else if (TokenIs(LookAheadToken, 51))
                {
                    if ((!Match(51)))
                    {
                        return false;
                    }
                    expr = new TypeReferenceExpression(new TypeReference((StringDecoder.ep("")), Token.TextRange));
                }
                else if (TokenIs(LookAheadToken, 55))
                {
                    if ((!Match(55)))
                    {
                        return false;
                    }
                    expr = new TypeReferenceExpression(new TypeReference((StringDecoder.ep("")), Token.TextRange));
                }
                else if (TokenIs(LookAheadToken, 64))
                {
                    if ((!Match(64)))
                    {
                        return false;
                    }
                    expr = new TypeReferenceExpression(new TypeReference((StringDecoder.ep("")), Token.TextRange));
                }
                else if (TokenIs(LookAheadToken, 72))
                {
                    if ((!Match(72)))
                    {
                        return false;
                    }
                    expr = new TypeReferenceExpression(new TypeReference((StringDecoder.ep("")), Token.TextRange));
                }
                else if (TokenIs(LookAheadToken, 77))
                {
                    if ((!Match(77)))
                    {
                        return false;
                    }
                    expr = new TypeReferenceExpression(new TypeReference((StringDecoder.ep("")), Token.TextRange));
                }
                else if (TokenIs(LookAheadToken, 81))
                {
                    if ((!Match(81)))
                    {
                        return false;
                    }
                    expr = new TypeReferenceExpression(new TypeReference((StringDecoder.ep("")), Token.TextRange));
                }
                else if (TokenIs(LookAheadToken, 94))
                {
                    if ((!Match(94)))
                    {
                        return false;
                    }
                    expr = new TypeReferenceExpression(new TypeReference((StringDecoder.ep("")), Token.TextRange));
                }
                else if (TokenIs(LookAheadToken, 97))
                {
                    if ((!Match(97)))
                    {
                        return false;
                    }
                    expr = new TypeReferenceExpression(new TypeReference((StringDecoder.ep("")), Token.TextRange));
                }
                else if (TokenIs(LookAheadToken, 101))
                {
                    if ((!Match(101)))
                    {
                        return false;
                    }
                    expr = new TypeReferenceExpression(new TypeReference((StringDecoder.ep("")), Token.TextRange));
                }
                else if (TokenIs(LookAheadToken, 109))
                {
                    if ((!Match(109)))
                    {
                        return false;
                    }
                    expr = new TypeReferenceExpression(new TypeReference((StringDecoder.ep("")), Token.TextRange));
                }
                else if (TokenIs(LookAheadToken, 110))
                {
                    if ((!Match(110)))
                    {
                        return false;
                    }
                    expr = new TypeReferenceExpression(new TypeReference((StringDecoder.ep("")), Token.TextRange));
                }
                else if (TokenIs(LookAheadToken, 113))
                {
                    if ((!Match(113)))
                    {
                        return false;
                    }
                    expr = new TypeReferenceExpression(new TypeReference((StringDecoder.ep("")), Token.TextRange));
                }
                else
                {
                    return false;
                }
                // Every token in this branch must be followed by token 128 and an identifier. A
                // token from set 6 is therefore accepted here only as the left side of a
                // MemberAccess.
                if ((!Match(128)))
                {
                    return false;
                }
                QualifiedIdentifier identifier;
                // MatchIdentifier yields a QualifiedIdentifier, which becomes the member name of
                // the MemberAccess.
                if ((!MatchIdentifier(out identifier)))
                {
                    return false;
                }
                // The range starts at startOffset, so it covers the type token, token 128 and the
                // identifier.
                expr = new MemberAccess(expr, identifier, new TextRange(startOffset, Token.EndOffset));
                AstNodeList genericTypeArguments = null;
                // Same optional type-argument pattern as in the identifier branch: it is attempted
                // only when both checks hold, and only its failure aborts.
                if ((IsGenericArgumentsAhead()
                    && (TokenIs(LookAheadToken, 144)
                    && (!(MatchTypeArgumentList(out genericTypeArguments))))))
                {
                    return false;
                }
                if ((genericTypeArguments != null))
                {
                    expr.GenericTypeArguments.AddRange(genericTypeArguments.ToArray());
                }
            }
            else if (TokenIs(LookAheadToken, 104))
            {
                if ((!Match(104)))
                {
                    return false;
                }
                // Token 104 alone yields a ThisAccess spanning just that token. Any member access,
                // call or indexer on it is handled by the postfix loop below.
                expr = new ThisAccess(Token.TextRange);
            }
            else if (TokenIs(LookAheadToken, 40))
            {
                if ((!Match(40)))
                {
                    return false;
                }
                // A BaseAccess is built first and then wrapped. Unlike token 104, token 40 must be
                // followed by token 128 or 124, and anything else fails.
                expr = new BaseAccess(Token.TextRange);
                if (TokenIs(LookAheadToken, 128))
                {
                    if ((!Match(128)))
                    {
                        return false;
                    }
                    QualifiedIdentifier identifier;
                    if ((!MatchIdentifier(out identifier)))
                    {
                        return false;
                    }
                    // Member access on base follows the same pattern as the set-6 branch, with the
                    // BaseAccess as its target.
                    expr = new MemberAccess(expr, identifier, new TextRange(startOffset, Token.EndOffset));
                    AstNodeList genericTypeArguments = null;
                    if ((IsGenericArgumentsAhead()
                        && (TokenIs(LookAheadToken, 144)
                        && (!(MatchTypeArgumentList(out genericTypeArguments))))))
                    {
                        return false;
                    }
                    if ((genericTypeArguments != null))
                    {
                        expr.GenericTypeArguments.AddRange(genericTypeArguments.ToArray());
                    }
                }
                else if (TokenIs(LookAheadToken, 124))
                {
                    // Indexer form: an InvocationExpression flagged as an indexer wraps the
                    // BaseAccess. StartOffset is set before any match, so a failure still leaves a
                    // node starting at the base token.
                    expr = new InvocationExpression(expr);
                    ((InvocationExpression)(expr)).IsIndexerInvocation = true;
                    expr.StartOffset = startOffset;
                    if ((!Match(124)))
                    {
                        return false;
                    }
                    Expression argExpression;
                    // At least one index expression is required, and each later one must be
                    // preceded by token 129. Example: tokens 40 124 a 129 b 125 give two
                    // arguments, a and b.
                    if ((!MatchExpression(out argExpression)))
                    {
                        return false;
                    }
                    ((InvocationExpression)(expr)).Arguments.Add(argExpression);
                    while (TokenIs(LookAheadToken, 129))
                    {
                        if ((!Match(129)))
                        {
                            return false;
                        }
                        if ((!MatchExpression(out argExpression)))
                        {
                            return false;
                        }
                        ((InvocationExpression)(expr)).Arguments.Add(argExpression);
                    }
                    if ((!(Match(125))))
                    {
                        return false;
                    }
                    // EndOffset is set only after token 125 matches, so the range ends at that
                    // token.
                    expr.EndOffset = Token.EndOffset;
                }
                else
                {
                    return false;
                }
            }
            else if (MatchesTwoTokens(79, 122))
            {
                if ((!MatchAnonymousObjectCreationExpression(out expr)))
                {
                    return false;
                }
            }
            else if (MatchesTwoTokens(79, 124))
            {
                if ((!MatchImplicitlyTypedArrayCreationExpression(out expr)))
                {
                    return false;
                }
            }
            else if (TokenIs(LookAheadToken, 79))
            {
                // Typed creation: after token 79 a non-array type is required. The next token then
                // chooses between an argument list (126), an initializer only (122) or array
                // dimensions (124).
                if ((!Match(79)))
                {
                    return false;
                }
                TypeReference typeReference;
                AstNodeList argumentList = null;
                if ((!MatchNonArrayType(false, false, out typeReference)))
                {
                    return false;
                }
                if (TokenIs(LookAheadToken, 126))
                {
                    expr = new ObjectCreationExpression(typeReference);
                    expr.StartOffset = startOffset;
                    Expression initializer = null;
                    if ((!Match(126)))
                    {
                        return false;
                    }
                    // An argument list is attempted only when the lookahead can start an argument.
                    // Otherwise the parentheses are treated as empty and token 127 must come next.
                    if ((TokenIs(LookAheadToken, 21)
                        || IsInMultiMatchSet(7, LookAheadToken)
                        || IsLambdaExpressionStart()
                        || IsQueryExpressionStart()
                        || IsDefaultValueExpressionStart()))
                    {
                        // If the argument list fails, any arguments gathered so far are still
                        // attached and EndOffset is set before returning false. The caller thus
                        // receives a partly filled ObjectCreationExpression.
                        if ((!MatchArgumentList(out argumentList)))
                        {
                            if ((argumentList != null))
                            {
                                ((ObjectCreationExpression)(expr)).Arguments.AddRange(argumentList.ToArray());
                            }
                            expr.EndOffset = Token.EndOffset;
                            return false;
                        }
                    }
                    if ((!Match(127)))
                    {
                        return false;
                    }
                    // An initializer after the closing token is optional and is tried only when
                    // token 122 comes next; otherwise initializer stays null.
                    if ((TokenIs(LookAheadToken, 122)
                        && (!MatchObjectOrCollectionInitializer(out initializer))))
                    {
                        return false;
                    }
                    // On the success path, arguments are attached only after the closing token and
                    // the optional initializer have both matched.
                    if ((argumentList != null))
                    {
                        ((ObjectCreationExpression)(expr)).Arguments.AddRange(argumentList.ToArray());
                    }
                    // EndOffset is read after the initializer, so the range includes the
                    // initializer when one is present.
                    expr.EndOffset = Token.EndOffset;
                    ((ObjectCreationExpression)(expr)).Initializer = (ObjectCollectionInitializerExpression)(initializer);
                }
                else if (TokenIs(LookAheadToken, 122))
                {
                    // Initializer-only form: there is no argument list, and
                    // MatchObjectOrCollectionInitializer is required here rather than optional.
                    expr = new ObjectCreationExpression(typeReference);
                    expr.StartOffset = startOffset;
                    Expression initializer = null;
                    if ((!MatchObjectOrCollectionInitializer(out initializer)))
                    {
                        return false;
                    }
                    expr.EndOffset = Token.EndOffset;
                    ((ObjectCreationExpression)(expr)).Initializer = (ObjectCollectionInitializerExpression)(initializer);
                }
                else if (TokenIs(LookAheadToken, 124))
                {
                    // Array creation sets IsArray and stores the dimension expressions in
                    // Arguments.
                    expr = new ObjectCreationExpression(typeReference);
                    ((ObjectCreationExpression)(expr)).IsArray = true;
                    expr.StartOffset = startOffset;
                    Expression dimensionExpression;
                    int[] arrayRanks;
                    Expression arrayInitializer = null;
                    // When a rank specifier starts here, the ranks and a required array
                    // initializer are read. A non-null arrayInitializer then skips the
                    // explicit-dimension path below.
                    if (IsRankSpecifierStart())
                    {
                        if ((!MatchRankSpecifier(out arrayRanks)))
                        {
                            return false;
                        }
                        typeReference.ArrayRanks = arrayRanks;
                        if ((!MatchArrayInitializer(out arrayInitializer)))
                        {
                            return false;
                        }
                    }
                    // Explicit-dimension path, used when no rank specifier was seen or it left
                    // arrayInitializer null. It reads token 124, one or more expressions separated
                    // by token 129, then token 125.
                    if ((arrayInitializer == null))
                    {
                        if ((!Match(124)))
                        {
                            return false;
                        }
                        if ((!MatchExpression(out dimensionExpression)))
                        {
                            return false;
                        }
                        ((ObjectCreationExpression)(expr)).Arguments.Add(dimensionExpression);
                        while (TokenIs(LookAheadToken, 129))
                        {
                            if ((!Match(129)))
                            {
                                return false;
                            }
                            if ((!MatchExpression(out dimensionExpression)))
                            {
                                return false;
                            }
                            ((ObjectCreationExpression)(expr)).Arguments.Add(dimensionExpression);
                        }
                        if ((!Match(125)))
                        {
                            return false;
                        }
                        // A further rank specifier is matched next. When it yields null, the rank
                        // falls back to the number of dimension expressions.
                        if ((!MatchRankSpecifier(out arrayRanks)))
                        {
                            return false;
                        }
                        // Example: three dimension expressions give arrayRanks = {3}, and two
                        // would give {2}. The ICollection cast is how Count is read from the
                        // Arguments list.
                        if ((arrayRanks == null))
                        {
                            arrayRanks = new int[1];
                            arrayRanks[0] = ((ICollection)(((ObjectCreationExpression)(expr)).Arguments)).Count;
                        }
                        typeReference.ArrayRanks = arrayRanks;
                        // An array initializer after the dimensions is optional and is tried only
                        // when token 122 follows.
                        if ((TokenIs(LookAheadToken, 122)
                            && (!MatchArrayInitializer(out arrayInitializer))))
                        {
                            return false;
                        }
                    }
                    ((ObjectCreationExpression)(expr)).Initializer = (ObjectCollectionInitializerExpression)(arrayInitializer);
                    // EndOffset is read last, so the range ends at the final consumed token,
                    // whether that closes the dimensions or the initializer.
                    expr.EndOffset = Token.EndOffset;
                }
                else
                {
                    // Any other token after the type fails, so a typed creation always needs 126,
                    // 122 or 124 next.
                    return false;
                }
            }
            else if (TokenIs(LookAheadToken, 108))
            {
                // TypeOfExpression form: token 108, then token 126, a type and token 127, wrapped
                // in a node that spans from startOffset.
                if ((!Match(108)))
                {
                    return false;
                }
                if ((!Match(126)))
                {
                    return false;
                }
                TypeReference typeOfType = null;
                // Token 116 is taken alone only when the token at lookahead position 2 is not 135.
                // Otherwise MatchTypeCore reads a full type, called with the flags true and false.
                if ((TokenIs(LookAheadToken, 116)
                    && (!TokenIs(GetLookAheadToken(2), 135))))
                {
                    if ((!Match(116)))
                    {
                        return false;
                    }
                    // This reference takes its name from StringDecoder.ep and its range from token
                    // 116 alone.
                    typeOfType = new TypeReference(StringDecoder.ep(""), Token.TextRange);
                }
                else if ((!MatchTypeCore(true, false, out typeOfType)))
                {
                    return false;
                }
                if ((!Match(127)))
                {
                    return false;
                }
                expr = new TypeOfExpression(typeOfType, new TextRange(startOffset, Token.EndOffset));
            }
            else if (TokenIs(LookAheadToken, 98))
            {
                // SizeOfExpression form: token 98, then a type read by MatchType between tokens
                // 126 and 127.
                if ((!Match(98)))
                {
                    return false;
                }
                if ((!Match(126)))
                {
                    return false;
                }
                TypeReference sizeOfType = null;
                if ((!MatchType(out sizeOfType)))
                {
                    return false;
                }
                if ((!Match(127)))
                {
                    return false;
                }
                expr = new SizeOfExpression(sizeOfType, new TextRange(startOffset, Token.EndOffset));
            }
            else if (TokenIs(LookAheadToken, 47))
            {
                // Checked and unchecked forms share one shape: the keyword token, 126, an
                // expression, then 127. The variable expr first holds the inner expression and is
                // then replaced by its wrapper.
                if ((!Match(47)))
                {
                    return false;
                }
                if ((!Match(126)))
                {
                    return false;
                }
                if ((!MatchExpression(out expr)))
                {
                    return false;
                }
                if ((!Match(127)))
                {
                    return false;
                }
                expr = new CheckedExpression(expr, new TextRange(startOffset, Token.EndOffset));
            }
            else if (TokenIs(LookAheadToken, 111))
            {
                // Same shape as the token 47 branch, producing an UncheckedExpression instead.
                if ((!Match(111)))
                {
                    return false;
                }
                if ((!Match(126)))
                {
                    return false;
                }
                if ((!MatchExpression(out expr)))
                {
                    return false;
                }
                if ((!Match(127)))
                {
                    return false;
                }
                expr = new UncheckedExpression(expr, new TextRange(startOffset, Token.EndOffset));
            }
            else if (IsDefaultValueExpressionStart())
            {
                // IsDefaultValueExpressionStart chooses this branch. Tokens 52 and 126, a type and
                // token 127 are then matched in order to build a DefaultValueExpression.
                if ((!Match(52)))
                {
                    return false;
                }
                if ((!Match(126)))
                {
                    return false;
                }
                TypeReference defaultType = null;
                if ((!MatchType(out defaultType)))
                {
                    return false;
                }
                if ((!Match(127)))
                {
                    return false;
                }
                expr = new DefaultValueExpression(defaultType, new TextRange(startOffset, Token.EndOffset));
            }
            else if (TokenIs(LookAheadToken, 53))
            {
                // Token 53 is not consumed here. MatchAnonymousMethodExpression is called with it
                // still ahead and fills expr itself.
                if ((!MatchAnonymousMethodExpression(out expr)))
                {
                    return false;
                }
            }
            else
            {
                // A lookahead that starts no primary expression fails with expr still null.
                return false;
            }
            // Each pass of this loop wraps the current expr, so postfix operations apply left to
            // right. Example: an identifier followed by 128 and a name, then 126 … 127, then 124 …
            // 125. That becomes a SimpleName, then a MemberAccess, then an InvocationExpression,
            // then an indexer InvocationExpression, each wrapping the last.
            while (IsInMultiMatchSet(8, LookAheadToken))
            {
                if (TokenIs(LookAheadToken, 128))
                {
                    if ((!Match(128)))
                    {
                        return false;
                    }
                    QualifiedIdentifier identifier;
                    if ((!MatchIdentifier(out identifier)))
                    {
                        return false;
                    }
                    // Every MemberAccess in the chain starts at startOffset, so its range covers
                    // the whole expression so far.
                    expr = new MemberAccess(expr, identifier, new TextRange(startOffset, Token.EndOffset));
                    AstNodeList genericTypeArguments = null;
                    if ((IsGenericArgumentsAhead()
                        && (TokenIs(LookAheadToken, 144)
                        && (!(MatchTypeArgumentList(out genericTypeArguments))))))
                    {
                        return false;
                    }
                    if ((genericTypeArguments != null))
                    {
                        expr.GenericTypeArguments.AddRange(genericTypeArguments.ToArray());
                    }
                }
                else if (TokenIs(LookAheadToken, 165))
                {
                    // Token 165 gives a PointerMemberAccess, built like MemberAccess and taking
                    // the same optional type arguments.
                    if ((!Match(165)))
                    {
                        return false;
                    }
                    QualifiedIdentifier qualifiedIdentifier;
                    if ((!MatchIdentifier(out qualifiedIdentifier)))
                    {
                        return false;
                    }
                    expr = new PointerMemberAccess(expr, qualifiedIdentifier, new TextRange(startOffset, Token.EndOffset));
                    AstNodeList genericTypeArguments = null;
                    if ((IsGenericArgumentsAhead()
                        && (TokenIs(LookAheadToken, 144)
                        && (!(MatchTypeArgumentList(out genericTypeArguments))))))
                    {
                        return false;
                    }
                    if ((genericTypeArguments != null))
                    {
                        expr.GenericTypeArguments.AddRange(genericTypeArguments.ToArray());
                    }
                }
                else if (TokenIs(LookAheadToken, 147))
                {
                    if ((!Match(147)))
                    {
                        return false;
                    }
                    // Tokens 147 and 148 wrap expr in a UnaryExpression with PostIncrement or
                    // PostDecrement. The loop then continues, so any further postfix tokens apply
                    // to that node.
                    expr = new UnaryExpression(OperatorType.PostIncrement, expr);
                }
                else if (TokenIs(LookAheadToken, 148))
                {
                    if ((!Match(148)))
                    {
                        return false;
                    }
                    expr = new UnaryExpression(OperatorType.PostDecrement, expr);
                }
                else if (TokenIs(LookAheadToken, 126))
                {
                    // Call form: an InvocationExpression wraps expr and takes startOffset before
                    // token 126 is matched.
                    expr = new InvocationExpression(expr);
                    expr.StartOffset = startOffset;
                    AstNodeList argumentList = null;
                    if ((!Match(126)))
                    {
                        return false;
                    }
                    // realMatch delays the failure of a bad argument list, so the gathered
                    // arguments and EndOffset are still stored on the node before returning false.
                    // With no argument start ahead, the call has no arguments and token 127 must
                    // follow.
                    bool realMatch = true;
                    if ((TokenIs(LookAheadToken, 21)
                        || IsInMultiMatchSet(7, LookAheadToken)
                        || IsLambdaExpressionStart()
                        || IsQueryExpressionStart()
                        || IsDefaultValueExpressionStart()))
                    {
                        if ((!MatchArgumentList(out argumentList)))
                        {
                            realMatch = false;
                        }
                    }
                    if ((argumentList != null))
                    {
                        ((InvocationExpression)(expr)).Arguments.AddRange(argumentList.ToArray());
                    }
                    expr.EndOffset = Token.EndOffset;
                    if ((!realMatch))
                    {
                        return false;
                    }
                    if ((!(Match(127))))
                    {
                        return false;
                    }
                }
                else if (TokenIs(LookAheadToken, 124))
                {
                    // Indexer in the chain: the same shape as the base indexer, with at least one
                    // expression between 124 and 125, separated by 129, and EndOffset set after
                    // 125.
                    expr = new InvocationExpression(expr);
                    ((InvocationExpression)(expr)).IsIndexerInvocation = true;
                    expr.StartOffset = startOffset;
                    if ((!Match(124)))
                    {
                        return false;
                    }
                    Expression argExpression;
                    if ((!MatchExpression(out argExpression)))
                    {
                        return false;
                    }
                    ((InvocationExpression)(expr)).Arguments.Add(argExpression);
                    while (TokenIs(LookAheadToken, 129))
                    {
                        if ((!Match(129)))
                        {
                            return false;
                        }
                        if ((!MatchExpression(out argExpression)))
                        {
                            return false;
                        }
                        ((InvocationExpression)(expr)).Arguments.Add(argExpression);
                    }
                    if ((!(Match(125))))
                    {
                        return false;
                    }
                    expr.EndOffset = Token.EndOffset;
                }
                else
                {
                    // A token in set 8 that none of these branches handle fails instead of ending
                    // the chain.
                    return false;
                }
            }
            // Reached only once the lookahead leaves set 8, so expr is the outermost wrapper built
            // by the chain.
            return true;
        }
    }
}
