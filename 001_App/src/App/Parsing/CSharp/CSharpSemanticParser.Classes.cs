/*
 * Builds AST nodes for class declarations and their members by recursive descent over the token
 * stream, using the base parser's TokenIs/Match lookahead checks against numeric token ids and
 * multi-match sets. MatchClassDeclaration reads the header, then loops over the body collecting
 * attribute sections and MatchModifier results before handing each member to
 * MatchClassMemberDeclaration, which parses destructors itself and passes other members on. The
 * declarator and initializer methods fill FieldDeclaration variables, and MatchReturnType yields a
 * TypeReference. Scope state is shared: a class is added to the current scope, then pushed while
 * its members are parsed and popped after the closing token.
 */
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;

namespace App.Parsing.CSharp
{
	internal partial class CSharpSemanticParser : QuaneniaSoftware.SyntaxEditor.ParserGenerator.RecursiveDescentSemanticParser {

		/// <summary>
		/// Maps one lookahead token id to a single Modifiers flag and consumes it. Token 20 is
		/// consumed with the modifier left as None but still returns true. Any other token returns
		/// false without consuming, which ends the caller's modifier loop.
		/// </summary>
		protected virtual bool MatchModifier(out Modifiers modifier) {
			modifier = Modifiers.None;

			if (base.TokenIs(this.LookAheadToken, 89)) {
				if (base.Match(89)) {
					modifier = Modifiers.Public;
				}
			}
			else if (base.TokenIs(this.LookAheadToken, 88)) {
				if (base.Match(88)) {
					modifier = Modifiers.Family;
				}
			}
			else if (base.TokenIs(this.LookAheadToken, 74)) {
				if (base.Match(74)) {
					modifier = Modifiers.Assembly;
				}
			}
			else if (base.TokenIs(this.LookAheadToken, 87)) {
				if (base.Match(87)) {
					modifier = Modifiers.Private;
				}
			}
			else if (base.TokenIs(this.LookAheadToken, 37)) {
				if (base.Match(37)) {
					modifier = Modifiers.Abstract;
				}
			}
			else if (base.TokenIs(this.LookAheadToken, 60)) {
				if (base.Match(60)) {
					modifier = Modifiers.Extern;
				}
			}
			else if (base.TokenIs(this.LookAheadToken, 79)) {
				if (base.Match(79)) {
					modifier = Modifiers.New;
				}
			}
			else if (base.TokenIs(this.LookAheadToken, 86)) {
				if (base.Match(86)) {
					modifier = Modifiers.Partial;
				}
			}
			else if (base.TokenIs(this.LookAheadToken, 95)) {
				if (base.Match(95)) {
					modifier = Modifiers.Final;
				}
			}
			else if (base.TokenIs(this.LookAheadToken, 100)) {
				if (base.Match(100)) {
					modifier = Modifiers.Static;
				}
			}
			else if (base.TokenIs(this.LookAheadToken, 84)) {
				if (base.Match(84)) {
					modifier = Modifiers.Override;
				}
			}
			else if (base.TokenIs(this.LookAheadToken, 90)) {
				if (base.Match(90)) {
					modifier = Modifiers.ReadOnly;
				}
			}
			else if (base.TokenIs(this.LookAheadToken, 115)) {
				if (base.Match(115)) {
					modifier = Modifiers.Virtual;
				}
			}
			else if (base.TokenIs(this.LookAheadToken, 117)) {
				if (base.Match(117)) {
					modifier = Modifiers.Volatile;
				}
			}
			else if (base.TokenIs(this.LookAheadToken, 112)) {
				if (base.Match(112)) {
					modifier = Modifiers.Unsafe;
				}
			}
			else if (base.TokenIs(this.LookAheadToken, 20)) {
				base.Match(20);
			}
			else {
				return false;
			}
			return true;
		}
		/// <summary>
		/// The caller's startOffset, attribute sections and modifiers are applied to the new node.
		/// Returns false only for failures in the header or the opening body token; errors inside
		/// the body are reported and skipped instead.
		/// </summary>
		protected virtual bool MatchClassDeclaration(int startOffset, AstNodeList attributeSections, Modifiers modifiers) {
			// ClassDeclaration -> 'class' Identifier [TypeParameterList] [TypeBaseList] [TypeParameterConstraintsClauses] ClassBody [';']
			if (!base.Match(48)) return false;

			// Identifier
			QualifiedIdentifier identifier;
			if (!MatchIdentifier(out identifier)) return false;

			// Adds Assembly when no access modifier was given, so modifiers Static becomes
			// Static|Assembly, while Public|Static stays unchanged.
			if (!AstNode.HasAccessModifier(modifiers)) modifiers |= Modifiers.Assembly;
			ClassDeclaration declaration = new ClassDeclaration(modifiers, identifier);
			declaration.Documentation = this.GetDocumentationComments();
			declaration.StartOffset = startOffset;
			declaration.AttributeSections.AddRange(attributeSections.ToArray());

			// [TypeParameterList]
			AstNodeList genericTypeArguments = null;
			// genericTypeArguments stays null when there is no parameter list, and that null is
			// still passed to MarkGenericParameters and the constraints clauses below.
			if (base.TokenIs(this.LookAheadToken, 144)) {
				if (!this.MatchTypeParameterList(out genericTypeArguments)) return false;
			}
			if (genericTypeArguments != null) {
				declaration.GenericTypeArguments.AddRange(genericTypeArguments.ToArray());
			}

			// [TypeBaseList]
			if (base.TokenIs(this.LookAheadToken, 130)) {
				base.Match(130);
				TypeReference type;

				// TypeBase
				if (this.MatchClassType(false, out type)) {
					// Base types are checked against the class's own type parameters so that
					// references to them can be marked.
					this.MarkGenericParameters(genericTypeArguments, type, false);
					declaration.BaseTypes.Add(type);
				}
				else {
					// When a base type fails to parse, tokens are skipped up to token 122, the
					// body's opening token, instead of failing the whole class.
					base.AdvanceToNext(122); // {
				}

				// { ',' TypeBase }
				while (base.TokenIs(this.LookAheadToken, 129)) {
					if (!base.Match(129)) {
						base.AdvanceToNext(122); // {
					}

					// TypeBase
					if (this.MatchClassType(false, out type)) {
						this.MarkGenericParameters(genericTypeArguments, type, false);
						declaration.BaseTypes.Add(type);
					}
					else {
						base.AdvanceToNext(122); // {
					}
				}
			}

			// [TypeParameterConstraintsClauses]
			if (base.IsInMultiMatchSet(17, base.LookAheadToken)) {
				if (!this.MatchTypeParameterConstraintsClauses(genericTypeArguments)) return false;
			}

			// ClassBody
			this.AddToCurrentScope(declaration);

			// '{'
			declaration.BlockStartOffset = base.LookAheadToken.StartOffset;
			Modifiers memberModifiers;
			AttributeSection memberAttributeSection;
			// The body loop stops on token 123 only while tokenIndex is one more than this saved
			// value; for example, saved 7, it stops at 8. A 123 seen at any other tokenIndex goes
			// through the normal member-or-error branches.
			int nestCount_ = this.tokenIndex;
			if (!base.Match(122)) return false;

			// ClassMemberDeclarationList
			this.PushScope(declaration);
			// The flag makes a run of unexpected tokens produce one report; it is reset whenever a
			// valid member start is seen.
			bool syntaxError = false;
			while (!base.IsAtEnd) {
				if (base.TokenIs(this.LookAheadToken, 123) && (this.tokenIndex == nestCount_ + 1)) {
					break;
				}

				if (base.TokenIs(this.LookAheadToken, 20) || base.TokenIs(base.LookAheadToken, 124) || base.IsInMultiMatchSet(22, base.LookAheadToken) || base.IsInMultiMatchSet(23, base.LookAheadToken)) {
					syntaxError = false;
					// Each member gets a fresh attribute list so the class's own sections are not
					// reused.
					attributeSections = new AstNodeList((IAstNode)null);
					modifiers = Modifiers.None;

					// AttributeSection
					while (base.TokenIs(this.LookAheadToken, 124)) {
						if (this.MatchAttributeSection(out memberAttributeSection)) attributeSections.Add(memberAttributeSection);
					}
					// startOffset is reassigned after the attributes, so a member's StartOffset
					// begins at its first modifier or member token.
					startOffset = base.LookAheadToken.StartOffset;

					// Modifier
					while (base.IsInMultiMatchSet(21, base.LookAheadToken) || base.TokenIs(this.LookAheadToken, 20)) {
						// Flags from repeated modifiers are OR-ed together; for example, Public
						// then Static gives Public|Static.
						if (this.MatchModifier(out memberModifiers)) modifiers |= memberModifiers;
					}

					// ClassMemberDeclaration
					this.MatchClassMemberDeclaration(declaration, startOffset, attributeSections, modifiers);
				}
				else {
					if (!syntaxError) {
						base.ReportSyntaxError(StringDecoder.ep(""));
						syntaxError = true;
					}

					// Skip to next recoverable point
					this.AdvanceToNext();
				}
			}

			// '}'
			this.GetDocumentationComments();
			base.Match(123);
			// BlockEndOffset uses the end of the last consumed token, which is the closing token
			// when Match(123) succeeds.
			declaration.BlockEndOffset = base.Token.EndOffset;
			this.PopScope();

			// [';']
			if (base.TokenIs(this.LookAheadToken, 132)) {
				base.Match(132);
			}

			// End of last token of ClassBody
			declaration.EndOffset = base.Token.EndOffset;

			// Attach the collected comments
			this.AttachComments(declaration.Comments, false);

			return true;
		}
		/// <summary>
		/// Tokens 20 and set 24 go to MatchStructMemberDeclaration. Token 142 starts a destructor
		/// parsed here, and anything else returns false without consuming.
		/// </summary>
		protected virtual bool MatchClassMemberDeclaration(TypeDeclaration typeDeclaration, int startOffset, AstNodeList attributeSections, Modifiers modifiers) {
			// ClassMemberDeclaration -> StructMemberDeclaration
				// | DestructorDeclaration
			if (base.TokenIs(this.LookAheadToken, 20)) {
				if (!this.MatchStructMemberDeclaration(typeDeclaration, startOffset, attributeSections, modifiers)) return false;
			}
			else if (base.IsInMultiMatchSet(24, base.LookAheadToken)) {
				if (!this.MatchStructMemberDeclaration(typeDeclaration, startOffset, attributeSections, modifiers)) return false;
			}
			else if (base.TokenIs(this.LookAheadToken, 142)) {
				if (base.Match(142)) {
					QualifiedIdentifier identifier;

					// Identifier
					if (!this.MatchIdentifier(out identifier)) return false;

					// The destructor takes the modifiers and attributes gathered by the caller,
					// and its StartOffset is the caller's offset, not the position of token 142.
					DestructorDeclaration declaration = new DestructorDeclaration(modifiers, identifier);
					declaration.Documentation = this.GetDocumentationComments();
					declaration.StartOffset = startOffset;
					declaration.AttributeSections.AddRange(attributeSections.ToArray());

					// '('
					if (!base.Match(126)) return false;

					// ')'
					if (!base.Match(127)) return false;

					// DestructorBody
					if (base.TokenIs(this.LookAheadToken, 132)) {
						// ';'
						if (!base.Match(132)) return false;
					}
					else {
						// '{'
						if (!base.TokenIs(this.LookAheadToken, 122)) return false;
						declaration.BlockStartOffset = base.LookAheadToken.StartOffset;
						bool syntaxError = false;
						Statement statement;
						int nestCount_ = this.tokenIndex;
						if (!base.Match(122)) return false;

						// StatementList
						while (!base.IsAtEnd) {
							if (base.TokenIs(this.LookAheadToken, 123) && (this.tokenIndex == nestCount_ + 1)) {
								break;
							}

							// Set 15 and the three Is...Start checks decide whether a statement
							// can begin. The inner loop keeps matching while set 16 or those
							// checks hold.
							if (base.TokenIs(this.LookAheadToken, 21) || base.IsInMultiMatchSet(15, base.LookAheadToken) || this.IsLambdaExpressionStart() || this.IsQueryExpressionStart() || this.IsDefaultValueExpressionStart()) {
								syntaxError = false;
								while (base.TokenIs(this.LookAheadToken, 21) || base.IsInMultiMatchSet(16, base.LookAheadToken) || this.IsLambdaExpressionStart() || this.IsQueryExpressionStart() || this.IsDefaultValueExpressionStart()) {
									// Statement
									if (this.MatchStatement(out statement)) {
										declaration.Statements.Add(statement);
									}
									else {
										// When a statement fails, tokens are skipped unless the
										// lookahead is already 123. This lets the outer check see
										// a possible end of the body.
										if (!base.TokenIs(this.LookAheadToken, 123)) {
											this.AdvanceToNext();
										}
									}
								}
							}
							else {
								if (!syntaxError) {
									base.ReportSyntaxError(StringDecoder.ep(""));
									syntaxError = true;
								}

								// Skip to next recoverable point
								this.AdvanceToNext();
							}
						}
						// '}'
						this.GetDocumentationComments();
						this.AttachComments(declaration.Comments, false);
						base.Match(123);
						declaration.BlockEndOffset = base.Token.EndOffset;

					}

					declaration.EndOffset = base.Token.EndOffset;
					// The destructor is added to the current scope only after it is fully parsed,
					// so any early false return leaves it out.
					this.AddToCurrentScope(declaration);

				}
				else {
					return false;
				}
			}
			else {
				return false;
			}
			return true;
		}
		/// <summary>
		/// Produces a VariableDeclarator flagged true in its third constructor argument, and the
		/// initializer is read with MatchExpression only. Without '=', Initializer stays null.
		/// </summary>
		protected virtual bool MatchConstantDeclarator(FieldDeclaration declaration, TypeReference type) {
			// ConstantDeclarator -> Identifier ['=' ConstantInitializer]
			QualifiedIdentifier identifier;
			Expression initializer = null;
			int startOffset = base.LookAheadToken.StartOffset;
			// Identifier
			if (!this.MatchIdentifier(out identifier)) {
				return false;
			}

			// ['=' ConstantInitializer]
			if (base.TokenIs(this.LookAheadToken, 143)) {
				if (base.Match(143)) {
					if (!this.MatchExpression(out initializer)) {
						return false;
					}
				}
				else {
					return false;
				}
			}

			VariableDeclarator variable = new VariableDeclarator(type, identifier, true, false);
			variable.Initializer = initializer;
			variable.StartOffset = startOffset;
			// EndOffset is the end of the last consumed token, the initializer's end when present,
			// otherwise the identifier's end.
			variable.EndOffset = base.Token.EndOffset;
			declaration.Variables.Add(variable);

			return true;
		}
		/// <summary>
		/// Same as MatchConstantDeclarator except the third constructor argument is false and the
		/// initializer may also be an array or stackalloc form.
		/// </summary>
		protected virtual bool MatchVariableDeclarator(FieldDeclaration declaration, TypeReference type) {
			QualifiedIdentifier identifier;
			Expression initializer = null;
			int startOffset = base.LookAheadToken.StartOffset;

			// VariableDeclarator -> Identifier ['=' VariableInitializer]
			// Identifier
			if (!this.MatchIdentifier(out identifier)) {
				return false;
			}

			// ['=' VariableInitializer]
			if (base.TokenIs(this.LookAheadToken, 143)) {
				if (base.Match(143)) {
					if (!this.MatchVariableInitializer(out initializer)) {
						return false;
					}
				}
				else {
					return false;
				}
			}

			VariableDeclarator variable = new VariableDeclarator(type, identifier, false, false);
			variable.Initializer = initializer;
			variable.StartOffset = startOffset;
			variable.EndOffset = base.Token.EndOffset;
			declaration.Variables.Add(variable);
			return true;
		}
		/// <summary>
		/// The first five branches all parse an ordinary expression and differ only in how the
		/// start is recognised. Token 122 selects an array initializer and token 99 a stackalloc
		/// initializer. Otherwise false is returned with replacement null and nothing consumed.
		/// </summary>
		protected virtual bool MatchVariableInitializer(out Expression replacement) {
			replacement = null;
			// VariableInitializer -> Expression | ArrayInitializer	| StackAllocInitializer
			if (base.TokenIs(this.LookAheadToken, 21)) {
				if (!this.MatchExpression(out replacement)) return false;
			}
			else if (base.IsInMultiMatchSet(0, base.LookAheadToken)) {
				if (!this.MatchExpression(out replacement)) return false;
			}
			else if (this.IsLambdaExpressionStart()) {
				if (!this.MatchExpression(out replacement)) return false;
			}
			else if (this.IsQueryExpressionStart()) {
				if (!this.MatchExpression(out replacement)) return false;
			}
			else if (this.IsDefaultValueExpressionStart()) {
				if (!this.MatchExpression(out replacement)) return false;
			}
			else if (base.TokenIs(this.LookAheadToken, 122)) {
				if (!this.MatchArrayInitializer(out replacement)) return false;
			}
			else if (base.TokenIs(this.LookAheadToken, 99)) {
				if (!this.MatchStackAllocInitializer(out replacement)) return false;
			}
			else {
				return false;
			}

			return true;
		}

		protected virtual bool MatchReturnType(out TypeReference returnType) {
			returnType = null;
			// Token 116 followed two tokens later by 135 is parsed as a full type. Otherwise token
			// 116 alone becomes a TypeReference named "void" over that token's text range.
			if (base.TokenIs(this.LookAheadToken, 116)) {
				if (base.TokenIs(this.GetLookAheadToken(2), 135)) {
					if (!this.MatchType(out returnType)) {
						return false;
					}
				}
				else {
					if (!base.Match(116)) {
						return false;
					}
					returnType = new TypeReference("void", base.Token.TextRange);
				}
			}
			else {
				if (!this.MatchType(out returnType)) {
					return false;
				}
			}
			return true;
		}
	}
}
