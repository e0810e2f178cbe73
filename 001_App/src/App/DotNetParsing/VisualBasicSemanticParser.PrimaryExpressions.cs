/*
 * Parses one Visual Basic primary expression into an AST node, then wraps that node in any postfix
 * accesses that follow it. A long chain of lookahead checks picks exactly one starting form:
 * literals, parenthesized expressions, names with optional type arguments, this/base/class
 * accesses, AddressOf-style, TypeOf and GetXmlNamespace-style forms, built-in and Global-qualified
 * types, New, casts, the If operator, lambdas and queries. Inside the chosen form, each required
 * token is matched in order, and the first miss returns false, so no other form is tried. The
 * method recurses into itself for one operand and delegates sub-parts to sibling Match methods. A
 * closing loop consumes member, XML, '!' and invocation postfixes, nesting each new node around
 * the previous one.
 */
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;

namespace App.DotNetParsing
{
	internal partial class VisualBasicSemanticParser: QuaneniaSoftware.SyntaxEditor.ParserGenerator.RecursiveDescentSemanticParser
	{
		/// <summary>
		/// Parses one primary expression and then any chain of postfix accesses after it. On a
		/// false return, result may hold a partly built node. When allowInvocation is false, the
		/// method returns true just before a '!' or '(' postfix token and leaves that token for the
		/// caller.
		/// </summary>
		protected virtual bool MatchPrimaryExpression(bool allowInvocation, out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression result)
		{
			// Clearing result first means an early false return before any node exists leaves the
			// out value null; later failures leave whatever partial node was built.
			result = null;
			// Read before anything is consumed, this offset is the start of the whole expression,
			// and it becomes the start of every composite node range and every postfix wrapper
			// built below.
			int startOffset = this.LookAheadToken.StartOffset;
			// One local per branch is declared up front because each branch fills its own out
			// variable; typeReference is the exception and is reused by the TypeOf branch and the
			// cast-target branch.
			AstNodeList astNodeList;
			TypeReference typeReference;
			TypeReference typeReference2;
			string prefix;
			int prefixStartOffset;
			int prefixEndOffset;
			TypeReference typeReference3;
			TypeReference typeReference4;
			TypeReference typeReference5;
			TypeReference typeReference6;
			Expression secondOperand;
			Expression thirdOperand;
			Expression trueOperand;
			Expression falseOperand;
			QualifiedIdentifier qualifiedIdentifier;
			AstNodeList astNodeList2;
			QualifiedIdentifier qualifiedIdentifier2;
			QualifiedIdentifier qualifiedIdentifier3;
			QualifiedIdentifier qualifiedIdentifier4;
			// Every literal branch follows one pattern: check the lookahead kind, consume it with
			// Match, then build a LiteralExpression from Token, which now refers to the token just
			// consumed.
			if (TokenIs(LookAheadToken, 178))
			{
				if (!Match(178))
				{
					// Nothing has been built yet on this path, so the caller receives null in
					// result.
					return false;
				}
				
				// True and false literals carry no text, only their kind, and their range is the
				// single consumed token.
				result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralExpression(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralType.True, null, Token.TextRange);
			}
			else
			{
				if (TokenIs(LookAheadToken, 92))
				{
					if (!Match(92))
					{
						return false;
					}
					
					result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralExpression(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralType.False, null, Token.TextRange);
				}
				else
				{
					if (TokenIs(LookAheadToken, 11))
					{
						if (!Match(11))
						{
							return false;
						}
						
						// The literal keeps the raw TokenText. No numeric conversion is done here,
						// so the node stores exactly what the source spelled.
						result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralExpression(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralType.DecimalInteger, TokenText, Token.TextRange);
					}
					else
					{
						if (TokenIs(LookAheadToken, 12))
						{
							if (!Match(12))
							{
								return false;
							}
							
							// Hexadecimal and octal literals differ from the decimal case only in
							// the LiteralType passed; the text is still stored unconverted.
							result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralExpression(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralType.HexadecimalInteger, TokenText, Token.TextRange);
						}
						else
						{
							if (TokenIs(LookAheadToken, 13))
							{
								if (!Match(13))
								{
									return false;
								}
								
								result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralExpression(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralType.OctalInteger, TokenText, Token.TextRange);
							}
							else
							{
								if (TokenIs(LookAheadToken, 14))
								{
									if (!Match(14))
									{
										return false;
									}
									
									result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralExpression(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralType.Real, TokenText, Token.TextRange);
								}
								else
								{
									if (TokenIs(LookAheadToken, 15))
									{
										if (!Match(15))
										{
											return false;
										}
										
										// Character, string, date and XML literals share the same
										// shape: the kind comes from the matched token, and the
										// text and range come from that token.
										result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralExpression(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralType.Character, TokenText, Token.TextRange);
									}
									else
									{
										if (TokenIs(LookAheadToken, 16))
										{
											if (!Match(16))
											{
												return false;
											}
											
											result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralExpression(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralType.String, TokenText, Token.TextRange);
										}
										else
										{
											if (TokenIs(LookAheadToken, 17))
											{
												if (!Match(17))
												{
													return false;
												}
												
												result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralExpression(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralType.Date, TokenText, Token.TextRange);
											}
											else
											{
												if (TokenIs(LookAheadToken, 18))
												{
													if (!Match(18))
													{
														return false;
													}
													
													result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralExpression(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralType.Xml, TokenText, Token.TextRange);
												}
												else
												{
													if (TokenIs(LookAheadToken, 134))
													{
														if (!Match(134))
														{
															return false;
														}
														
														// The null literal, like true and false, passes null
														// for its text.
														result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralExpression(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.LiteralType.Null, null, Token.TextRange);
													}
													else
													{
														// Aggregate and From start a query only when the token
														// after next is neither ',' nor ')'. In that case
														// the later branches get a chance at them.
														if (TokenIs(LookAheadToken, 22, 28) && !TokenIs(GetLookAheadToken(2), 205, 200))
														{
															// MatchQueryExpression consumes the Aggregate or
															// From token itself and fills result directly; its
															// failure propagates unchanged.
															if (!this.MatchQueryExpression(out result))
															{
																return false;
															}
														}
														else
														{
															if (TokenIs(LookAheadToken, 199))
															{
																// The parenthesized form is the opening token, a
																// full expression from MatchExpression, then the
																// closing token; any missing piece fails the whole
																// parse.
																if (!Match(199))
																{
																	return false;
																}
																
																if (!this.MatchExpression(out result))
																{
																	return false;
																}
																
																if (!Match(200))
																{
																	return false;
																}
																
																// The wrapper's range runs from startOffset to the
																// end of the closing token, so for "(x + 1)"
																// starting at offset 0 it covers all seven
																// characters, while the inner node keeps its own
																// narrower range.
																result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ParenthesizedExpression(result, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
															}
															else
															{
																if (TokenIs(LookAheadToken, 121))
																{
																	if (!Match(121))
																	{
																		return false;
																	}
																	
																	// Token is the keyword just matched, so this access
																	// node spans only that keyword.
																	result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ThisAccess(Token.TextRange);
																}
																else
																{
																	if (TokenIs(LookAheadToken, 122))
																	{
																		if (!Match(122))
																		{
																			return false;
																		}
																		
																		// This keyword becomes a SimpleName built from its
																		// own text, but unlike the identifier branch below,
																		// it gets no type-argument or line-terminator
																		// handling.
																		result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SimpleName(TokenText, Token.TextRange);
																	}
																	else
																	{
																		if (IsInMultiMatchSet(1, LookAheadToken))
																		{
																			// MatchSimpleIdentifier consumes the identifier, and
																			// the SimpleName is then built from the consumed
																			// token's text and range.
																			if (!MatchSimpleIdentifier())
																			{
																				return false;
																			}
																			
																			result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SimpleName(TokenText, Token.TextRange);
																			// Both tokens must be ahead. A '(' not followed by
																			// Of is left to the postfix loop below.
																			if (IsTokenPairAhead(199, 138))
																			{
																				if (!Match(199))
																				{
																					return false;
																				}
																				
																				if (!Match(138))
																				{
																					return false;
																				}
																				
																				// Here the list is parsed without the set 31 guard
																				// used in the postfix loop, so MatchTypeArgumentList
																				// is always entered once '(' Of has been matched.
																				if (!this.MatchTypeArgumentList(out astNodeList))
																				{
																					return false;
																				}
																				
																				if (astNodeList != null)
																				{
																					// Type arguments go onto the name node's
																					// GenericTypeArguments collection; a null list adds
																					// nothing and the name stays non-generic.
																					result.GenericTypeArguments.AddRange(astNodeList.ToArray());
																				}
																				
																				if (!Match(200))
																				{
																					return false;
																				}
																			}
																			
																			// A line terminator is not consumed here. The wrapper has no
																			// parsed arguments, so it takes its range from the
																			// inner expression rather than from the current
																			// token.
																			if (TokenIs(LookAheadToken, 5))
																			{
																				result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.InvocationExpression(result);
																				result.TextRange = ((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.InvocationExpression)result).Expression.TextRange;
																			}
																		}
																		else
																		{
																			if (TokenIs(LookAheadToken, 39))
																			{
																				if (!Match(39))
																				{
																					return false;
																				}
																				
																				// The operand is a full expression from
																				// MatchExpression rather than a primary, so it
																				// extends as far as MatchExpression reads.
																				if (!this.MatchExpression(out result))
																				{
																					return false;
																				}
																				
																				// The resulting node spans from the keyword at
																				// startOffset to the last token of the operand.
																				result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AddressOfExpression(result, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
																			}
																			else
																			{
																				if (TokenIs(LookAheadToken, 98))
																				{
																					// Cleared before use because this variable is shared
																					// with the cast-target branch further down.
																					typeReference = null;
																					if (!Match(98))
																					{
																						return false;
																					}
																					
																					if (!Match(199))
																					{
																						return false;
																					}
																					
																					// This is the only MatchTypeName call in the method
																					// that passes true as its second argument; every
																					// other call passes false.
																					if (!this.MatchTypeName(out typeReference, true))
																					{
																						return false;
																					}
																					
																					if (!Match(200))
																					{
																						return false;
																					}
																					
																					// The range covers the keyword through the closing
																					// token, for example all of "GetType(Foo)"-shaped
																					// input from its first character.
																					result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeOfExpression(typeReference, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
																				}
																				else
																				{
																					if (TokenIs(LookAheadToken, 181))
																					{
																						if (!Match(181))
																						{
																							return false;
																						}
																						
																						// The operand is itself a primary expression with
																						// invocation allowed. Then Is and a type name
																						// must follow.
																						if (!MatchPrimaryExpression(true, out result))
																						{
																							return false;
																						}
																						
																						if (!Match(112))
																						{
																							return false;
																						}
																						
																						// After the operand and the Is token, the type name
																						// ends the form; no closing token is expected, so
																						// the range stops at the type name.
																						if (!this.MatchTypeName(out typeReference2, false))
																						{
																							return false;
																						}
																						
																						// The IsTypeOfExpression constructor takes the
																						// operand first and the type second.
																						result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.IsTypeOfExpression(result, typeReference2, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
																					}
																					else
																					{
																						if (TokenIs(LookAheadToken, 99))
																						{
																							if (!Match(99))
																							{
																								return false;
																							}
																							
																							if (!Match(199))
																							{
																								return false;
																							}
																							
																							// Identifier tokens and '-' tokens are concatenated
																							// with no separator into one name, and the method
																							// advances past each one without Match. If none are
																							// present, the name text is empty.
																							prefix = string.Empty;
																							prefixStartOffset = this.LookAheadToken.StartOffset;
																							while (IsIdentifierToken(LookAheadToken) || TokenIs(LookAheadToken, 216))
																							{
																								// For tokens "ns", "-" and "x", prefix grows from
																								// empty to "ns", then "ns-", then "ns-x".
																								prefix += this.LookAheadTokenText;
																								AdvanceToNext();
																							}
																							
																							// This is taken before the closing ')' is matched,
																							// so the inner name's range excludes it.
																							prefixEndOffset = this.Token.EndOffset;
																							if (!Match(200))
																							{
																								return false;
																							}
																							
																							// The concatenated text becomes a SimpleName with
																							// its own range, which is nested inside a
																							// GetXmlNamespaceExpression spanning from
																							// startOffset to the closing token.
																							result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.GetXmlNamespaceExpression(new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SimpleName(prefix, new QuaneniaSoftware.SyntaxEditor.TextRange(prefixStartOffset, prefixEndOffset)), new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
																						}
																						else
																						{
																							if (IsInMultiMatchSet(10, LookAheadToken))
																							{
																								// For tokens in set 10, MatchBuiltInTypeName yields
																								// a TypeReference that is wrapped as an expression;
																								// no explicit range is passed to the wrapper.
																								if (!MatchBuiltInTypeName(out typeReference3))
																								{
																									return false;
																								}
																								
																								result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReferenceExpression(typeReference3);
																							}
																							else
																							{
																								if (TokenIs(LookAheadToken, 100))
																								{
																									if (!Match(100))
																									{
																										return false;
																									}
																									
																									// The '.' after Global is required; without it the
																									// branch fails rather than treating Global as a
																									// name.
																									if (!Match(206))
																									{
																										return false;
																									}
																									
																									if (!this.MatchTypeName(out typeReference4, false))
																									{
																										return false;
																									}
																									
																									result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReferenceExpression(typeReference4);
																									// The type reference starts at the type name. Moving
																									// StartOffset back makes the node include the
																									// leading Global and '.' tokens.
																									result.StartOffset = startOffset;
																								}
																								else
																								{
																									if (TokenIs(LookAheadToken, 127))
																									{
																										if (!Match(127))
																										{
																											return false;
																										}
																										
																										// The base and class access nodes, like the this
																										// access above, each span only their keyword.
																										result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.BaseAccess(Token.TextRange);
																									}
																									else
																									{
																										if (TokenIs(LookAheadToken, 128))
																										{
																											if (!Match(128))
																											{
																												return false;
																											}
																											
																											result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ClassAccess(Token.TextRange);
																										}
																										else
																										{
																											if (TokenIs(LookAheadToken, 131))
																											{
																												// The New token is not matched here; it is left for
																												// MatchNewExpression, which receives true as its
																												// second argument and fills result directly.
																												if (!this.MatchNewExpression(out result, true))
																												{
																													return false;
																												}
																											}
																											else
																											{
																												// CType and DirectCast lead to the same cast node with
																												// the operand first and the type second. The node
																												// does not record which token was used.
																												if (TokenIs(LookAheadToken, 68) || TokenIs(LookAheadToken, 79))
																												{
																													if (TokenIs(LookAheadToken, 79))
																													{
																														if (!Match(79))
																														{
																															return false;
																														}
																													}
																													else
																													{
																														if (!Match(68))
																														{
																															return false;
																														}
																													}
																													
																													if (!Match(199))
																													{
																														return false;
																													}
																													
																													// The operand is parsed as a full expression and
																													// must be followed by the separator, then a type
																													// name, then the closing token, in that order.
																													if (!this.MatchExpression(out result))
																													{
																														return false;
																													}
																													
																													if (!Match(205))
																													{
																														return false;
																													}
																													
																													if (!this.MatchTypeName(out typeReference5, false))
																													{
																														return false;
																													}
																													
																													if (!Match(200))
																													{
																														return false;
																													}
																													
																													// The CastExpression constructor takes the type
																													// first and the operand second, the reverse of the
																													// order in the source text.
																													result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.CastExpression(typeReference5, result, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
																												}
																												else
																												{
																													if (TokenIs(LookAheadToken, 180))
																													{
																														if (!Match(180))
																														{
																															return false;
																														}
																														
																														if (!Match(199))
																														{
																															return false;
																														}
																														
																														// TryCast follows the same token sequence as the
																														// cast branch above but produces a distinct node
																														// type.
																														if (!this.MatchExpression(out result))
																														{
																															return false;
																														}
																														
																														if (!Match(205))
																														{
																															return false;
																														}
																														
																														if (!this.MatchTypeName(out typeReference6, false))
																														{
																															return false;
																														}
																														
																														if (!Match(200))
																														{
																															return false;
																														}
																														
																														// TryCastExpression takes its arguments as operand,
																														// then type, which is the opposite order from
																														// CastExpression.
																														result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TryCastExpression(result, typeReference6, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
																													}
																													else
																													{
																														// In this form the target type comes first and the
																														// operand is wrapped in '(' and ')'.
																														if (IsInMultiMatchSet(29, LookAheadToken))
																														{
																															// MatchCastTarget reads the leading target type into
																															// the shared typeReference variable before the
																															// parenthesized operand.
																															if (!this.MatchCastTarget(out typeReference))
																															{
																																return false;
																															}
																															
																															if (!Match(199))
																															{
																																return false;
																															}
																															
																															if (!this.MatchExpression(out result))
																															{
																																return false;
																															}
																															
																															if (!Match(200))
																															{
																																return false;
																															}
																															
																															// This node is the same CastExpression type as in
																															// the CType/DirectCast branch, so consumers cannot
																															// tell the two spellings apart.
																															result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.CastExpression(typeReference, result, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
																														}
																														else
																														{
																															// After If and '(', two operands yield a
																															// null-coalescing binary expression and three yield
																															// a conditional expression.
																															if (IsIfOperatorAhead())
																															{
																																// This reset is needed because a null thirdOperand
																																// after the optional third operand is what selects
																																// the two-operand form.
																																thirdOperand = null;
																																if (!Match(104))
																																{
																																	return false;
																																}
																																
																																if (!Match(199))
																																{
																																	return false;
																																}
																																
																																// The first operand goes into result, and
																																// secondOperand is always required; only the third
																																// operand is optional.
																																if (!this.MatchExpression(out result))
																																{
																																	return false;
																																}
																																
																																if (!Match(205))
																																{
																																	return false;
																																}
																																
																																if (!this.MatchExpression(out secondOperand))
																																{
																																	return false;
																																}
																																
																																if (TokenIs(LookAheadToken, 205))
																																{
																																	if (!Match(205))
																																	{
																																		return false;
																																	}
																																	
																																	if (!this.MatchExpression(out thirdOperand))
																																	{
																																		return false;
																																	}
																																}
																																
																																if (!Match(200))
																																{
																																	return false;
																																}
																																
																																// If(a, b) leaves thirdOperand null and gives a
																																// NullCoalescing BinaryExpression of a and b; If(c,
																																// t, f) gives a ConditionalExpression of c, t and f.
																																if (thirdOperand == null)
																																{
																																	result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.BinaryExpression(OperatorType.NullCoalescing, result, secondOperand, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
																																}
																																else
																																{
																																	result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ConditionalExpression(result, secondOperand, thirdOperand, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
																																}
																															}
																															else
																															{
																																// Unlike the If form, this requires exactly three
																																// operands.
																																if (TokenIs(LookAheadToken, 105))
																																{
																																	if (!Match(105))
																																	{
																																		return false;
																																	}
																																	
																																	if (!Match(199))
																																	{
																																		return false;
																																	}
																																	
																																	// The condition, the true value and the false value
																																	// are each full expressions separated by the
																																	// separator token, and all three are mandatory.
																																	if (!this.MatchExpression(out result))
																																	{
																																		return false;
																																	}
																																	
																																	if (!Match(205))
																																	{
																																		return false;
																																	}
																																	
																																	if (!this.MatchExpression(out trueOperand))
																																	{
																																		return false;
																																	}
																																	
																																	if (!Match(205))
																																	{
																																		return false;
																																	}
																																	
																																	if (!this.MatchExpression(out falseOperand))
																																	{
																																		return false;
																																	}
																																	
																																	if (!Match(200))
																																	{
																																		return false;
																																	}
																																	
																																	// This form builds the same ConditionalExpression
																																	// node type as the three-operand If form.
																																	result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ConditionalExpression(result, trueOperand, falseOperand, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
																																}
																																else
																																{
																																	if (TokenIs(LookAheadToken, 96))
																																	{
																																		// The lambda keyword is not matched here;
																																		// MatchLambdaExpression consumes it and fills result
																																		// directly.
																																		if (!this.MatchLambdaExpression(out result))
																																		{
																																			return false;
																																		}
																																	}
																																	else
																																	{
																																		// When nothing above matches, the method fails
																																		// unless IsMemberAccessAhead(true) holds. In
																																		// that case result stays null and the postfix loop
																																		// below still runs.
																																		if (!IsMemberAccessAhead(true))
																																		{
																																			return false;
																																		}
																																	}
																																}
																															}
																														}
																													}
																												}
																											}
																										}
																									}
																								}
																							}
																						}
																					}
																				}
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// Each pass wraps result in a new node whose range starts at startOffset, so "a.b.c"
			// becomes MemberAccess(MemberAccess(a, b), c) with both ranges starting at a. The loop
			// ends at the first token outside set 30.
			while (IsInMultiMatchSet(30, LookAheadToken))
			{
				if (TokenIs(LookAheadToken, 206))
				{
					if (!Match(206))
					{
						return false;
					}
					
					// After '.', an XML literal or XML name token becomes the member name directly
					// from its text, with no type-argument or invocation handling.
					if (TokenIs(LookAheadToken, 18) || TokenIs(LookAheadToken, 19))
					{
						if (TokenIs(LookAheadToken, 18))
						{
							Match(18);
						}
						else
						{
							Match(19);
						}
						
						// The QualifiedIdentifier takes the text and range of the XML token just
						// matched.
						qualifiedIdentifier = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier(TokenText, Token.TextRange);
						result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.MemberAccess(result, qualifiedIdentifier, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
					}
					else
					{
						// The '.' has already been consumed at this point. A following token
						// that is neither in set 1 nor accepted by IsKeywordAhead fails the
						// whole parse.
						if (!IsInMultiMatchSet(1, LookAheadToken) && !IsKeywordAhead())
						{
							return false;
						}
						
						// MatchIdentifierOrKeyword builds the member name, so keywords are
						// accepted as member names after '.'.
						if (!this.MatchIdentifierOrKeyword(out qualifiedIdentifier))
						{
							return false;
						}
						
						result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.MemberAccess(result, qualifiedIdentifier, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
						// Resetting on every pass keeps type arguments parsed for an earlier
						// member from being attached to this one.
						astNodeList2 = null;
						if (IsTokenPairAhead(199, 138))
						{
							if (!Match(199))
							{
								return false;
							}
							
							if (!Match(138))
							{
								return false;
							}
							
							// Set 31 guards the list. A '(' Of pair followed directly by ')' is
							// accepted with no arguments, which leaves astNodeList2 null.
							if (IsInMultiMatchSet(31, LookAheadToken))
							{
								if (!this.MatchTypeArgumentList(out astNodeList2))
								{
									return false;
								}
							}
							
							if (!Match(200))
							{
								return false;
							}
						}
						
						if (astNodeList2 != null)
						{
							// The arguments are attached to the MemberAccess node, not to its
							// target, so in "a.b(Of T)" they belong to b.
							result.GenericTypeArguments.AddRange(astNodeList2.ToArray());
						}
						
						// As with a simple name, a following line terminator produces an argumentless
						// invocation without consuming it. The range is copied from the member
						// access.
						if (TokenIs(LookAheadToken, 5))
						{
							result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.InvocationExpression(result);
							result.TextRange = ((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.InvocationExpression)result).Expression.TextRange;
						}
					}
				}
				else
				{
					if (TokenIs(LookAheadToken, 211))
					{
						// '.@' selects XML attribute access; the member name that follows is taken
						// from the next token's text and range.
						if (!Match(211))
						{
							return false;
						}
						
						// After '.@', only an XML literal or XML name may follow. Anything else fails.
						if (TokenIs(LookAheadToken, 18))
						{
							Match(18);
						}
						else
						{
							if (!TokenIs(LookAheadToken, 19))
							{
								return false;
							}
							
							Match(19);
						}
						
						qualifiedIdentifier2 = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier(TokenText, Token.TextRange);
						result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.MemberAccess(result, qualifiedIdentifier2, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
						((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.MemberAccess)result).MemberAccessType = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.MemberAccessType.XmlAttribute;
					}
					else
					{
						if (TokenIs(LookAheadToken, 212))
						{
							// '...' selects XML descendant access.
							if (!Match(212))
							{
								return false;
							}
							
							// After '...', only an XML literal is accepted, unlike the '.@' form, which also
							// takes an XML name.
							if (!Match(18))
							{
								return false;
							}
							
							qualifiedIdentifier3 = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier(TokenText, Token.TextRange);
							result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.MemberAccess(result, qualifiedIdentifier3, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
							((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.MemberAccess)result).MemberAccessType = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.MemberAccessType.XmlDescendent;
						}
						else
						{
							if (TokenIs(LookAheadToken, 209))
							{
								// This returns before '!' is consumed, so the caller sees it next
								// and result holds the chain built so far.
								if (!allowInvocation)
								{
									return true;
								}
								if (!Match(209))
								{
									return false;
								}
								
								// After '!', the name is read with MatchIdentifierOrKeyword, so
								// keywords are accepted here as well.
								if (!this.MatchIdentifierOrKeyword(out qualifiedIdentifier4))
								{
									return false;
								}
								
								// No MemberAccessType is set here, unlike the XML forms, so this
								// node has the same kind as a '.' access.
								result = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.MemberAccess(result, qualifiedIdentifier4, new QuaneniaSoftware.SyntaxEditor.TextRange(startOffset, this.Token.EndOffset));
							}
							else
							{
								// Any other token from set 30 must be '('. Otherwise the parse
								// fails.
								if (!TokenIs(LookAheadToken, 199))
								{
									return false;
								}
								
								// Same early stop as for '!': the '(' is left unconsumed for the
								// caller.
								if (!allowInvocation)
								{
									return true;
								}
								// MatchInvocationExpression receives result by ref and replaces it
								// with the invocation node; because the loop continues afterward,
								// "a(1)(2)" and "a(1).b" both chain.
								if (!MatchInvocationExpression(ref result))
								{
									return false;
								}
							}
						}
					}
				}
			}
			// The loop has stopped at a token outside set 30, and result holds the outermost node.
			// It can still be null if the fallback branch was taken and no postfix token followed.
			return true;
		}
	}
}
