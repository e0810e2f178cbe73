/*
 * Parses one member declaration inside a type body. The member's attributes, modifiers and start
 * offset arrive already parsed. The lookahead token is tested in a fixed order: constant, void
 * method, conversion operator, event, nested type, constructor, then (after a type is matched)
 * operator, field, indexer, method and property. Every branch except the nested-type one builds a
 * declaration node, sets its offsets, documentation and attribute sections, passes it to
 * AddToCurrentScope and returns true. A local typeArguments list collects the enclosing type's
 * generic arguments plus any member type parameters, and is given to MarkGenericParameters and
 * MatchFormalParameterList. On false, tokens already matched are not rewound here.
 */
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;

namespace App.Parsing.CSharp
{

	internal partial class CSharpSemanticParser : RecursiveDescentSemanticParser {
			/// <summary>
			/// Matches a StructMemberDeclaration.
			/// </summary>
			protected virtual bool MatchStructMemberDeclaration(TypeDeclaration parentTypeDeclaration, int nodeStartOffset, AstNodeList attributeSections, Modifiers modifiers) {
				// Seeded with the enclosing type's generic arguments; the void-method and
				// member-name paths later append the member's own type parameters. Types parsed
				// afterwards are then checked against both sets, for example a parameter typed
				// with a method type parameter inside a generic class.
				AstNodeList typeArguments = new AstNodeList(null);
				
				// Copy the type arguments, if any
				if ((parentTypeDeclaration.GenericTypeArguments != null) && (parentTypeDeclaration.GenericTypeArguments.Count > 0))
					typeArguments.AddRange(parentTypeDeclaration.GenericTypeArguments.ToArray());

				#region Constant
				// Constant branch. After token 49 a single type is parsed, and it is shared by
				// every declarator that follows in this FieldDeclaration.
				if (TokenIs(LookAheadToken, 49)) {
					if (!Match(49))
						return false;
					FieldDeclaration fieldDeclaration = new FieldDeclaration(modifiers);
					// Documentation is taken before the type and declarators are consumed.
					fieldDeclaration.Documentation = GetDocumentationComments();
					fieldDeclaration.StartOffset = nodeStartOffset;
					fieldDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
					TypeReference typeReference;
					if (!MatchType(out typeReference))
						return false;
					
					// Compares the parsed type against typeArguments so that references naming a
					// collected generic argument get marked.
					MarkGenericParameters(typeArguments, typeReference, true);

					if (!MatchConstantDeclarator(fieldDeclaration, typeReference))
						return false;
					
					#region VariableDeclarators
					// Each extra declarator after token 129 reuses the same fieldDeclaration and
					// typeReference, so "a = 1, b = 2" yields one node holding two declarators of
					// one type.
					while (TokenIs(LookAheadToken, 129)) {
						if (!Match(129))
							return false;
						if (!MatchConstantDeclarator(fieldDeclaration, typeReference))
							return false;
					}
					#endregion

					// Token 132 must close the constant; EndOffset is then taken from that matched
					// token.
					if (!Match(132))
						return false;
					fieldDeclaration.EndOffset = Token.EndOffset;
					AddToCurrentScope(fieldDeclaration);
					// Result is ignored, so documentation collected at this point is not attached
					// to the field just added.
					GetDocumentationComments();
					return true;
				}
				#endregion

				#region Void_Method
				// Void-method branch: token 116 leads, but inputs whose token two positions ahead
				// is 135 are excluded here and fall through to the later branches.
				if (TokenIs(LookAheadToken, 116) && !TokenIs(GetLookAheadToken(2), 135)) {
					// The return type's range comes from the lookahead token before Match(116)
					// consumes it, so it spans that token's text.
					TypeReference returnType = new TypeReference(StringDecoder.ep(""), LookAheadToken.TextRange);
					TypeReference memberType;
					QualifiedIdentifier memberName;
					AstNodeList typeParameterList;
					bool isExtensionMethod = false;
					if (!Match(116))
						return false;
					// MatchMemberName yields an optional implementing type, the name, and any type
					// parameter list written after the name.
					if (!MatchMemberName(out memberType, out memberName, out typeParameterList))
						return false;
					// Appended before the formal parameters are parsed so parameter types can be
					// matched against the method's own type parameters.
					if ((typeParameterList != null) && (typeParameterList.Count > 0))
						typeArguments.AddRange(typeParameterList.ToArray());
					MethodDeclaration methodDeclaration = new MethodDeclaration(modifiers, memberName);
					methodDeclaration.Documentation = GetDocumentationComments();
					methodDeclaration.StartOffset = nodeStartOffset;
					methodDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
					methodDeclaration.ReturnType = returnType;
					// A qualified name produces an ImplementedMembers entry that pairs the
					// implementing type with the member name.
					if (memberType != null)
						methodDeclaration.ImplementedMembers.Add(new MemberSpecifier(memberType, memberName));
					if (typeParameterList != null)
						methodDeclaration.GenericTypeArguments.AddRange(typeParameterList.ToArray());
					
					// Stays null when no parameter list is parsed, which the checks below treat
					// like an empty list.
					AstNodeList parameters = null;
					if (!Match(126))
						return false;

					// Extension method marker on the first parameter
					if (TokenIs(LookAheadToken, 104) && Match(104)) {
						// Reached only after token 104 was matched; the && short-circuit keeps
						// Match from running otherwise. The marker is accepted only in a class
						// declared static. The same AttributeSection instance, whose single
						// attribute has a TextRange.Deleted range, goes on the method and also on
						// the parent unless parent.IsExtension already holds. Any other parent
						// gets a syntax error at the marker, and parsing continues.
						ClassDeclaration classDeclaration = parentTypeDeclaration as ClassDeclaration;
						if ((classDeclaration != null) && ((classDeclaration.Modifiers & Modifiers.Static) == Modifiers.Static)) {
							isExtensionMethod = true;
							AttributeSection extensionSection = new AttributeSection();
							extensionSection.Attributes.Add(new Attribute(new TypeReference(StringDecoder.ep(""), TextRange.Deleted)));
							methodDeclaration.AttributeSections.Add(extensionSection);
							if (!parentTypeDeclaration.IsExtension)
								parentTypeDeclaration.AttributeSections.Add(extensionSection);
						}
						else
							ReportSyntaxError(Token.TextRange, StringDecoder.ep(""));
					}

					// The formal parameter list is optional and is parsed only when the lookahead
					// is in set 26.
					if (IsInMultiMatchSet(26, LookAheadToken)) {
						if (!MatchFormalParameterList(typeArguments, out parameters))
							return false;
					}
					// An extension marker followed by no parameters reports a syntax error at the
					// current token rather than failing the match.
					if ((parameters != null) && (parameters.Count > 0))
						methodDeclaration.Parameters.AddRange(parameters.ToArray());
					else if (isExtensionMethod)
						ReportSyntaxError(Token.TextRange, StringDecoder.ep(""));

					if (!Match(127))
						return false;
					// Constraint clauses follow the closing token 127 and are matched against this
					// method's own typeParameterList.
					if (IsInMultiMatchSet(17, LookAheadToken)) {
						if (!MatchTypeParameterConstraintsClauses(typeParameterList))
							return false;
					}

					// Token 132 ends a method without a body, token 122 opens a body, and any
					// other token fails the whole member.
					if (TokenIs(LookAheadToken, 132)) {
						if (!Match(132))
							return false;
					}
					else if (TokenIs(LookAheadToken, 122)) {
						// BlockStartOffset is read from the lookahead before the opening token is
						// consumed, so the block span includes it.
						methodDeclaration.BlockStartOffset = LookAheadToken.StartOffset;
						Statement statement;
						// Recorded so the loop can detect token 123 arriving with tokenIndex
						// exactly one past this index.
						int blockStartIndex = tokenIndex;
						if (!Match(122))
							return false;
						bool errorReported = false;
						// Collects statements until input runs out or the break test below fires.
						// Runs of tokens that cannot start a statement are skipped one by one.
						while (!IsAtEnd) {
							if (TokenIs(LookAheadToken, 123) && (tokenIndex == blockStartIndex + 1))
								break;
							// A token that can begin a statement starts an inner loop that keeps
							// matching statements while the lookahead can continue one (set 16 and
							// the same special starts).
							if (TokenIs(LookAheadToken, 21) || IsInMultiMatchSet(15, LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart()) {
								// Resetting here lets the next run of unrecognised tokens report
								// again.
								errorReported = false;
								while (TokenIs(LookAheadToken, 21) || IsInMultiMatchSet(16, LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart()) {
									// In this branch a failed MatchStatement still keeps any
									// partial statement it produced. The token is skipped unless
									// it is 123, leaving that token for the outer loop.
									if (MatchStatement(out statement))
										methodDeclaration.Statements.Add(statement);
									else {
										if (statement != null)
											methodDeclaration.Statements.Add(statement);
										if (!TokenIs(LookAheadToken, 123))
											AdvanceToNext();
									}
								}
							}
							else {
								// Only the first token of an unrecognised run raises an error. For
								// example, three stray tokens in a row give one ReportSyntaxError
								// and three AdvanceToNext calls.
								if (!errorReported) {
									ReportSyntaxError(StringDecoder.ep(""));
									errorReported = true;
								}
								AdvanceToNext();
							}
						}
						// Pending documentation is fetched and dropped, and remaining comments go
						// to the method's Comments before the closing token is consumed.
						GetDocumentationComments();
						AttachComments(methodDeclaration.Comments, false);
						// The result is ignored, so a missing closing token does not fail the
						// member; BlockEndOffset then comes from whichever token is current.
						Match(123);
						methodDeclaration.BlockEndOffset = Token.EndOffset;
					}
					else
						return false;

					// Covers either the token 132 or the end of the block, whichever closed the
					// member.
					methodDeclaration.EndOffset = Token.EndOffset;
					AddToCurrentScope(methodDeclaration);
					return true;
				}
				#endregion

				#region Conversion_Operator

				// Looking for OperatorDeclaration i.e. 'implicit'|'explicit' 'operator'
				if (TokenIs(LookAheadToken, 70) || TokenIs(LookAheadToken, 59)) {
					// Conversion-operator branch: the kind is set from whichever of tokens 70 or
					// 59 leads.
					OperatorType operatorType = OperatorType.None;
					if (TokenIs(LookAheadToken, 70)) {
						if (!Match(70))
							return false;
						operatorType = OperatorType.Implicit;
					}
					else if (TokenIs(LookAheadToken, 59)) {
						if (!Match(59))
							return false;
						operatorType = OperatorType.Explicit;
					}
					else
						return false;

					TypeReference returnType;
					// Token 82 must follow the kind, and the type after it becomes the return
					// type.
					if (!Match(82))
						return false;
					if (!MatchType(out returnType))
						return false;
					
					MarkGenericParameters(typeArguments, returnType, true);
					
					if (!Match(126))
						return false;
					// Captured before the parameter type is consumed, so the parameter's span runs
					// from its type to its name.
					int parameterStartOffset = LookAheadToken.StartOffset;
					TypeReference parameterType;
					if (!MatchType(out parameterType))
						return false;
					
					MarkGenericParameters(typeArguments, parameterType, true);
					
					if (!MatchSimpleIdentifier())
						return false;
					
					// TokenText is read right after MatchSimpleIdentifier, while the identifier is
					// still the current token; exactly one parameter is accepted.
					ParameterDeclaration parameterDeclaration = new ParameterDeclaration(ParameterModifiers.None, TokenText);
					parameterDeclaration.StartOffset = parameterStartOffset;
					parameterDeclaration.EndOffset = Token.EndOffset;
					parameterDeclaration.ParameterType = parameterType;
					
					if (!Match(127))
						return false;
					OperatorDeclaration operatorDeclaration = new OperatorDeclaration(modifiers, operatorType);
					// Documentation is fetched only after the whole signature has been matched.
					operatorDeclaration.Documentation = GetDocumentationComments();
					operatorDeclaration.StartOffset = nodeStartOffset;
					operatorDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
					operatorDeclaration.ReturnType = returnType;
					if (parameterDeclaration != null)
						operatorDeclaration.Parameters.Add(parameterDeclaration);

					// The body is handled like the method body above, with one difference noted
					// below.
					if (TokenIs(LookAheadToken, 132)) {
						if (!Match(132))
							return false;
					}
					else if (TokenIs(LookAheadToken, 122)) {
						operatorDeclaration.BlockStartOffset = LookAheadToken.StartOffset;
						Statement statement;
						int blockStartIndex = tokenIndex;
						if (!Match(122))
							return false;
						bool errorReported = false;
						while (!IsAtEnd) {
							if (TokenIs(LookAheadToken, 123) && (tokenIndex == blockStartIndex + 1))
								break;
							if (TokenIs(LookAheadToken, 21) || IsInMultiMatchSet(15, LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart()) {
								errorReported = false;
								while (TokenIs(LookAheadToken, 21) || IsInMultiMatchSet(16, LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart()) {
									// Here a failed MatchStatement keeps no partial statement,
									// unlike the void-method branch.
									if (MatchStatement(out statement))
										operatorDeclaration.Statements.Add(statement);
									else if (!TokenIs(LookAheadToken, 123))
										AdvanceToNext();
								}
							}
							else {
								if (!errorReported) {
									ReportSyntaxError(StringDecoder.ep(""));
									errorReported = true;
								}
								AdvanceToNext();
							}
						}
						GetDocumentationComments();
						AttachComments(operatorDeclaration.Comments, false);
						Match(123);
						operatorDeclaration.BlockEndOffset = Token.EndOffset;
					}
					else
						return false;
					
					operatorDeclaration.EndOffset = Token.EndOffset;
					AddToCurrentScope(operatorDeclaration);
					// Documentation read after the node is added is dropped, not attached to this
					// operator.
					GetDocumentationComments();
					return true;
				}
				#endregion

				#region Event
				// Event branch: type, then member name, then either token 132 or one or more
				// accessor groups opened by token 122.
				if (TokenIs(LookAheadToken, 58)) {
					if (!Match(58))
						return false;
					TypeReference eventType;
					if (!MatchType(out eventType))
						return false;

					// The event type is checked against the enclosing type's generic arguments
					// only, since no member type parameters are appended in this branch.
					MarkGenericParameters(typeArguments, eventType, true);

					TypeReference memberType;
					QualifiedIdentifier memberName;
					AstNodeList typeParameterList;
					if (!MatchMemberName(out memberType, out memberName, out typeParameterList))
						return false;
					EventDeclaration eventDeclaration = new EventDeclaration(modifiers, memberName);
					eventDeclaration.Documentation = GetDocumentationComments();
					eventDeclaration.StartOffset = nodeStartOffset;
					eventDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
					eventDeclaration.EventType = eventType;
					if (memberType != null)
						eventDeclaration.ImplementedMembers.Add(new MemberSpecifier(memberType, memberName));

					if (TokenIs(LookAheadToken, 132)) {
						if (!Match(132))
							return false;
					}
					else if (TokenIs(LookAheadToken, 122)) {
						// Each pass consumes one opening token 122, reads one accessor and
						// optionally a second, then matches the closing token. The loop repeats
						// while another 122 follows.
						while (TokenIs(LookAheadToken, 122)) {
							AttributeSection attributeSection;
							bool isAddAccessor = true;
							Statement bodyStatement = null;
							if (!Match(122))
								return false;
							AccessorDeclaration accessor = new AccessorDeclaration();
							// Taken before attributes and modifiers are read, so the accessor span
							// includes them.
							accessor.StartOffset = LookAheadToken.StartOffset;
							while (TokenIs(LookAheadToken, 124)) {
								if (!MatchAttributeSection(out attributeSection))
									return false;
								accessor.AttributeSections.Add(attributeSection);
							}
							Modifiers accessorModifiers;
							// Modifiers are OR-combined, so two modifier tokens leave both flags
							// set on the accessor.
							while (IsInMultiMatchSet(21, LookAheadToken)) {
								if (!MatchModifier(out accessorModifiers))
									return false;
								accessor.Modifiers |= accessorModifiers;
							}
							// Token 38 marks an add accessor and token 92 a remove accessor; any
							// other token fails the event.
							if (TokenIs(LookAheadToken, 38)) {
								if (!Match(38))
									return false;
								isAddAccessor = true;
							}
							else if (TokenIs(LookAheadToken, 92)) {
								if (!Match(92))
									return false;
								isAddAccessor = false;
							}
							else
								return false;
							if (TokenIs(LookAheadToken, 132)) {
								if (!Match(132))
									return false;
							}
							else if (TokenIs(LookAheadToken, 122)) {
								if (!MatchBlock(out bodyStatement))
									return false;
							}
							else
								return false;
							// The cast yields null when the accessor ended with token 132, because
							// bodyStatement stays null in that case.
							accessor.BlockStatement = bodyStatement as BlockStatement;
							accessor.EndOffset = Token.EndOffset;
							// The slot is chosen by kind. If a second accessor has the same kind,
							// it replaces the first in that slot.
							if (isAddAccessor)
								eventDeclaration.AddAccessor = accessor;
							else
								eventDeclaration.RemoveAccessor = accessor;

							// Second accessor
							if (IsInMultiMatchSet(27, LookAheadToken)) {
								// Locals are reset so the first accessor's kind and body do not
								// carry into the second when the second has no body.
								isAddAccessor = true;
								bodyStatement = null;
								accessor = new AccessorDeclaration();
								accessor.StartOffset = LookAheadToken.StartOffset;
								while (TokenIs(LookAheadToken, 124)) {
									if (!MatchAttributeSection(out attributeSection))
										return false;
									accessor.AttributeSections.Add(attributeSection);
								}
								while (IsInMultiMatchSet(21, LookAheadToken)) {
									if (!MatchModifier(out accessorModifiers))
										return false;
									accessor.Modifiers |= accessorModifiers;
								}
								if (TokenIs(LookAheadToken, 38)) {
									if (!Match(38))
										return false;
									isAddAccessor = true;
								}
								else if (TokenIs(LookAheadToken, 92)) {
									if (!Match(92))
										return false;
									isAddAccessor = false;
								}
								else
									return false;
								if (TokenIs(LookAheadToken, 132)) {
									if (!Match(132))
										return false;
								}
								else if (TokenIs(LookAheadToken, 122)) {
									if (!MatchBlock(out bodyStatement))
										return false;
								}
								else
									return false;
								accessor.BlockStatement = bodyStatement as BlockStatement;
								accessor.EndOffset = Token.EndOffset;
								if (isAddAccessor)
									eventDeclaration.AddAccessor = accessor;
								else
									eventDeclaration.RemoveAccessor = accessor;
							}
							// Documentation is dropped and the closing-token result is ignored, as
							// in the method body.
							GetDocumentationComments();
							Match(123);
						}
					}
					else
						return false;

					eventDeclaration.EndOffset = Token.EndOffset;
					AddToCurrentScope(eventDeclaration);
					GetDocumentationComments();
					return true;
				}
				#endregion

				#region Nested_Declarations
				
				// Looking for NestedDeclaration
				if (IsInMultiMatchSet(28, LookAheadToken))
					return MatchTypeDeclaration(nodeStartOffset, attributeSections, modifiers);
				#endregion

				// Every remaining branch needs a lookahead in set 29; otherwise false is returned
				// with nothing consumed in this method.
				if (!IsInMultiMatchSet(29, LookAheadToken))
					return false;

				#region Constructor
				// Must run before MatchType below, because that call consumes the type tokens that
				// the constructor branch reads as its name through MatchIdentifier.
				if (IsTypeThenToken(126)) {
					QualifiedIdentifier constructorName;
					if (!MatchIdentifier(out constructorName))
						return false;
					// Decided only from the passed modifiers. A static constructor skips parameter
					// parsing and any initializer.
					bool isStaticConstructor = (modifiers & Modifiers.Static) == Modifiers.Static;
					ConstructorDeclaration constructorDeclaration = new ConstructorDeclaration(modifiers, constructorName);
					constructorDeclaration.Documentation = GetDocumentationComments();
					constructorDeclaration.StartOffset = nodeStartOffset;
					constructorDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
					
					AstNodeList constructorParameters = null;
					if (!Match(126))
						return false;
					// For a static constructor no parameters are parsed, so anything but token 127
					// after the opening token makes Match(127) fail.
					if (!isStaticConstructor) {
						if (IsInMultiMatchSet(26, LookAheadToken)) {
							if (!MatchFormalParameterList(typeArguments, out constructorParameters))
								return false;
						}
						if (constructorParameters != null)
							constructorDeclaration.Parameters.AddRange(constructorParameters.ToArray());
					}
					if (!Match(127))
						return false;
					
					// Check for constructor initializers
					if (!isStaticConstructor && TokenIs(LookAheadToken, 130)) {
						if (!Match(130))
							return false;
						if (TokenIs(LookAheadToken, 40)) {
							if (!Match(40))
								return false;
							constructorDeclaration.InitializerType = ConstructorInitializerType.Base;
						}
						else if (TokenIs(LookAheadToken, 104)) {
							if (!Match(104))
								return false;
							constructorDeclaration.InitializerType = ConstructorInitializerType.This;
						}
						else
							return false;
						
						// Match any argument list
						AstNodeList initializerArguments = null;
						if (!Match(126))
							return false;
						// The argument list is optional, so an empty pair of tokens 126/127 leaves
						// initializerArguments null.
						if (TokenIs(LookAheadToken, 21) || IsInMultiMatchSet(7, LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart()) {
							if (!MatchArgumentList(out initializerArguments))
								return false;
						}
						if (!Match(127))
							return false;
						// Arguments are copied only after the closing token matched, so a failed
						// initializer adds none.
						if (initializerArguments != null)
							constructorDeclaration.InitializerArguments.AddRange(initializerArguments.ToArray());
					}

					// Body handling matches the operator branch: either no body, or a block where
					// failed statements are not kept.
					if (TokenIs(LookAheadToken, 132)) {
						if (!Match(132))
							return false;
					}
					else if (TokenIs(LookAheadToken, 122)) {
						constructorDeclaration.BlockStartOffset = LookAheadToken.StartOffset;
						Statement statement;
						int blockStartIndex = tokenIndex;
						if (!Match(122))
							return false;
						bool errorReported = false;
						while (!IsAtEnd) {
							if (TokenIs(LookAheadToken, 123) && (tokenIndex == blockStartIndex + 1))
								break;
							if (TokenIs(LookAheadToken, 21) || IsInMultiMatchSet(15, LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart()) {
								errorReported = false;
								while (TokenIs(LookAheadToken, 21) || IsInMultiMatchSet(16, LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart()) {
									if (MatchStatement(out statement))
										constructorDeclaration.Statements.Add(statement);
									else if (!TokenIs(LookAheadToken, 123))
										AdvanceToNext();
								}
							}
							else {
								if (!errorReported) {
									ReportSyntaxError(StringDecoder.ep(""));
									errorReported = true;
								}
								AdvanceToNext();
							}
						}
						GetDocumentationComments();
						AttachComments(constructorDeclaration.Comments, false);
						Match(123);
						constructorDeclaration.BlockEndOffset = Token.EndOffset;
					}
					else
						return false;
					
					constructorDeclaration.EndOffset = Token.EndOffset;
					AddToCurrentScope(constructorDeclaration);
					return true;
				}
				#endregion

				// The remaining branches share this leading type. It becomes an operator's return
				// type, a field's type, or the type of an indexer, method or property.
				TypeReference type;
				if (!MatchType(out type))
					return false;
				MarkGenericParameters(typeArguments, type, true);

				#region Operator
				// Operator branch: token 82 and an overloadable operator, then one or two
				// parameters in parentheses.
				if (TokenIs(LookAheadToken, 82)) {
					OperatorType operatorType;
					TypeReference firstParameterType;
					ParameterDeclaration firstParameter;
					TypeReference secondParameterType = null;
					ParameterDeclaration secondParameter = null;
					if (!Match(82))
						return false;
					if (!MatchOverloadableOperator(out operatorType))
						return false;
					if (!Match(126))
						return false;
					// Taken before the first parameter's type is consumed so its span covers type
					// and name.
					int parameterStartOffset = LookAheadToken.StartOffset;
					if (!MatchType(out firstParameterType))
						return false;
					MarkGenericParameters(typeArguments, firstParameterType, true);
					if (!MatchSimpleIdentifier())
						return false;
					firstParameter = new ParameterDeclaration(ParameterModifiers.None, TokenText);
					firstParameter.StartOffset = parameterStartOffset;
					firstParameter.EndOffset = Token.EndOffset;
					firstParameter.ParameterType = firstParameterType;

					// A second parameter is parsed only after token 129, so a one-parameter
					// operator ends with Parameters.Count of 1 and a two-parameter one with 2.
					if (TokenIs(LookAheadToken, 129)) {
						parameterStartOffset = LookAheadToken.StartOffset;
						if (!Match(129))
							return false;
						if (!MatchType(out secondParameterType))
							return false;
						MarkGenericParameters(typeArguments, secondParameterType, true);
						if (!MatchSimpleIdentifier())
							return false;
						secondParameter = new ParameterDeclaration(ParameterModifiers.None, TokenText);
						secondParameter.StartOffset = parameterStartOffset;
						secondParameter.EndOffset = Token.EndOffset;
						secondParameter.ParameterType = secondParameterType;
					}
					
					if (!Match(127))
						return false;
					
					// The node is created after the full signature, so documentation is read at
					// that point.
					OperatorDeclaration operatorDeclaration = new OperatorDeclaration(modifiers, operatorType);
					operatorDeclaration.Documentation = GetDocumentationComments();
					operatorDeclaration.StartOffset = nodeStartOffset;
					operatorDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
					operatorDeclaration.ReturnType = type;
					if (firstParameter != null)
						operatorDeclaration.Parameters.Add(firstParameter);
					if (secondParameter != null)
						operatorDeclaration.Parameters.Add(secondParameter);

					if (TokenIs(LookAheadToken, 132)) {
						if (!Match(132))
							return false;
					}
					else if (TokenIs(LookAheadToken, 122)) {
						operatorDeclaration.BlockStartOffset = LookAheadToken.StartOffset;
						Statement statement;
						int blockStartIndex = tokenIndex;
						if (!Match(122))
							return false;
						bool errorReported = false;
						while (!IsAtEnd) {
							if (TokenIs(LookAheadToken, 123) && (tokenIndex == blockStartIndex + 1))
								break;
							if (TokenIs(LookAheadToken, 21) || IsInMultiMatchSet(15, LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart()) {
								errorReported = false;
								while (TokenIs(LookAheadToken, 21) || IsInMultiMatchSet(16, LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart()) {
									if (MatchStatement(out statement))
										operatorDeclaration.Statements.Add(statement);
									else if (!TokenIs(LookAheadToken, 123))
										AdvanceToNext();
								}
							}
							else {
								if (!errorReported) {
									ReportSyntaxError(StringDecoder.ep(""));
									errorReported = true;
								}
								AdvanceToNext();
							}
						}
						GetDocumentationComments();
						AttachComments(operatorDeclaration.Comments, false);
						Match(123);
						operatorDeclaration.BlockEndOffset = Token.EndOffset;
					}
					else
						return false;
					
					operatorDeclaration.EndOffset = Token.EndOffset;
					AddToCurrentScope(operatorDeclaration);
					return true;
				}
				#endregion

				// Field, indexer, method and property all need a lookahead in set 30 after the
				// type.
				if (!IsInMultiMatchSet(30, LookAheadToken))
					return false;

				#region Field
				// Field branch, selected by IsVariableDeclaratorStart; like constants, all
				// declarators share one type and one node.
				if (IsVariableDeclaratorStart()) {
					FieldDeclaration fieldDeclaration = new FieldDeclaration(modifiers);
					fieldDeclaration.Documentation = GetDocumentationComments();
					fieldDeclaration.StartOffset = nodeStartOffset;
					fieldDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
					if (!MatchVariableDeclarator(fieldDeclaration, type))
						return false;
					
					#region VariableDeclarators
					while (TokenIs(LookAheadToken, 129)) {
						if (!Match(129))
							return false;
						if (!MatchVariableDeclarator(fieldDeclaration, type))
							return false;
					}
					#endregion

					// Token 132 must close the field; EndOffset comes from that token.
					if (!Match(132))
						return false;
					fieldDeclaration.EndOffset = Token.EndOffset;
					AddToCurrentScope(fieldDeclaration);
					return true;
				}
				#endregion

				// The name is shared by the indexer, method and property branches. implementedType
				// is set only for a qualified name.
				TypeReference implementedType;
				QualifiedIdentifier name;
				AstNodeList genericParameters;
				if (!MatchMemberName(out implementedType, out name, out genericParameters))
					return false;
				// Appended so formal parameters parsed below can refer to the member's type
				// parameters.
				if ((genericParameters != null) && (genericParameters.Count > 0))
					typeArguments.AddRange(genericParameters.ToArray());

				#region Indexer
				// Indexer branch: a parameter list between tokens 124 and 125, stored as a
				// PropertyDeclaration with a null name.
				if (TokenIs(LookAheadToken, 124)) {
					if (!Match(124))
						return false;
					AstNodeList indexerParameters;
					if (!MatchFormalParameterList(typeArguments, out indexerParameters))
						return false;
					if (!Match(125))
						return false;
					PropertyDeclaration indexerDeclaration = new PropertyDeclaration(modifiers, null);
					indexerDeclaration.Documentation = GetDocumentationComments();
					indexerDeclaration.StartOffset = nodeStartOffset;
					indexerDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
					indexerDeclaration.ReturnType = type;
					if (implementedType != null)
						indexerDeclaration.ImplementedMembers.Add(new MemberSpecifier(implementedType, name));
					indexerDeclaration.Parameters.AddRange(indexerParameters.ToArray());
					
					// BlockStartOffset is taken from the lookahead, and Match(122) below must
					// succeed or the indexer fails.
					indexerDeclaration.BlockStartOffset = LookAheadToken.StartOffset;
					AttributeSection attributeSection;
					bool isGetter = true;
					Statement bodyStatement = null;
					if (!Match(122))
						return false;
					Modifiers accessorModifiers;
					AccessorDeclaration accessor = new AccessorDeclaration();
					// Accessor span starts before its attributes and modifiers.
					accessor.StartOffset = LookAheadToken.StartOffset;
					while (TokenIs(LookAheadToken, 124)) {
						if (!MatchAttributeSection(out attributeSection))
							return false;
						accessor.AttributeSections.Add(attributeSection);
					}
					while (IsInMultiMatchSet(21, LookAheadToken)) {
						if (!MatchModifier(out accessorModifiers))
							return false;
						accessor.Modifiers |= accessorModifiers;
					}
					// Token 67 selects the get slot and token 96 the set slot; any other token
					// fails the member.
					if (TokenIs(LookAheadToken, 67)) {
						if (!Match(67))
							return false;
						isGetter = true;
					}
					else if (TokenIs(LookAheadToken, 96)) {
						if (!Match(96))
							return false;
						isGetter = false;
					}
					else
						return false;
					if (TokenIs(LookAheadToken, 132)) {
						if (!Match(132))
							return false;
					}
					else if (TokenIs(LookAheadToken, 122)) {
						if (!MatchBlock(out bodyStatement))
							return false;
					}
					else
						return false;
					// Null when the accessor ended with token 132.
					accessor.BlockStatement = bodyStatement as BlockStatement;
					accessor.EndOffset = Token.EndOffset;
					if (isGetter)
						indexerDeclaration.GetAccessor = accessor;
					else
						indexerDeclaration.SetAccessor = accessor;

					// Second accessor
					if (IsInMultiMatchSet(31, LookAheadToken)) {
						isGetter = true;
						bodyStatement = null;
						accessor = new AccessorDeclaration();
						accessor.StartOffset = LookAheadToken.StartOffset;
						while (TokenIs(LookAheadToken, 124)) {
							if (!MatchAttributeSection(out attributeSection))
								return false;
							accessor.AttributeSections.Add(attributeSection);
						}
						while (IsInMultiMatchSet(21, LookAheadToken)) {
							if (!MatchModifier(out accessorModifiers))
								return false;
							accessor.Modifiers |= accessorModifiers;
						}
						if (TokenIs(LookAheadToken, 67)) {
							if (!Match(67))
								return false;
							isGetter = true;
						}
						else if (TokenIs(LookAheadToken, 96)) {
							if (!Match(96))
								return false;
							isGetter = false;
						}
						else
							return false;
						if (TokenIs(LookAheadToken, 132)) {
							if (!Match(132))
								return false;
						}
						else if (TokenIs(LookAheadToken, 122)) {
							if (!MatchBlock(out bodyStatement))
								return false;
						}
						else
							return false;
						accessor.BlockStatement = bodyStatement as BlockStatement;
						accessor.EndOffset = Token.EndOffset;
						if (isGetter)
							indexerDeclaration.GetAccessor = accessor;
						else
							indexerDeclaration.SetAccessor = accessor;
					}

					// The closing-token result is ignored. BlockEndOffset and EndOffset both come
					// from the current token.
					GetDocumentationComments();
					Match(123);
					indexerDeclaration.BlockEndOffset = Token.EndOffset;
					indexerDeclaration.EndOffset = Token.EndOffset;
					AddToCurrentScope(indexerDeclaration);
					return true;
				}
				#endregion

				// After the member name, only token 126 (method) or token 122 (property) can
				// continue.
				if (!TokenIs(LookAheadToken, 126) && !TokenIs(LookAheadToken, 122))
					return false;

				#region Method
				if (TokenIs(LookAheadToken, 126)) {
					// Method branch: like the void-method branch, but the return type is the
					// matched type and the type parameters come from genericParameters.
					MethodDeclaration methodDeclaration = new MethodDeclaration(modifiers, name);
					methodDeclaration.Documentation = GetDocumentationComments();
					methodDeclaration.StartOffset = nodeStartOffset;
					methodDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
					if (type != null) {
						methodDeclaration.ReturnType = type;
						MarkGenericParameters(typeArguments, type, true);
					}
					if (implementedType != null)
						methodDeclaration.ImplementedMembers.Add(new MemberSpecifier(implementedType, name));
					if (genericParameters != null)
						methodDeclaration.GenericTypeArguments.AddRange(genericParameters.ToArray());

					AstNodeList parameters = null;
					bool isExtensionMethod = false;
					if (!Match(126))
						return false;

					// Extension method marker on the first parameter
					if (TokenIs(LookAheadToken, 104) && Match(104)) {
						// Same extension-marker handling as in the void-method branch: accepted
						// only in a static class, with one shared attribute section added to the
						// method and possibly the parent.
						ClassDeclaration classDeclaration = parentTypeDeclaration as ClassDeclaration;
						if ((classDeclaration != null) && ((classDeclaration.Modifiers & Modifiers.Static) == Modifiers.Static)) {
							isExtensionMethod = true;
							AttributeSection extensionSection = new AttributeSection();
							extensionSection.Attributes.Add(new Attribute(new TypeReference(StringDecoder.ep(""), TextRange.Deleted)));
							methodDeclaration.AttributeSections.Add(extensionSection);
							if (!parentTypeDeclaration.IsExtension)
								parentTypeDeclaration.AttributeSections.Add(extensionSection);
						}
						else
							ReportSyntaxError(Token.TextRange, StringDecoder.ep(""));
					}

					if (IsInMultiMatchSet(26, LookAheadToken)) {
						if (!MatchFormalParameterList(typeArguments, out parameters))
							return false;
					}
					// An extension marker without following parameters reports an error at the
					// current token.
					if ((parameters != null) && (parameters.Count > 0))
						methodDeclaration.Parameters.AddRange(parameters.ToArray());
					else if (isExtensionMethod)
						ReportSyntaxError(Token.TextRange, StringDecoder.ep(""));

					if (!Match(127))
						return false;
					if (IsInMultiMatchSet(17, LookAheadToken)) {
						// Constraint clauses are matched against genericParameters, the type
						// parameters read with the member name.
						if (!MatchTypeParameterConstraintsClauses(genericParameters))
							return false;
					}

					if (TokenIs(LookAheadToken, 132)) {
						if (!Match(132))
							return false;
					}
					else if (TokenIs(LookAheadToken, 122)) {
						methodDeclaration.BlockStartOffset = LookAheadToken.StartOffset;
						Statement statement;
						int blockStartIndex = tokenIndex;
						if (!Match(122))
							return false;
						bool errorReported = false;
						while (!IsAtEnd) {
							if (TokenIs(LookAheadToken, 123) && (tokenIndex == blockStartIndex + 1))
								break;
							if (TokenIs(LookAheadToken, 21) || IsInMultiMatchSet(15, LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart()) {
								errorReported = false;
								while (TokenIs(LookAheadToken, 21) || IsInMultiMatchSet(16, LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart()) {
									// A failed statement is dropped, and the token is skipped
									// unless it is 123.
									if (MatchStatement(out statement))
										methodDeclaration.Statements.Add(statement);
									else if (!TokenIs(LookAheadToken, 123))
										AdvanceToNext();
								}
							}
							else {
								if (!errorReported) {
									ReportSyntaxError(StringDecoder.ep(""));
									errorReported = true;
								}
								AdvanceToNext();
							}
						}
						GetDocumentationComments();
						AttachComments(methodDeclaration.Comments, false);
						// The result is ignored; BlockEndOffset comes from the current token
						// either way.
						Match(123);
						methodDeclaration.BlockEndOffset = Token.EndOffset;
					}
					else
						return false;

					methodDeclaration.EndOffset = Token.EndOffset;
					AddToCurrentScope(methodDeclaration);
					return true;
				}
				#endregion

				#region Property
				
				// Looking for PropertyDeclaration BasicType|IDENTIFIER IDENTIFIER ['get'|'set']
				if (TokenIs(LookAheadToken, 122)) {
					// Property branch: the named PropertyDeclaration takes the matched type as
					// ReturnType and reads one or two accessors.
					PropertyDeclaration propertyDeclaration = new PropertyDeclaration(modifiers, name);
					propertyDeclaration.Documentation = GetDocumentationComments();
					propertyDeclaration.StartOffset = nodeStartOffset;
					propertyDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
					propertyDeclaration.ReturnType = type;
					if (implementedType != null)
						propertyDeclaration.ImplementedMembers.Add(new MemberSpecifier(implementedType, name));
					
					// Recorded before the opening token 122 is consumed.
					propertyDeclaration.BlockStartOffset = LookAheadToken.StartOffset;
					AttributeSection attributeSection;
					bool isGetter = true;
					Statement bodyStatement = null;
					if (!Match(122))
						return false;
					Modifiers accessorModifiers;
					AccessorDeclaration accessor = new AccessorDeclaration();
					accessor.StartOffset = LookAheadToken.StartOffset;
					while (TokenIs(LookAheadToken, 124)) {
						if (!MatchAttributeSection(out attributeSection))
							return false;
						accessor.AttributeSections.Add(attributeSection);
					}
					while (IsInMultiMatchSet(21, LookAheadToken)) {
						if (!MatchModifier(out accessorModifiers))
							return false;
						accessor.Modifiers |= accessorModifiers;
					}
					// Token 67 fills GetAccessor and token 96 fills SetAccessor; any other token
					// fails the member.
					if (TokenIs(LookAheadToken, 67)) {
						if (!Match(67))
							return false;
						isGetter = true;
					}
					else if (TokenIs(LookAheadToken, 96)) {
						if (!Match(96))
							return false;
						isGetter = false;
					}
					else
						return false;
					if (TokenIs(LookAheadToken, 132)) {
						if (!Match(132))
							return false;
					}
					else if (TokenIs(LookAheadToken, 122)) {
						if (!MatchBlock(out bodyStatement))
							return false;
					}
					else
						return false;
					// Stays null for an accessor that ended with token 132.
					accessor.BlockStatement = bodyStatement as BlockStatement;
					accessor.EndOffset = Token.EndOffset;
					if (isGetter)
						propertyDeclaration.GetAccessor = accessor;
					else
						propertyDeclaration.SetAccessor = accessor;

					// Second accessor
					if (IsInMultiMatchSet(31, LookAheadToken)) {
						// Reset so the second accessor starts as a getter with no body until its
						// own tokens decide otherwise.
						isGetter = true;
						bodyStatement = null;
						accessor = new AccessorDeclaration();
						accessor.StartOffset = LookAheadToken.StartOffset;
						while (TokenIs(LookAheadToken, 124)) {
							if (!MatchAttributeSection(out attributeSection))
								return false;
							accessor.AttributeSections.Add(attributeSection);
						}
						while (IsInMultiMatchSet(21, LookAheadToken)) {
							if (!MatchModifier(out accessorModifiers))
								return false;
							accessor.Modifiers |= accessorModifiers;
						}
						if (TokenIs(LookAheadToken, 67)) {
							if (!Match(67))
								return false;
							isGetter = true;
						}
						else if (TokenIs(LookAheadToken, 96)) {
							if (!Match(96))
								return false;
							isGetter = false;
						}
						else
							return false;
						if (TokenIs(LookAheadToken, 132)) {
							if (!Match(132))
								return false;
						}
						else if (TokenIs(LookAheadToken, 122)) {
							if (!MatchBlock(out bodyStatement))
								return false;
						}
						else
							return false;
						accessor.BlockStatement = bodyStatement as BlockStatement;
						accessor.EndOffset = Token.EndOffset;
						if (isGetter)
							propertyDeclaration.GetAccessor = accessor;
						else
							propertyDeclaration.SetAccessor = accessor;
					}

					// The closing-token result is ignored, so BlockEndOffset and EndOffset come
					// from whatever token is current.
					GetDocumentationComments();
					Match(123);
					propertyDeclaration.BlockEndOffset = Token.EndOffset;
					propertyDeclaration.EndOffset = Token.EndOffset;
					AddToCurrentScope(propertyDeclaration);
					return true;
				}
				#endregion

				return false;
			}
	}
}
