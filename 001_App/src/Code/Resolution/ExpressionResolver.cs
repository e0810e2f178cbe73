/*
 * Infers the .NET type of an expression syntax node for the SyntaxEditor .NET add-on, using the
 * node's shape alone where it can and a name lookup otherwise. For name, member-access and call
 * nodes, Resolve makes a copy of the caller's context with CopyContext and fills it with Init, one
 * item per identifier. It then asks the library to resolve that chain and reads the resolved info
 * of the final item. CreateInitializerClass and the lambda-parameter helpers are built on Resolve
 * and on the same copy-Init-ResolveForCode sequence, so the caller's own context items are never
 * changed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Context;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;
using QuaneniaSoftware.SyntaxEditor.Addons.VB;
using QuaneniaSoftware.SyntaxEditor.Addons.CSharp;

namespace Code.Resolution
{
	/// <summary>
	/// Stateless helper: every member is static and works only through the context and nodes passed
	/// in.
	/// </summary>
	internal class ExpressionResolver {
		/// <summary>
		/// Builds a fresh context of the matching language at the same target offset. Anything that
		/// is not a DotNetSyntaxLanguage set to VB gets a CSharpContext, including a null or
		/// non-.NET language, which is then passed on as null.
		/// </summary>
		private static DotNetContext CopyContext(DotNetContext originalContext) {
			DotNetContext context;
			DotNetSyntaxLanguage language = originalContext.Language as DotNetSyntaxLanguage;
			if ((language != null) && (language.LanguageType == DotNetLanguage.VB)) {
				context = new VBContext(originalContext, language, originalContext.TargetOffset);
			}
			else {
				context = new CSharpContext(originalContext, language, originalContext.TargetOffset);
			}

			// The compilation unit and project resolver are copied across explicitly because
			// ResolveForCode in Resolve and ResolveParameter reads them from the copy.
			context.CompilationUnit = originalContext.CompilationUnit;
			context.ProjectResolver = originalContext.ProjectResolver;

			return context;
		}

		/// <summary>
		/// Flattens an expression into context items by recursing leftward and inserting each name
		/// at index 0, so items end up in source order. For example, a.b.c is MemberAccess(c) over
		/// a.b: "c" is inserted, then "b" goes before it, then "a", giving [a, b, c]. Node kinds
		/// not handled here add nothing.
		/// </summary>
		private static void Init(DotNetContext searchContext, IDomType targetDomType, Expression targetNode) {
			Expression parentExpression = targetNode;
			if (parentExpression == null) {
				return;
			}

			switch (parentExpression.NodeType) {
				case DotNetNodeType.InvocationExpression:
					InvocationExpression invocationExpression = parentExpression as InvocationExpression;
					if ((invocationExpression == null) || (invocationExpression.Expression == null)) {
						return;
					}
					// The callee is flattened first, so the argument data below attaches to the
					// item the callee produced rather than to an empty context.
					Init(searchContext, targetDomType, invocationExpression.Expression);

					#region Set argument types
					// Set the context item's arugment types
					if (searchContext.Items.Length >= 1) {
						// Only reached when the callee added at least one item; arguments are
						// stored unresolved, as their expression nodes, for the library to match
						// against overloads.
						IAstNodeList argumentExpressionNodeList = invocationExpression.Arguments;
						if (argumentExpressionNodeList != null) {
							int argumentExpressionCount = argumentExpressionNodeList.Count;
							if (argumentExpressionCount > 0) {
								DotNetContextItem targetContextItem = searchContext.TargetItem;
								// An indexer call such as x[1, 2] also records how many indexer
								// parameters to look for, here 2.
								if (invocationExpression.IsIndexerInvocation) {
									targetContextItem.IndexerParameterCounts = new int[] { argumentExpressionNodeList.Count };
								}
								targetContextItem.UnresolvedArguments = new Expression[argumentExpressionNodeList.Count];
								for (int i = 0; i < targetContextItem.UnresolvedArguments.Length; i++) {
									targetContextItem.UnresolvedArguments[i] = argumentExpressionNodeList[i] as Expression;
								}
							}
						}
					}
					#endregion

					return;
				case DotNetNodeType.MemberAccess:
					MemberAccess memberAccess = parentExpression as MemberAccess;
					if (memberAccess == null) {
						return;
					}

					// A member access with no member name adds nothing and stops, so its left side
					// is not flattened either.
					QualifiedIdentifier qualifiedIdentifier = memberAccess.MemberName;
					if (qualifiedIdentifier != null) {
						searchContext.InsertItems(0, new DotNetContextItem[] { new DotNetContextItem(TextRange.Deleted, qualifiedIdentifier.Text) });
						Init(searchContext, targetDomType, memberAccess.Expression);
					}
					return;
				case DotNetNodeType.SimpleName:
					SimpleName name = parentExpression as SimpleName;
					if (name != null) {
						searchContext.InsertItems(0, new DotNetContextItem[] {
							new DotNetContextItem(TextRange.Deleted, name.Name)
						});
					}
					return;
				// Any literal, whatever its literal type, is entered as a string-literal item with
				// a deleted text range.
				case DotNetNodeType.LiteralExpression:
					LiteralExpression literal = parentExpression as LiteralExpression;
					if (literal != null) {
						searchContext.InsertItems(0, new DotNetContextItem[] {
							new DotNetContextItem(DotNetContextItemType.StringLiteral, TextRange.Deleted)
						});
					}
					return;
			}
		}

		/// <summary>
		/// Returns a type reference for the expression, or null when the node is null, its kind is
		/// not handled, or a lookup fails. Wrapper nodes recurse into their child; operators and
		/// literals map to fixed type names read from SR; names, member accesses and calls go
		/// through a copied context and the project resolver.
		/// </summary>
		internal static IDomTypeReference Resolve(DotNetContext context, IDomType domType, Expression expressionNode) {
			Expression currentExpressionNode = expressionNode;
			if (currentExpressionNode != null) {
				switch (expressionNode.NodeType) {
					// These node kinds all derive from ChildExpressionExpression, so they take
					// their child's type; (x) or -x resolves exactly as x does.
					case DotNetNodeType.ArgumentExpression:
					case DotNetNodeType.CheckedExpression:
					case DotNetNodeType.ParenthesizedExpression:
					case DotNetNodeType.UncheckedExpression:
					case DotNetNodeType.UnaryExpression:
						ChildExpressionExpression childExpressionExpression = expressionNode as ChildExpressionExpression;
						if (childExpressionExpression != null) {
							return Resolve(context, domType, childExpressionExpression.Expression);
						}
						break;
					case DotNetNodeType.BinaryExpression:
						BinaryExpression binaryExpression = expressionNode as BinaryExpression;
						if (binaryExpression != null) {
							// Both operands must resolve; if either gives null, the switch is
							// skipped and the method returns null.
							IDomTypeReference leftType = ExpressionResolver.Resolve(context, domType, binaryExpression.LeftExpression);
							IDomTypeReference rightType = ExpressionResolver.Resolve(context, domType, binaryExpression.RightExpression);
							if ((leftType != null) && (rightType != null)) {
								string leftTypeName = leftType.FullName;
								string rightTypeName = rightType.FullName;
								switch (binaryExpression.OperatorType) {
									case OperatorType.Plus:
									case OperatorType.Minus:
									case OperatorType.Multiply:
									case OperatorType.Divide:
									case OperatorType.Modulus:
									case OperatorType.BitwiseAnd:
									case OperatorType.BitwiseOr:
									case OperatorType.ExclusiveOr:
									case OperatorType.LeftShift:
									case OperatorType.RightShift:
									case OperatorType.IntegerDivide:
										// Plus with a string-named operand on either side gives
										// string before any numeric rule is tried, so "a" + 1
										// resolves to the string type.
										if ((binaryExpression.OperatorType == OperatorType.Plus) && ((leftTypeName == SR.GetString(SRID.AcceptedTypeStringName)) || (rightTypeName == SR.GetString(SRID.AcceptedTypeStringName)))) {
											return new TypeReference(SR.GetString(SRID.AcceptedTypeStringName), expressionNode.TextRange);
										}
										// The numeric chain returns the first type name in this
										// fixed order that matches either operand: decimal,
										// double, single, Int64, ULong64, Int32, UInt32, Int16,
										// UInt16, Byte, SByte. For an Int32 operand plus a Double
										// operand, the double check is hit first and wins.
										if ((leftTypeName == SR.GetString(SRID.AcceptedTypeDecimalName)) || (rightTypeName == SR.GetString(SRID.AcceptedTypeDecimalName))) {
											return new TypeReference(SR.GetString(SRID.AcceptedTypeDecimalName), expressionNode.TextRange);
										}
										else if ((leftTypeName == SR.GetString(SRID.AcceptedTypeDoubleName)) || (rightTypeName == SR.GetString(SRID.AcceptedTypeDoubleName))) {
											return new TypeReference(SR.GetString(SRID.AcceptedTypeDoubleName), expressionNode.TextRange);
										}
										else if ((leftTypeName == SR.GetString(SRID.AcceptedTypeSingleName)) || (rightTypeName == SR.GetString(SRID.AcceptedTypeSingleName))) {
											return new TypeReference(SR.GetString(SRID.AcceptedTypeSingleName), expressionNode.TextRange);
										}
										else if ((leftTypeName == SR.GetString(SRID.AcceptedTypeInt64Name)) || (rightTypeName == SR.GetString(SRID.AcceptedTypeInt64Name))) {
											return new TypeReference(SR.GetString(SRID.AcceptedTypeInt64Name), expressionNode.TextRange);
										}
										else if ((leftTypeName == SR.GetString(SRID.AcceptedTypeULong64Name)) || (rightTypeName == SR.GetString(SRID.AcceptedTypeULong64Name))) {
											return new TypeReference(SR.GetString(SRID.AcceptedTypeULong64Name), expressionNode.TextRange);
										}
										else if ((leftTypeName == SR.GetString(SRID.AcceptedTypeInt32Name)) || (rightTypeName == SR.GetString(SRID.AcceptedTypeInt32Name))) {
											return new TypeReference(SR.GetString(SRID.AcceptedTypeInt32Name), expressionNode.TextRange);
										}
										else if ((leftTypeName == SR.GetString(SRID.AcceptedTypeUInt32Name)) || (rightTypeName == SR.GetString(SRID.AcceptedTypeUInt32Name))) {
											return new TypeReference(SR.GetString(SRID.AcceptedTypeUInt32Name), expressionNode.TextRange);
										}
										else if ((leftTypeName == SR.GetString(SRID.AcceptedTypeInt16Name)) || (rightTypeName == SR.GetString(SRID.AcceptedTypeInt16Name))) {
											return new TypeReference(SR.GetString(SRID.AcceptedTypeInt16Name), expressionNode.TextRange);
										}
										else if ((leftTypeName == SR.GetString(SRID.AcceptedTypeUInt16Name)) || (rightTypeName == SR.GetString(SRID.AcceptedTypeUInt16Name))) {
											return new TypeReference(SR.GetString(SRID.AcceptedTypeUInt16Name), expressionNode.TextRange);
										}
										else if ((leftTypeName == SR.GetString(SRID.AcceptedTypeByteName)) || (rightTypeName == SR.GetString(SRID.AcceptedTypeByteName))) {
											return new TypeReference(SR.GetString(SRID.AcceptedTypeByteName), expressionNode.TextRange);
										}
										else if ((leftTypeName == SR.GetString(SRID.AcceptedTypeSByteName)) || (rightTypeName == SR.GetString(SRID.AcceptedTypeSByteName))) {
											return new TypeReference(SR.GetString(SRID.AcceptedTypeSByteName), expressionNode.TextRange);
										}
										// Neither operand matched any numeric name, for example
										// two user types, so arithmetic falls out to the final
										// null.
										break;
									case OperatorType.Ternary:
									case OperatorType.Exponent:
									case OperatorType.NullCoalescing:
										return new TypeReference(SR.GetString(SRID.AcceptedTypeDoubleName), expressionNode.TextRange);
									// Comparison and logical operators yield boolean whatever the
									// operand types, though both operands must still have
									// resolved.
									case OperatorType.ConditionalAnd:
									case OperatorType.ConditionalOr:
									case OperatorType.LogicalAnd:
									case OperatorType.LogicalOr:
									case OperatorType.Inequality:
									case OperatorType.LessThan:
									case OperatorType.LessThanOrEqual:
									case OperatorType.GreaterThan:
									case OperatorType.GreaterThanOrEqual:
									case OperatorType.Is:
									case OperatorType.IsNot:
									case OperatorType.Like:
										return new TypeReference(SR.GetString(SRID.AcceptedTypeBooleanName), expressionNode.TextRange);
									case OperatorType.Concatenate:
										return new TypeReference(SR.GetString(SRID.AcceptedTypeStringName), expressionNode.TextRange);
									case OperatorType.Equality:
										return new TypeReference(SR.GetString(SRID.AcceptedTypeBooleanName), expressionNode.TextRange);
								}
							}
						}
						break;
					// Cast and TryCast nodes carry their target type, so no lookup is needed.
					case DotNetNodeType.CastExpression:
						CastExpression castExpression = expressionNode as CastExpression;
						if (castExpression != null) {
							return castExpression.ReturnType;
						}
						break;
					case DotNetNodeType.IsTypeOfExpression:
						return new TypeReference(SR.GetString(SRID.AcceptedTypeBooleanName), expressionNode.TextRange);
					// Literal kinds not listed here fall out of the switch and resolve to null.
					case DotNetNodeType.LiteralExpression:
						LiteralExpression literalExpression = expressionNode as LiteralExpression;
						if (literalExpression != null) {
							switch (literalExpression.LiteralType) {
								case LiteralType.Character:
									return new TypeReference(SR.GetString(SRID.AcceptedTypeCharName), TextRange.Deleted);
								case LiteralType.Date:
									return new TypeReference(SR.GetString(SRID.AcceptedTypeDateTimeName), expressionNode.TextRange);
								case LiteralType.DecimalInteger:
								case LiteralType.HexadecimalInteger:
								case LiteralType.OctalInteger:
									return new TypeReference(SR.GetString(SRID.AcceptedTypeInt32Name), expressionNode.TextRange);
								case LiteralType.True:
								case LiteralType.False:
									return new TypeReference(SR.GetString(SRID.AcceptedTypeBooleanName), expressionNode.TextRange);
								case LiteralType.Real:
									return new TypeReference(SR.GetString(SRID.AcceptedTypeDoubleName), expressionNode.TextRange);
								case LiteralType.String:
								case LiteralType.VerbatimString:
									return new TypeReference(SR.GetString(SRID.AcceptedTypeStringName), expressionNode.TextRange);
							}
						}
						break;
					// These need real symbol lookup; every one of context, language, compilation
					// unit and project resolver must be present or the result is null.
					case DotNetNodeType.InvocationExpression:
					case DotNetNodeType.SimpleName:
					case DotNetNodeType.MemberAccess:
						if (context != null) {
							SyntaxLanguage language = context.Language;
							if (language != null) {
								CompilationUnit compilationUnit = context.CompilationUnit;
								if (compilationUnit != null) {
									DotNetProjectResolver projectResolver = context.ProjectResolver;
									if (projectResolver != null) {
										// Working on a copy keeps Init's inserted items and
										// ResolveForCode's results out of the caller's context.
										DotNetContext copyContext = ExpressionResolver.CopyContext(context);
										copyContext.Type = DotNetContextType.NamespaceTypeOrMember;
										ExpressionResolver.Init(copyContext, domType, expressionNode);
										// After this call each item's ResolvedInfo holds what the
										// library bound it to; the target item decides which
										// branch below runs.
										copyContext.ResolveForCode(null, context.CompilationUnit, context.ProjectResolver);
										if (copyContext.TargetItem != null) {
											object resolvedInfo = copyContext.TargetItem.ResolvedInfo;
											// A member such as a method, property or field yields
											// its return type, constructed against the generic
											// arguments found along the item chain up to the last
											// index.
											if (resolvedInfo is IDomMember) {
												return projectResolver.ResolveConstructedReturnType(copyContext, copyContext.Items.Length - 1, domType);
											}
											else {
												// A type name such as Console in Console.Out
												// resolves to that type itself; any other resolved
												// info gives null.
												IDomType type = copyContext.TargetItem.ResolvedInfo as IDomType;
												if (type != null) {
													return context.ProjectResolver.ResolveType(type);
												}
											}
										}
									}
								}
							}
						}
						break;
					case DotNetNodeType.ObjectCreationExpression:
						ObjectCreationExpression objectCreationExpression = expressionNode as ObjectCreationExpression;
						if (objectCreationExpression != null) {
							return objectCreationExpression.ObjectType;
						}
						break;
					case DotNetNodeType.TryCastExpression:
						TryCastExpression tryCastExpression = expressionNode as TryCastExpression;
						if (tryCastExpression != null) {
							return tryCastExpression.ReturnType;
						}
						break;
					// A typeof expression always has type System.Type, taken from the runtime
					// type's full name.
					case DotNetNodeType.TypeOfExpression:
						return new TypeReference(typeof(Type).FullName, expressionNode.TextRange);

					#region Default
					case DotNetNodeType.AssignmentExpression:
					case DotNetNodeType.BaseAccess:
					case DotNetNodeType.ClassAccess:
					case DotNetNodeType.ConditionalExpression:
					case DotNetNodeType.DefaultValueExpression:
					case DotNetNodeType.DictionaryAccessExpression:
					case DotNetNodeType.GetXmlNamespaceExpression:
					case DotNetNodeType.LambdaExpression:
					case DotNetNodeType.ObjectCollectionInitializerExpression:
					case DotNetNodeType.PointerMemberAccess:
					case DotNetNodeType.SizeOfExpression:
					case DotNetNodeType.StackAllocInitializer:
					case DotNetNodeType.ThisAccess:
					case DotNetNodeType.TypeReferenceExpression:
					default:
						break;
					#endregion
				}
			}

			// Null tells callers such as CreateInitializerClass to skip the expression.
			return null;
		}

		/// <summary>
		/// Builds an unnamed public class from an object creation initializer, with one public
		/// property per name = value entry. Each property is typed by resolving the value. Returns
		/// null without a context or initializer list; an empty list, or entries that never
		/// resolve, still give a class with no members.
		/// </summary>
		internal static IDomType CreateInitializerClass(DotNetContext context, IDomType domType, Expression expressionNode) {
			if (context == null) {
				return null;
			}

			ObjectCreationExpression objectCreationExpression = expressionNode as ObjectCreationExpression;
			if (objectCreationExpression != null) {
				ObjectCollectionInitializerExpression objectCollectionInitializerExpression = objectCreationExpression.Initializer;
				if (objectCollectionInitializerExpression != null) {
					IAstNodeList initializerList = objectCollectionInitializerExpression.Initializers;
					if (initializerList != null) {
						ClassDeclaration classDeclaration = new ClassDeclaration(
							Modifiers.Public,
							new QualifiedIdentifier(string.Empty)
						);

						// Entries that are not assignments, have no simple name on either side, or
						// whose value type cannot be resolved to a DOM type are silently left out.
						for (int i = 0; i < initializerList.Count; i++) {

							// Property name
							AssignmentExpression assignmentExpression = initializerList[i] as AssignmentExpression;
							if (assignmentExpression != null) {
								// The name is taken from the left side, falling back to the right,
								// yet the type always comes from the right side.
								SimpleName nameNode = assignmentExpression.LeftExpression as SimpleName;
								if (nameNode == null) {
									nameNode = assignmentExpression.RightExpression as SimpleName;
								}
								if (nameNode != null) {

									#region Property type
									IDomTypeReference domTypeReference = Resolve(context, domType, assignmentExpression.RightExpression);
									if (domTypeReference != null) {
										// The reference must also resolve through the project
										// resolver, since properties are created from a concrete
										// IDomType.
										IDomType referencedDomType = domTypeReference.Resolve(context.ProjectResolver);
										if (referencedDomType != null) {
											PropertyDeclaration propertyDeclaration = new InitializerPropertyDeclaration(
												Modifiers.Public,
												new QualifiedIdentifier(nameNode.Name),
												referencedDomType
											);

											classDeclaration.Members.Add(propertyDeclaration);
										}
									}
									#endregion

								}
							}
						}

						return classDeclaration;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Finds the type of one lambda parameter. The parameter must be non-null and its parent
		/// must be a LambdaExpression that lists it. A lambda not assigned to a variable declarator
		/// is resolved as a method argument instead. Otherwise the declarator's delegate type gives
		/// the type, but only when the matching delegate parameter is a generic parameter; other
		/// cases return null.
		/// </summary>
		internal static IDomTypeReference GetLambdaParameterType(DotNetContext context, ParameterDeclaration argumentParameterDeclaration) {
			// Ensure that it's an argument parameter
			LambdaExpression lambdaExpression = argumentParameterDeclaration.ParentNode as LambdaExpression;
			if (lambdaExpression != null) {
				// Determine the argument parameter index
				int argumentParameterIndex = lambdaExpression.Parameters.IndexOf(argumentParameterDeclaration);
				if (argumentParameterIndex != -1) {
					// 1. Variable declarator must declare the return type
					VariableDeclarator variableDeclarator = lambdaExpression.ParentNode as VariableDeclarator;
					// Lambdas passed as call arguments, such as list.Where(x => ...), have no
					// declarator and go to ResolveParameter.
					if (variableDeclarator == null) {
						return ResolveParameter(context, argumentParameterDeclaration);
					}
					if (variableDeclarator.ReturnType != null) {
						// 2. Return type must be a delegate type
						DomTypeInfo returnDomType = context.ProjectResolver.ResolveType(variableDeclarator.ReturnType) as DomTypeInfo;
						if ((returnDomType != null) && (returnDomType.Type == DomTypeType.Delegate)) {

							#region Locate parameter type

							// A delegate's BeginInvoke starts with the delegate's own parameters
							// in order, so the lambda parameter index can be used on its parameter
							// list directly.
							IDomMember nameMember = returnDomType.GetMember(new IDomType[1] { returnDomType }, "BeginInvoke", DomBindingFlags.Public | DomBindingFlags.Instance);
							if (nameMember != null) {
								// 3. Ensure that parameter counts are corrrect
								int parameterCount = nameMember.Parameters.Length;
								// The index check keeps a lambda with more parameters than the
								// delegate from reading past the parameter list.
								if (argumentParameterIndex < parameterCount) {
									IDomParameter returnDomParameter = nameMember.Parameters[argumentParameterIndex];
									IDomTypeReference returnTypeReference = returnDomParameter.ParameterType;
									if (returnTypeReference != null) {
										// Generic parameters are mapped through the generic
										// definition. A delegate D<int> defined as D<T> whose
										// first parameter is T gives T's position 0 in the
										// definition arguments and returns int from position 0 of
										// the constructed arguments.
										if (returnDomParameter.ParameterType.IsGenericParameter && (returnDomType.GenericTypeArguments != null) && (returnDomType.GenericDefinitionType.GenericTypeArguments != null)) {
											IDomTypeReference[] returnTypeReferences = new IDomTypeReference[returnDomType.GenericDefinitionType.GenericTypeArguments.Count];
											IDomTypeReference[] returnNumberedTypeReferences = new IDomTypeReference[returnDomType.GenericTypeArguments.Count];
											returnDomType.GenericDefinitionType.GenericTypeArguments.CopyTo(returnTypeReferences, 0);
											returnDomType.GenericTypeArguments.CopyTo(returnNumberedTypeReferences, 0);

											// The two argument lists are matched by position, so a
											// length mismatch means no safe mapping and gives
											// null.
											if (returnTypeReferences.Length == returnNumberedTypeReferences.Length) {
												int index;
												#region Parameter name comparison
												// Parameters are matched by name only; if no
												// definition argument has that name, index ends
												// equal to the length and the test below fails.
												for (index = 0; index < returnTypeReferences.Length; index++) {
													if (returnTypeReferences[index].Name == returnDomParameter.ParameterType.Name) {
														break;
													}
												}
												#endregion

												if (index < returnTypeReferences.Length) {
													return returnNumberedTypeReferences[index];
												}
											}
										}
									}
								}
							}
							#endregion
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Resolves a lambda parameter for a lambda passed directly as an argument to a
		/// member-access call, such as items.Select(x =&gt; x.Name). Each parent link in the chain
		/// must have the expected node kind, otherwise the result is null.
		/// </summary>
		private static IDomTypeReference ResolveParameter(DotNetContext context, ParameterDeclaration argumentParameterDeclaration) {
			// 1. Must be child of lambda expression
			LambdaExpression lambdaExpression = argumentParameterDeclaration.ParentNode as LambdaExpression;
			if (lambdaExpression != null) {

				// 2. Must be child of argument expression
				ArgumentExpression argumentExpression = lambdaExpression.ParentNode as ArgumentExpression;
				if (argumentExpression != null) {

					// 3. Must be child of invocation expression
					InvocationExpression invocationExpression = argumentExpression.ParentNode as InvocationExpression;
					if (invocationExpression != null) {

						// 4. Get method's parameter info based off member access
						int argumentIndex = invocationExpression.Arguments.IndexOf(argumentExpression);
						if (argumentIndex != -1) {
							// Only calls through a member access are handled; a plain call such as
							// Foo(x => x) gives null here.
							MemberAccess memberAccess = invocationExpression.Expression as MemberAccess;
							if (memberAccess != null) {
								if (context != null) {
									SyntaxLanguage language = context.Language;
									if (language != null) {
										CompilationUnit compilationUnit = context.CompilationUnit;
										if (compilationUnit != null) {
											DotNetProjectResolver projectResolver = context.ProjectResolver;
											if (projectResolver != null) {
												// 5. Resolve the called method and the type it is called on, then its delegate parameter
												DotNetContext copyContext = ExpressionResolver.CopyContext(context);
												// Init gets no DOM type here; for items.Select it
												// produces the items [items, Select] for
												// ResolveForCode to bind.
												copyContext.Type = DotNetContextType.NamespaceTypeOrMember;
												ExpressionResolver.Init(copyContext, null, memberAccess);
												copyContext.ResolveForCode(null, compilationUnit, projectResolver);
												// The last item must bind to a member, normally the
												// called method; otherwise there is nothing to read
												// a delegate parameter from.
												IDomMember member = (copyContext.TargetItem != null ? copyContext.TargetItem.ResolvedInfo as IDomMember : null);
												if (member != null) {
													// The item before the method is the receiver; in
													// [items, Select] it is index 0. A single-item chain
													// gives -1 and a null receiver type.
													int targetIndex = copyContext.Items.Length - 2;
													// A receiver that is a value such as a variable has
													// no IDomType as its resolved info, so its type is
													// worked out from the item instead.
													IDomType targetType = (targetIndex >= 0 ? (copyContext.Items[targetIndex].ResolvedInfo as IDomType ?? projectResolver.ResolveItemType(copyContext, targetIndex)) : null);
													// Two positions are passed: which argument the
													// lambda is, and which lambda parameter is wanted,
													// so x in Select(x => ...) is argument 0, parameter
													// 0.
													return projectResolver.GetDelegateParameterType(member, targetType, argumentIndex, lambdaExpression.Parameters.IndexOf(argumentParameterDeclaration), context.TypeDeclarationNode);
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

			// Any broken link in the chain, or a missing context piece, ends here.
			return null;
		}
	}
}
