using System;
using System.Collections.Generic;
using System.Windows.Forms;
using QuaneniaSoftware.SyntaxEditor;
using AST = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;

namespace App.Parsing.CSharp {
#line 179 ""
	internal partial class CSharpSemanticParser : QuaneniaSoftware.SyntaxEditor.ParserGenerator.RecursiveDescentSemanticParser {

		/// <summary>
		/// Matches the EnumDeclaration non-terminal.
		/// </summary>
		/// <returns><b>true</b> if a match was made for the non-terminal; <b>false</b> if no match was made for the non-terminal.</returns>
		protected virtual bool MatchEnumDeclaration(int startOffset, AstNodeList attributeSections, QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers modifiers) {
			if (Match(57)) {
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier name;
				if (MatchIdentifier(out name)) {
					if (!QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AstNode.HasAccessModifier(modifiers)) {
						modifiers = (QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers)((int)modifiers | (int)QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers.Assembly);
					}
					QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.EnumerationDeclaration enumDeclaration = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.EnumerationDeclaration(modifiers, name);
					enumDeclaration.Documentation = this.GetDocumentationComments();
					enumDeclaration.StartOffset = startOffset;
					enumDeclaration.AttributeSections.AddRange(attributeSections.ToArray());

					// Perform second part of MatchOptionalBase
					if (TokenIs(LookAheadToken, 130)) {
						Match(130);
						QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference baseType;
						if (MatchIntegralType(out baseType)) {
							enumDeclaration.BaseTypes.Add(baseType);
						}
						else AdvanceToNext(122);
					}

					this.AddToCurrentScope(enumDeclaration);

					// Perform second part of MatchOptionalEnumMemberList
					enumDeclaration.BlockStartOffset = LookAheadToken.StartOffset;
					int blockTokenIndex = tokenIndex;
					if (Match(122)) {
						this.PushScope(enumDeclaration);
						bool errorReported = false;

						while (!IsAtEnd) {
							if (TokenIs(LookAheadToken, 123) && tokenIndex == blockTokenIndex + 1)
								break;

							if (IsInMultiMatchSet(34, LookAheadToken)) {
								errorReported = false;
								MatchEnumMemberDeclaration();
								if (TokenIs(LookAheadToken, 129)) Match(129);
							}
							else {
								if (!errorReported) {
									ReportSyntaxError(StringDecoder.ep(""));
									errorReported = true;
								}
								AdvanceToNext();
							} // end else
						} // end while

						this.GetDocumentationComments();
						Match(123);

						enumDeclaration.BlockEndOffset = Token.EndOffset;

						this.PopScope();

						if (TokenIs(LookAheadToken, 132))
							Match(132);
					}
					else return false;

					enumDeclaration.EndOffset = Token.EndOffset;

					this.AttachComments(enumDeclaration.Comments, false);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Matches the EnumMemberDeclaration non-terminal.
		/// </summary>
		/// <returns><b>true</b> if a match was made for the non-terminal; <b>false</b> if no match was made for the non-terminal.</returns>
		protected virtual bool MatchEnumMemberDeclaration() {

			// Perform MatchOptionalAttributes
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeSection attributeSection;
			AstNodeList attributeSections = new AstNodeList(null);
			while (TokenIs(LookAheadToken, 124)) {
				if (!MatchAttributeSection(out attributeSection))
					return false;
				attributeSections.Add(attributeSection);
			} // end while

			{ // begin group
				int startOffset = LookAheadToken.StartOffset;
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier name;
				if (MatchIdentifier(out name)) {
					QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.EnumerationMemberDeclaration memberDeclaration = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.EnumerationMemberDeclaration(name);
					memberDeclaration.Documentation = this.GetDocumentationComments();
					memberDeclaration.StartOffset = startOffset;
					memberDeclaration.AttributeSections.AddRange(attributeSections.ToArray());

					// Perform first part of MatchOptionalEnumMemberValue
					this.AddToCurrentScope(memberDeclaration);
					if (TokenIs(LookAheadToken, 143)) {
						if (!Match(143))
							return false;
						QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression initializer;
						if (MatchExpression(out initializer)) {
							memberDeclaration.Initializer = initializer;
						}
						else return false;
					}
					// Ignore no match as this is an optional

					memberDeclaration.EndOffset = Token.EndOffset;
					return true;
				}
			} // end group 

			return false;
		}

		/// <summary>
		/// Matches the DelegateDeclaration non-terminal.
		/// </summary>
		/// <returns><b>true</b> if a match was made for the non-terminal; <b>false</b> if no match was made for the non-terminal.</returns>
		protected virtual bool MatchDelegateDeclaration(int startOffset, AstNodeList attributeSections, QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers modifiers) {
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference returnType;
			AstNodeList parameters = null;
			if (Match(53)) {
				if (MatchReturnType(out returnType)) {
					QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier name;
					if (MatchIdentifier(out name)) {
						if (!QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AstNode.HasAccessModifier(modifiers)) {
							modifiers = (QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers)((int)modifiers | (int)QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers.Assembly);
						}
						QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.DelegateDeclaration delegateDeclaration = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.DelegateDeclaration(modifiers, name);
						delegateDeclaration.Documentation = this.GetDocumentationComments();
						delegateDeclaration.StartOffset = startOffset;
						delegateDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
						delegateDeclaration.ReturnType = returnType;
						AstNodeList typeParameters = null;

						// Perform first part of MatchOptionalTypeParameterList
						if (TokenIs(LookAheadToken, 144) && MatchTypeParameterList(out typeParameters)) {
							if(typeParameters != null)
								delegateDeclaration.GenericTypeArguments.AddRange(typeParameters.ToArray());
						}
						else if (TokenIs(LookAheadToken, 144)) return false;
						// Ignore no match as this is an optional

						this.MarkGenericParameters(typeParameters, returnType, true);

						if (Match(126)) {
							// Perform part two of MatchOptionalFormalParameterList
							if (IsInMultiMatchSet(26, LookAheadToken) && MatchFormalParameterList(delegateDeclaration.GenericTypeArguments, out parameters)) {
								if(parameters != null) 
									delegateDeclaration.Parameters.AddRange(parameters.ToArray());
							}
							else if (IsInMultiMatchSet(26, LookAheadToken))
								return false;
							// Ignore no match as this is an optional

							if (Match(127)) {
								if (IsInMultiMatchSet(17, LookAheadToken) && !MatchTypeParameterConstraintsClauses(typeParameters))
									return false;

								this.AddToCurrentScope(delegateDeclaration);

								delegateDeclaration.CompleteNode();
								if (Match(132)) {
									delegateDeclaration.EndOffset = Token.EndOffset;

									this.AttachComments(delegateDeclaration.Comments, false);
									return true;
								}
								else return false; // else error: No match for required SEMI in MatchDelegateDeclaration
							}
							else return false; // else error: No match for required RPAREN in MatchDelegateDeclaration
						}
						else return false; // else error: No match for required LPAREN in MatchDelegateDeclaration
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Matches the GlobalAttributeSection non-terminal.
		/// </summary>
		/// <returns><b>true</b> if a match was made for the non-terminal; <b>false</b> if no match was made for the non-terminal.</returns>
		protected virtual bool MatchGlobalAttributeSection() {
			if (Match(124)) {
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeSection section = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeSection();
				section.StartOffset = Token.StartOffset;
				string target = null;
				if (this.IsAttributeTargetAhead()) {
					AdvanceToNext();
					target = TokenText;
					if (Match(130)) {
						if (MatchAttributeList(section)) {
							if (Match(125)) {
								foreach (QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute attribute in section.Attributes)
									attribute.Target = target;

								section.EndOffset = Token.EndOffset;
								this.compilationUnit.GlobalAttributeSections.Add(section);
								if (TokenIs(LookAheadToken, 129))
									Match(129);
								return true;
							}
						} //end if 5
					}
				} //end if 2
				else if (!IsAtEnd && !TokenIs(LookAheadToken, 125) && !this.IsIdentifierLike(LookAheadToken)) {
					AdvanceToNext();
					while (!IsAtEnd && !TokenIs(LookAheadToken, 125) && !this.IsIdentifierLike(LookAheadToken))
						AdvanceToNext();
				}
			} //end if 1 
			return false;
		}

		/// <summary>
		/// Matches the AttributeSection non-terminal.
		/// </summary>
		/// <returns><b>true</b> if a match was made for the non-terminal; <b>false</b> if no match was made for the non-terminal.</returns>
		protected virtual bool MatchAttributeSection(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeSection section) {
            section = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeSection();
            section.StartOffset = this.LookAheadToken.StartOffset;
            string target = null;
            if (this.Match(124))
            {
               
                if (this.IsAttributeTargetAhead())
                {
                   
                    this.AdvanceToNext();
                    target = this.TokenText;
                    if (!this.Match(130))
                        return false;
                } //end if 2
                if (this.MatchAttributeList(section))
                {
                   
                    if (this.Match(125))
                    {
                       
                        foreach (QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute attribute in section.Attributes)
                            attribute.Target = target;
                        section.EndOffset = this.Token.EndOffset;
                        if (this.TokenIs(this.LookAheadToken, 129))
                            this.Match(129);
                        return true;
                    }
                } //end if 5
            } //end if 1 
            return false;
		}

		/// <summary>
		/// Matches the AttributeList non-terminal.
		/// </summary>
		/// <returns><b>true</b> if a match was made for the non-terminal; <b>false</b> if no match was made for the non-terminal.</returns>
		protected virtual bool MatchAttributeList(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeSection section) {
            if (this.MatchAttribute(section))
            {
               
                while (this.IsCommaThenIdentifier())
                {
                    if (this.Match(129))
                    {
                       
                        if (!this.MatchAttribute(section))
                            return false;
                    }
                    else
                        return false;
                }
                if (this.TokenIs(this.LookAheadToken, 129))
                    this.Match(129);
                return true;
            } //end if 1 
            return false;
		}

		/// <summary>
		/// Matches the Attribute non-terminal.
		/// </summary>
		/// <returns><b>true</b> if a match was made for the non-terminal; <b>false</b> if no match was made for the non-terminal.</returns>
		protected virtual bool MatchAttribute(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeSection section) {
			int startOffset = LookAheadToken.StartOffset;
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference typeReference;
			if (MatchTypeName(false, out typeReference)) {
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute attribute = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute(typeReference);
				attribute.StartOffset = startOffset;
				if (TokenIs(LookAheadToken, 126) && !MatchAttributeArguments(attribute)) {
					return false;
				}
				// Ignore no match as this is an optional

				attribute.EndOffset = Token.EndOffset;
				section.Attributes.Add(attribute);
				return true;
			} //end if 1 
			return false;
		}

		protected virtual bool MatchAttributeArguments(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute attribute) {
			if (Match(126)) {
				if (IsInMultiMatchSet(14, LookAheadToken) || this.IsLambdaExpressionStart() || this.IsQueryExpressionStart() || this.IsDefaultValueExpressionStart()) {
					if (!MatchAttributeArgument(attribute))
						return false;
					while (TokenIs(LookAheadToken, 129)) {
						if (!Match(129))
							return false;
						if (!MatchAttributeArgument(attribute))
							return false;
					}
				}
				if (Match(127))
					return true;
			}
			return false;
		}

		protected virtual bool MatchAttributeArgument(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute attribute) {
			int startOffset = LookAheadToken.StartOffset;
			string name = null;
			if (IsInMultiMatchSet(17, LookAheadToken) && this.IsTypeThenToken(143)) {
				name = LookAheadTokenText;
				if (MatchSimpleIdentifier()) {
					if (Match(143)) {
						// Continue on
					}
					else
						return false;
				}
				else
					return false;
			}

			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression;
			if (MatchExpression(out expression)) {
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeArgument argument = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeArgument(name, expression, new TextRange(startOffset, Token.EndOffset));
				attribute.Arguments.Add(argument);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Matches the StackAllocInitializer non-terminal.
		/// </summary>
		/// <returns><b>true</b> if a match was made for the non-terminal; <b>false</b> if no match was made for the non-terminal.</returns>
		protected virtual bool MatchStackAllocInitializer(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression initializer) {
			initializer = null;
			int startOffset = LookAheadToken.StartOffset;
			if (Match(99)) {
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference elementType;
				if (MatchNonArrayType(false, false, out elementType)) {
					if (Match(124)) {
						QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression size;
						if (MatchExpression(out size)) {
							if (Match(125)) {
								initializer = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.StackAllocInitializer(elementType, size, new TextRange(startOffset, Token.EndOffset));
								return true;
							} //end if 5
						} //end if 4
					}
				}
			}
			return false;
		}

		protected virtual bool MatchExternAliasDirective() {
			Match(60);
			int startOffset = Token.StartOffset;

			if (this.compilationUnit.ExternAliasDirectives == null)
				this.compilationUnit.ExternAliasDirectives = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ExternAliasDirectiveSection();

			if (this.compilationUnit.ExternAliasDirectives.Directives.Count == 0)
				this.compilationUnit.ExternAliasDirectives.StartOffset = startOffset;

			if(!MatchSimpleIdentifier())
				return false;
			if (TokenText != StringDecoder.ep("dŨɪͣѲ")) {
				this.ReportSyntaxError(StringDecoder.ep(""));
				return false;
			}

			if (!MatchSimpleIdentifier()) return false;

			string alias = TokenText;
			int directiveStartOffset = startOffset;
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ExternAliasDirective directive = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ExternAliasDirective(alias, new TextRange(directiveStartOffset, Token.EndOffset));
			this.AttachComments(directive.Comments, false);
			this.compilationUnit.ExternAliasDirectives.Directives.Add(directive);
			this.compilationUnit.ExternAliasDirectives.EndOffset = this.Token.EndOffset;
			// Ignore SEMI

			Match(132);
			return true;
		}

		/// <summary>
		/// Matches the TypeParameterList non-terminal.
		/// </summary>
		/// <returns><b>true</b> if a match was made for the non-terminal; <b>false</b> if no match was made for the non-terminal.</returns>
		protected virtual bool MatchTypeParameterList(out AstNodeList typeParameters) {
			typeParameters = new AstNodeList(null);
			if (Match(144)) {
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference typeParameter;
				if (this.MatchVariance() && MatchTypeParameter(out typeParameter)) {
					typeParameters.Add(typeParameter);
					while (TokenIs(LookAheadToken, 129)) {
						if (Match(129)) {
							if (this.MatchVariance() && MatchTypeParameter(out typeParameter)) {
								typeParameters.Add(typeParameter);
							}
							else
								return false;
						} //end if 3
						else
							return false;
					} //end while 2
					Match(145);
					return true;
				} //end if 2
			}
			return false;
		}

		private bool MatchVariance() {
			if (TokenIs(LookAheadToken, 83)) return Match(83);
			else if (TokenIs(LookAheadToken, 71) && !Match(71)) return false;
			return true;
		}

		/// <summary>
		/// Matches the TypeParameter non-terminal.
		/// </summary>
		/// <returns><b>true</b> if a match was made for the non-terminal; <b>false</b> if no match was made for the non-terminal.</returns>
		protected virtual bool MatchTypeParameter(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference typeParameter) {
			typeParameter = null;
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeSection attributeSection;
			AstNodeList attributeSections = new AstNodeList(null);
			while (TokenIs(LookAheadToken, 124)) {
				if (!MatchAttributeSection(out attributeSection))
					return false;
				attributeSections.Add(attributeSection);
			}
			if (MatchSimpleIdentifier()) {
				typeParameter = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(TokenText, Token.TextRange);
				typeParameter.IsGenericParameter = true;
				typeParameter.AttributeSections.AddRange(attributeSections.ToArray());
				return true;
			} //end if 3 
			return false;
		}
		
		/// <summary>
		/// Matches the TypeArgumentList non-terminal.
		/// </summary>
		/// <returns><b>true</b> if a match was made for the non-terminal; <b>false</b> if no match was made for the non-terminal.</returns>
		protected virtual bool MatchTypeArgumentList(out AstNodeList typeArguments) {
			typeArguments = new AstNodeList(null);
			if (Match(144)) {
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference typeArgument;
				if (MatchType(out typeArgument)) {
					typeArguments.Add(typeArgument);
					while (TokenIs(LookAheadToken, 129)) {
						if (Match(129)) {
							if (MatchType(out typeArgument)) {
								typeArguments.Add(typeArgument);
							}
							else
								return false;
						} //end if 3
						else
							return false;
					} //end while 2
					Match(145);
					if (TokenIs(LookAheadToken, 146))
						Match(146);
					return true;
				} //end if 2
			}
			return false;
		}
	} // end class
} // end namespace

#line default
