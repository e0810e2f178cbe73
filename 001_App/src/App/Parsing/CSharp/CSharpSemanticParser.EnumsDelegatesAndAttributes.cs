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
			if (Match(57)) { // if 1
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier name;
				if (MatchIdentifier(out name)) { // if 2
					if (!QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AstNode.go(modifiers)) { // if 3
						modifiers = (QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers)((int)modifiers | (int)QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers.Assembly);
					}
					QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.EnumerationDeclaration enumDeclaration = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.EnumerationDeclaration(modifiers, name);
					enumDeclaration.Documentation = this.GetDocumentationComments();
					enumDeclaration.StartOffset = startOffset;
					enumDeclaration.AttributeSections.AddRange(attributeSections.ToArray());

					// Perform second part of MatchOptionalBase
					if (TokenIs(LookAheadToken, 130)) { // if 4
						Match(130);
						QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference baseType;
						if (MatchIntegralType(out baseType)) { // if 5
							enumDeclaration.BaseTypes.Add(baseType);
						}
						else AdvanceToNext(122);
					} // end if 4

					this.AddToCurrentScope(enumDeclaration);

					// Perform second part of MatchOptionalEnumMemberList
					enumDeclaration.BlockStartOffset = LookAheadToken.StartOffset;
					int blockTokenIndex = tokenIndex;
					if (Match(122)) { // if 4
						this.PushScope(enumDeclaration);
						bool errorReported = false;

						while (!IsAtEnd) { // while 5
							if (TokenIs(LookAheadToken, 123) && tokenIndex == blockTokenIndex + 1)
								break;

							if (IsInMultiMatchSet(34, LookAheadToken)) { // if 6
								errorReported = false;
								MatchEnumMemberDeclaration();
								if (TokenIs(LookAheadToken, 129)) Match(129);
							} // end if 6
							else {
								if (!errorReported) { // if 6
									ReportSyntaxError(StringDecoder.ep(""));
									errorReported = true;
								} // end if 6
								AdvanceToNext();
							} // end else
						} // end while

						this.GetDocumentationComments();
						Match(123);

						enumDeclaration.BlockEndOffset = Token.EndOffset;

						this.PopScope();

						if (TokenIs(LookAheadToken, 132)) // if 6
							Match(132);
					} // end if 4
					else return false;

					enumDeclaration.EndOffset = Token.EndOffset;

					this.AttachComments(enumDeclaration.Comments, false);
					return true;
				} // end if 2
			} // end if 1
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
				if (MatchIdentifier(out name)) { // if 3
					QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.EnumerationMemberDeclaration memberDeclaration = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.EnumerationMemberDeclaration(name);
					memberDeclaration.Documentation = this.GetDocumentationComments();
					memberDeclaration.StartOffset = startOffset;
					memberDeclaration.AttributeSections.AddRange(attributeSections.ToArray());

					// Perform first part of MatchOptionalEnumMemberValue
					this.AddToCurrentScope(memberDeclaration);
					if (TokenIs(LookAheadToken, 143)) { // if 4
						if (!Match(143))
							return false;
						QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression initializer;
						if (MatchExpression(out initializer)) { // if 5
							memberDeclaration.Initializer = initializer;
						}
						else return false;
					} // end if 4
					// Ignore no match as this is an optional

					memberDeclaration.EndOffset = Token.EndOffset;
					return true;
				} // end if 3 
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
			if (Match(53)) { // if 1
				if (MatchReturnType(out returnType)) { // if 2
					QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier name;
					if (MatchIdentifier(out name)) { // if 3
						if (!QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AstNode.go(modifiers)) { // if 4
							modifiers = (QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers)((int)modifiers | (int)QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers.Assembly);
						}
						QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.DelegateDeclaration delegateDeclaration = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.DelegateDeclaration(modifiers, name);
						delegateDeclaration.Documentation = this.GetDocumentationComments();
						delegateDeclaration.StartOffset = startOffset;
						delegateDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
						delegateDeclaration.ReturnType = returnType;
						AstNodeList typeParameters = null;

						// Perform first part of MatchOptionalTypeParameterList
						if (TokenIs(LookAheadToken, 144) && MatchTypeParameterList(out typeParameters)) { // if 4
							if(typeParameters != null)
								delegateDeclaration.GenericTypeArguments.AddRange(typeParameters.ToArray());
						}
						else if (TokenIs(LookAheadToken, 144)) return false;
						// Ignore no match as this is an optional

						this.MarkGenericParameters(typeParameters, returnType, true);

						if (Match(126)) { // if 4
							// Perform part two of MatchOptionalFormalParameterList
							if (IsInMultiMatchSet(26, LookAheadToken) && MatchFormalParameterList(delegateDeclaration.GenericTypeArguments, out parameters)) { // if 5
								if(parameters != null) 
									delegateDeclaration.Parameters.AddRange(parameters.ToArray());
							} // end if 5
							else if (IsInMultiMatchSet(26, LookAheadToken))
								return false;
							// Ignore no match as this is an optional

							if (Match(127)) { // if 5
								if (IsInMultiMatchSet(17, LookAheadToken) && !MatchTypeParameterConstraintsClauses(typeParameters)) // if 6
									return false;

								this.AddToCurrentScope(delegateDeclaration);

								delegateDeclaration.ht();
								if (Match(132)) { // if 6
									delegateDeclaration.EndOffset = Token.EndOffset;

									this.AttachComments(delegateDeclaration.Comments, false);
									return true;
								} // end if 6
								else return false; // else error: No match for required SEMI in MatchDelegateDeclaration
							} // end if 5
							else return false; // else error: No match for required RPAREN in MatchDelegateDeclaration
						} // end if 4
						else return false; // else error: No match for required LPAREN in MatchDelegateDeclaration
					} // end if 3
				} // end if 2
			} // end if 1 
			return false;
		}

		/// <summary>
		/// Matches the GlobalAttributeSection non-terminal.
		/// </summary>
		/// <returns><b>true</b> if a match was made for the non-terminal; <b>false</b> if no match was made for the non-terminal.</returns>
		protected virtual bool MatchGlobalAttributeSection() {
			if (Match(124)) { // if 1
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeSection section = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeSection();
				section.StartOffset = Token.StartOffset;
				string target = null;
				if (this.IsAttributeTargetAhead()) { // if 2
					AdvanceToNext();
					target = TokenText;
					if (Match(130)) { // if 4
						if (MatchAttributeList(section)) { // if 5
							if (Match(125)) { // if 6
								foreach (QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute attribute in section.Attributes)
									attribute.Target = target;

								section.EndOffset = Token.EndOffset;
								this.compilationUnit.GlobalAttributeSections.Add(section);
								if (TokenIs(LookAheadToken, 129))
									Match(129);
								return true;
							} // end if 6
						} //end if 5
					} // end if 4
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
                // if 1
                if (this.IsAttributeTargetAhead())
                {
                    // if 2
                    this.AdvanceToNext();
                    target = this.TokenText;
                    if (!this.Match(130))
                        return false;
                } //end if 2
                if (this.MatchAttributeList(section))
                {
                    // if 5
                    if (this.Match(125))
                    {
                        // if 6
                        foreach (QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute attribute in section.Attributes)
                            attribute.Target = target;
                        section.EndOffset = this.Token.EndOffset;
                        if (this.TokenIs(this.LookAheadToken, 129))
                            this.Match(129);
                        return true;
                    } // end if 6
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
                // if 1
                while (this.IsCommaThenIdentifier())
                {
                    if (this.Match(129))
                    {
                        // if 2
                        if (!this.MatchAttribute(section))
                            return false;
                    }
                    else
                        return false;
                } // end while 1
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
			if (MatchTypeName(false, out typeReference)) { // if 1
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute attribute = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute(typeReference);
				attribute.StartOffset = startOffset;
				if (TokenIs(LookAheadToken, 126) && !MatchAttributeArguments(attribute)) { // if 2
					return false;
				} // end if 2
				// Ignore no match as this is an optional

				attribute.EndOffset = Token.EndOffset;
				section.Attributes.Add(attribute);
				return true;
			} //end if 1 
			return false;
		}

		protected virtual bool MatchAttributeArguments(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute attribute) {
			if (Match(126)) { // if 1
				if (IsInMultiMatchSet(14, LookAheadToken) || this.IsLambdaExpressionStart() || this.IsQueryExpressionStart() || this.IsDefaultValueExpressionStart()) { // if 2
					if (!MatchAttributeArgument(attribute))
						return false;
					while (TokenIs(LookAheadToken, 129)) {
						if (!Match(129))
							return false;
						if (!MatchAttributeArgument(attribute))
							return false;
					} // end while 2
				} // end if 2
				if (Match(127)) // if 2
					return true;
			} // end if 1 
			return false;
		}

		protected virtual bool MatchAttributeArgument(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Attribute attribute) {
			int startOffset = LookAheadToken.StartOffset;
			string name = null;
			if (IsInMultiMatchSet(17, LookAheadToken) && this.IsTypeThenToken(143)) { // if 3
				name = LookAheadTokenText;
				if (MatchSimpleIdentifier()) { // if 4
					if (Match(143)) { // if 5
						// Continue on
					} // end if 5
					else
						return false;
				} // end if 4
				else
					return false;
			} // end if 3

			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression expression;
			if (MatchExpression(out expression)) { // if 3
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeArgument argument = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AttributeArgument(name, expression, new TextRange(startOffset, Token.EndOffset));
				attribute.Arguments.Add(argument);
				return true;
			} // end if 3
			return false;
		}

		/// <summary>
		/// Matches the StackAllocInitializer non-terminal.
		/// </summary>
		/// <returns><b>true</b> if a match was made for the non-terminal; <b>false</b> if no match was made for the non-terminal.</returns>
		protected virtual bool MatchStackAllocInitializer(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression initializer) {
			initializer = null;
			int startOffset = LookAheadToken.StartOffset;
			if (Match(99)) { // if 1
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference elementType;
				if (MatchNonArrayType(false, false, out elementType)) { // if 2
					if (Match(124)) { // if 3
						QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression size;
						if (MatchExpression(out size)) { // if 4
							if (Match(125)) { // if 5
								initializer = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.StackAllocInitializer(elementType, size, new TextRange(startOffset, Token.EndOffset));
								return true;
							} //end if 5
						} //end if 4
					} // end if 3
				} // end if 2
			} // end if 1 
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
			if (TokenText != StringDecoder.ep("dŨɪͣѲ")) { // if 1
				this.ReportSyntaxError(StringDecoder.ep(""));
				return false;
			} // end if 1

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
			if (Match(144)) { // if 1
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference typeParameter;
				if (this.MatchVariance() && MatchTypeParameter(out typeParameter)) { // if 2
					typeParameters.Add(typeParameter);
					while (TokenIs(LookAheadToken, 129)) {
						if (Match(129)) { // if 3
							if (this.MatchVariance() && MatchTypeParameter(out typeParameter)) { // if 4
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
			} // end if 1 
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
			if (MatchSimpleIdentifier()) { // if 3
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
			if (Match(144)) { // if 1
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference typeArgument;
				if (MatchType(out typeArgument)) { // if 2
					typeArguments.Add(typeArgument);
					while (TokenIs(LookAheadToken, 129)) {
						if (Match(129)) { // if 3
							if (MatchType(out typeArgument)) { // if 4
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
			} // end if 1 
			return false;
		}
	} // end class
} // end namespace

#line default
