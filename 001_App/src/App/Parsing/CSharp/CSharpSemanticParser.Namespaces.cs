using System;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;

namespace App.Parsing.CSharp {
	using TokenType = DotNetLanguage.Languages.CSharp.TokenType; // Local alias for enum parent type to avoid name conflicts

	/// <summary>
	/// Recursive-descent semantic parser for the CSharp language.
	/// </summary>
	internal partial class CSharpSemanticParser : RecursiveDescentSemanticParser {

		#region BeginPreprocessorRegion_Match

		/// <summary>Called automatically to match the <see cref="NamespaceDeclaration"/> node.</summary>
		/// <returns><b>true</b> if the rule was matched; otherwise, <b>false</b>.</returns>
		protected virtual bool MatchNamespaceDeclaration() {

				NamespaceDeclaration namespaceIdentifier = new NamespaceDeclaration();

				if (base.Match((int)TokenType.NamespaceKeyword)) {
					namespaceIdentifier.StartOffset = base.Token.StartOffset;

					QualifiedIdentifier identifier;
					if (!this.MatchQualifiedIdentifier(out identifier))
						return false;

					namespaceIdentifier.Name = identifier;

					// The node is added to the enclosing scope before it is pushed. That makes the
					// namespace a child of its parent while nested declarations land under it.
					// Every PushScope here must be paired with the PopScope below, including on
					// recovery paths.
					this.AddToCurrentScope(namespaceIdentifier);
					this.PushScope(namespaceIdentifier);

					// This is read from the lookahead before "{" is matched. When the brace is
					// present, the offset is the brace itself. When it is missing, the offset is
					// whatever token follows the name.
					namespaceIdentifier.BlockStartOffset = this.LookAheadToken.StartOffset;

					// The token index is taken after the namespace name and before the block. All
					// three SkipBalancedBlock recovery calls below resume from this same mark, so
					// moving the capture changes where recovery restarts.
					System.Int32 markIndex = this.tokenIndex;

					this.GetDocumentationComments();

					// Try to match the block
					if (!this.Match((int)TokenType.LCurly)) {

						// Since we didn't match it, advance to the block start and skip it
						this.AdvanceToNext((int)TokenType.LCurly);

						this.SkipBalancedBlock(markIndex, false);
					}

					// Try to match the "using" section first
					while (this.TokenIs(this.LookAheadToken, (int)TokenType.UsingKeyword)) {
						if (!this.MatchUsingDirective(namespaceIdentifier)) {
							// Skip tokens until one that can restart parsing: end of input, "}",
							// another "using", or a token in set 18. The IsAtEnd check keeps this
							// loop from spinning past the end of the document.
							while (!(
								this.IsAtEnd || 
								this.TokenIs(this.LookAheadToken, (int)TokenType.RCurly) ||
								this.TokenIs(this.LookAheadToken, (int)TokenType.UsingKeyword) ||
								this.IsInMultiMatchSet(18, this.LookAheadToken)
								)) {
								this.AdvanceToNext();
							}
						}
					}

					// Try to match another namespace and "top-level" declaration (per C# spec section 9.5)
					while (this.IsInMultiMatchSet(19, this.LookAheadToken)) {
						// A failed member skips a balanced block from the mark. The loop then
						// re-tests the lookahead, so a token outside set 19 ends member parsing.
						if (!this.MatchNamespaceMemberDeclaration())
							this.SkipBalancedBlock(markIndex, false);
					}

					this.GetDocumentationComments();

					// When the closing brace is missing, recovery skips ahead. Token is then
					// whatever was last consumed, so BlockEndOffset may not point at a brace.
					if (!this.Match((int)TokenType.RCurly))
						this.SkipBalancedBlock(markIndex, true);

					namespaceIdentifier.BlockEndOffset = this.Token.EndOffset;

					this.PopScope();

					// A trailing semicolon after the namespace block is optional. When present, it
					// is consumed so that EndOffset below includes it.
					if (this.TokenIs(this.LookAheadToken, (int)TokenType.SColon))
						this.Match((int)TokenType.SColon);

					namespaceIdentifier.EndOffset = this.Token.EndOffset;

					// Comments are attached only after the full range, including any semicolon, is
					// known.
					this.AttachComments(namespaceIdentifier.Comments, false);

					return true;
				}

			return false;
		}
		#endregion // BeginPreprocessorRegion_Match

		#region BeginPreprocessorRegion_MatchQualifiedIdentifier

		/// <summary>
		/// Called automatically to match the <see cref="QualifiedIdentifier"/> node.
		/// </summary>
		/// <param name="identifier">The matched node.</param>
		/// <returns><b>true</b> if the rule was matched; otherwise, <b>false</b>.</returns>
		
		protected virtual bool MatchQualifiedIdentifier(out QualifiedIdentifier identifier) {
			// Callers get null whenever this returns false.
			identifier = null;
			System.Int32 startOffset = this.LookAheadToken.StartOffset;
			
			// Try to match the first identifer in the sequence...this is required
			if (!this.MatchSimpleIdentifier())
				return false;

			// nameBuilder is a shared buffer, so it must be emptied on every call or earlier names
			// would leak into this one.
			nameBuilder.Length = 0; //clear contents
            nameBuilder.Append(this.TokenText);

			// Continue matching identifiers until one is not found
			while (this.IsDotThenIdentifier()) {
				
				// Expect a "." next since there is another identifier
				if (!this.Match((int)TokenType.Dot))
					return false;
				
				// Expect an identifier after the dot...this is required
				if (!this.MatchSimpleIdentifier())
					return false;
				
				nameBuilder.Append(StringDecoder.Decode("/"));
				nameBuilder.Append(this.TokenText);

			}

			// The range runs from the first name token's start to the last consumed token's end.
			// For "A.B" starting at offset 10, the range is 10 to 13.
			identifier = new QualifiedIdentifier(nameBuilder.ToString(), new TextRange(startOffset , this.Token.EndOffset));


			return true;
		}
		#endregion // BeginPreprocessorRegion_MatchQualifiedIdentifier

		#region BeginPreprocessorRegion_MatchSimpleIdentifier

		/// <summary>
		/// Called automatically to match a simple identifier.
		/// </summary>
		/// <returns><b>true</b> if the rule was matched; otherwise, <b>false</b>.</returns>
		
		protected virtual bool MatchSimpleIdentifier() {
			// These contextual keywords are accepted as ordinary names, so a namespace or alias
			// may be called, for example, "get" or "partial".
			if (this.TokenIs(this.LookAheadToken, (int)TokenType.PartialKeyword))
				this.Match((int)TokenType.PartialKeyword);
			else if (this.TokenIs(this.LookAheadToken, (int)TokenType.VirtualKeyword))
				this.Match((int)TokenType.VirtualKeyword);
			else if (this.TokenIs(this.LookAheadToken, (int)TokenType.AssemblyKeyword))
				this.Match((int)TokenType.AssemblyKeyword);
			else if (this.TokenIs(this.LookAheadToken, (int)TokenType.ModuleKeyword))
				this.Match((int)TokenType.ModuleKeyword);
			else if (this.TokenIs(this.LookAheadToken, (int)TokenType.FieldKeyword))
				this.Match((int)TokenType.FieldKeyword);
			else if (this.TokenIs(this.LookAheadToken, (int)TokenType.ParamKeyword))
				this.Match((int)TokenType.ParamKeyword);
			else if (this.TokenIs(this.LookAheadToken, (int)TokenType.PropertyKeyword))
				this.Match((int)TokenType.PropertyKeyword);
			else if (this.TokenIs(this.LookAheadToken, (int)TokenType.TypeKeyword))
				this.Match((int)TokenType.TypeKeyword);
			else if (this.TokenIs(this.LookAheadToken, (int)TokenType.MethodKeyword))
				this.Match((int)TokenType.MethodKeyword);
			else if (this.TokenIs(this.LookAheadToken, (int)TokenType.GetKeyword))
				this.Match((int)TokenType.GetKeyword);
			else if (this.TokenIs(this.LookAheadToken, (int)TokenType.SetKeyword))
				this.Match((int)TokenType.SetKeyword);
			else if (this.TokenIs(this.LookAheadToken, (int)TokenType.EventKeyword))
				this.Match((int)TokenType.EventKeyword);
			else if (this.TokenIs(this.LookAheadToken, (int)TokenType.AddKeyword))
				this.Match((int)TokenType.AddKeyword);
			else if (this.TokenIs(this.LookAheadToken, (int)TokenType.RemoveKeyword))
				this.Match((int)TokenType.RemoveKeyword);
			else if (this.TokenIs(this.LookAheadToken, (int)TokenType.Identifier))
				this.Match((int)TokenType.Identifier);
			else if (this.IsContextualKeyword(this.LookAheadToken))
				this.Match(this.LookAheadToken.ID);
			else
				return false;
			
			return true;
		}
		#endregion // BeginPreprocessorRegion_MatchSimpleIdentifier

        #region BeginPreprocessorRegion_MatchIdentifier

        /// <summary>
        /// Called automatically to match a simple identifier.
        /// </summary>
        /// <returns><b>true</b> if the rule was matched; otherwise, <b>false</b>.</returns>

        protected virtual bool MatchIdentifier( out QualifiedIdentifier  identifier ) {

            // The node is built from the lookahead before anything is consumed. Because of that,
            // it is non-null even when this method returns false and consumes nothing.
            identifier = new QualifiedIdentifier( this.LookAheadTokenText, this.LookAheadToken.TextRange );

            if (this.TokenIs(this.LookAheadToken, (int)TokenType.PartialKeyword))
                this.Match((int)TokenType.PartialKeyword);
            else if (this.TokenIs(this.LookAheadToken, (int)TokenType.VirtualKeyword))
                this.Match((int)TokenType.VirtualKeyword);
            else if (this.TokenIs(this.LookAheadToken, (int)TokenType.AssemblyKeyword))
                this.Match((int)TokenType.AssemblyKeyword);
            else if (this.TokenIs(this.LookAheadToken, (int)TokenType.ModuleKeyword))
                this.Match((int)TokenType.ModuleKeyword);
            else if (this.TokenIs(this.LookAheadToken, (int)TokenType.FieldKeyword))
                this.Match((int)TokenType.FieldKeyword);
            else if (this.TokenIs(this.LookAheadToken, (int)TokenType.ParamKeyword))
                this.Match((int)TokenType.ParamKeyword);
            else if (this.TokenIs(this.LookAheadToken, (int)TokenType.PropertyKeyword))
                this.Match((int)TokenType.PropertyKeyword);
            else if (this.TokenIs(this.LookAheadToken, (int)TokenType.TypeKeyword))
                this.Match((int)TokenType.TypeKeyword);
            else if (this.TokenIs(this.LookAheadToken, (int)TokenType.MethodKeyword))
                this.Match((int)TokenType.MethodKeyword);
            else if (this.TokenIs(this.LookAheadToken, (int)TokenType.GetKeyword))
                this.Match((int)TokenType.GetKeyword);
            else if (this.TokenIs(this.LookAheadToken, (int)TokenType.SetKeyword))
                this.Match((int)TokenType.SetKeyword);
            else if (this.TokenIs(this.LookAheadToken, (int)TokenType.EventKeyword))
                this.Match((int)TokenType.EventKeyword);
            else if (this.TokenIs(this.LookAheadToken, (int)TokenType.AddKeyword))
                this.Match((int)TokenType.AddKeyword);
            else if (this.TokenIs(this.LookAheadToken, (int)TokenType.RemoveKeyword))
                this.Match((int)TokenType.RemoveKeyword);
            else if (this.TokenIs(this.LookAheadToken, (int)TokenType.Identifier))
                this.Match((int)TokenType.Identifier);
            else if (this.IsContextualKeyword(this.LookAheadToken))
                this.Match(this.LookAheadToken.ID);
            else
                return false;

            return true;
        }


        #endregion // BeginPreprocessorRegion_MatchIdentifier

        #region BeginUsingDirective_Match 

        /// <summary>Called automatically to match the <see cref="UsingDirective"/> node.</summary>
		/// <param name="parentNode">The parent node of the directive.</param>
		/// <returns><b>true</b> if the rule was matched; otherwise, <b>false</b>.</returns>
		protected virtual bool MatchUsingDirective(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AstNode parentNode) {
					
				this.Match((int)TokenType.UsingKeyword);
    
				
				this.GetDocumentationComments();
				// Make sure we have a valid using directive section for the parent
				UsingDirectiveSection usingDirectives;
				// parentNode must be a CompilationUnit or a NamespaceDeclaration. Any other node
				// type throws an InvalidCastException in the else branch.
				if ((parentNode as CompilationUnit) != null)
					usingDirectives = ((CompilationUnit)parentNode).UsingDirectives;
				else
				{
					usingDirectives = ((NamespaceDeclaration)parentNode).UsingDirectives;
				}
					
				
				// The section is created lazily on the first directive and stored back on the
				// parent. Later directives then append to the same section.
				if (usingDirectives == null) {
					usingDirectives = new UsingDirectiveSection();
                    if (parentNode as CompilationUnit != null)
                        ((CompilationUnit)parentNode).UsingDirectives = usingDirectives;
                    else
                        ((NamespaceDeclaration)parentNode).UsingDirectives = usingDirectives;
				}
				
				// Set the start offset if it's the first directive in the section
				if (usingDirectives.Directives.Count == 0)
					usingDirectives.StartOffset = this.Token.StartOffset;

				// An identifier followed by "=" marks an alias directive. Anything else is parsed
				// as a plain namespace import.
				if (this.IsTypeThenToken((int)TokenType.AssignOper)) {

					// C# using namespace alias, e.g. using MyAlias = System.Collections;
					if (!this.MatchUsingAliasDirective(usingDirectives))
						return false;

				} else  {

					// C# using namespace directive, e.g. using System.Collections;
					if (!this.MatchUsingNamespaceDirective(usingDirectives))
						return false;
				}

				// The section end moves forward with each directive, so it always covers the last
				// one parsed.
				usingDirectives.EndOffset = this.Token.EndOffset;
				
				return true;
		}
		#endregion // BeginUsingDirective_Match 

		#region BeginUsingDirective_MatchUsingAliasDirective 

		/// <summary>Called automatically to match the <see cref="UsingDirective"/> node for an alias.</summary>
		/// <param name="parentNode">The parent node of the directive.</param>
		/// <returns><b>true</b> if the rule was matched; otherwise, <b>false</b>.</returns>
		protected virtual bool MatchUsingAliasDirective(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.UsingDirectiveSection parentNode) {

					// Token is still the consumed "using" keyword here, so the directive range
					// starts at the keyword rather than at the alias name.
					System.Int32 startOffset		= this.Token.StartOffset;

					this.MatchSimpleIdentifier();
					// The alias text must be read right after its identifier and before "=" is
					// consumed. Otherwise TokenText would hold the operator.
					String alias = this.TokenText;	
					this.Match((int)TokenType.AssignOper);

					TypeReference typeName;
					if (!this.MatchTypeName(true, out typeName))
						return false;

					this.Match((int)TokenType.SColon);

					// Create the node
					UsingDirective node				= new UsingDirective(new TextRange(startOffset, this.Token.EndOffset));
					this.AttachComments(node.Comments, false); // Attach comments to the node

					// The aliased target is stored as a namespace name, taken from the type name's
					// text and range.
					node.NamespaceName = new QualifiedIdentifier(typeName.Name, typeName.TextRange);
					node.Alias = alias;
					
					parentNode.Directives.Add(node);
					
					return true;
		}
		#endregion // BeginUsingDirective_MatchUsingAliasDirective 

		#region BeginUsingDirective_MatchUsingNamespaceDirective 

		/// <summary>Called automatically to match the <see cref="UsingDirective"/> node for a namespace.</summary>
		/// <param name="parentNode">The parent node of the directive.</param>
		/// <returns><b>true</b> if the rule was matched; otherwise, <b>false</b>.</returns>
		protected virtual bool MatchUsingNamespaceDirective(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.UsingDirectiveSection parentNode) {

					// As with aliases, the range starts at the "using" keyword consumed by the
					// caller.
					System.Int32 startOffset		= this.Token.StartOffset;

					QualifiedIdentifier identifier;
					if (!this.MatchNamespaceName(out identifier))
						return false;

					this.Match((int)TokenType.SColon);

					// Create the node
					UsingDirective node				= new UsingDirective(new TextRange(startOffset, this.Token.EndOffset));
					this.AttachComments(node.Comments, false); // Attach comments to the node

					node.NamespaceName = identifier;
					
					parentNode.Directives.Add(node);
					
					return true;
		}
		#endregion // BeginUsingDirective_MatchUsingNamespaceDirective 

		#region BeginPreprocessorRegion_MatchNamespaceMemberDeclaration

		/// <summary>
		/// Called automatically to match a namespace or a type declaration.
		/// </summary>
		/// <returns><b>true</b> if the rule was matched; otherwise, <b>false</b>.</returns>
		
		protected virtual bool MatchNamespaceMemberDeclaration() {
			
					// A nested namespace is parsed recursively through the same rule as a
					// top-level one.
					if (this.TokenIs(this.LookAheadToken, (int)TokenType.NamespaceKeyword)) {
						if (this.MatchNamespaceDeclaration())
							return true;
					} else if (this.IsInMultiMatchSet(20, this.LookAheadToken)) {
						AttributeSection attribute;
						// The list has no parent node yet. It is handed to the type declaration,
						// which owns the attributes from then on.
						AstNodeList attributes = new AstNodeList(null);
						QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers modifiers = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers.None;
						
						// Scan attribute sections...must be matched before the "modifiers"
						while (this.TokenIs(this.LookAheadToken, (int)TokenType.LBracket)) {
							if (MatchAttributeSection(out attribute))
								attributes.Add(attribute);
						}

						// The type's start offset is taken after the attribute sections, so
						// attributes fall outside the declaration's starting position.
						System.Int32 typeStartOffset = this.LookAheadToken.StartOffset;

						// Scan mulitple modifiers
						while (this.IsInMultiMatchSet(21, this.LookAheadToken)) { // Optional rule
							QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers modifier;
							if (!MatchModifier(out modifier)) 
								return false;

							// Modifiers are combined as flags, so a repeated modifier such as
							// "public public" collapses into one bit.
							modifiers |= modifier;
						}

						// Try to match a type declaration...must match a valid type or subtype!
						if (MatchTypeDeclaration(typeStartOffset, attributes, modifiers))
							return true;

						return false;
					}

					return false;
		}
		#endregion // BeginPreprocessorRegion_MatchNamespaceMemberDeclaration

		#region BeginPreprocessorRegion_MatchTypeDeclaration
		
		/// <summary>
		/// Called automatically to match one of the subtypes.
		/// </summary>
		/// <param name="markOffset">The start offset of the type declaration.</param>
		/// <param name="attributes">The type's attributes.</param>
		/// <param name="modifiers">The type's modifiers.</param>
		/// <returns><b>true</b> if the rule was matched; otherwise, <b>false</b>.</returns>
		protected virtual bool MatchTypeDeclaration(System.Int32 markOffset, AstNodeList attributes, QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Modifiers modifiers) {
					
					// The keyword choice is made from the lookahead only. When none of the five
					// keywords match, false is returned with nothing consumed by this method.
					if (this.TokenIs(this.LookAheadToken, (int)TokenType.ClassKeyword)) {

						if (!this.MatchClassDeclaration(markOffset, attributes, modifiers))
							return false;

					} else if (this.TokenIs(this.LookAheadToken, (int)TokenType.StructKeyword)) {

						if (!this.MatchStructDeclaration(markOffset, attributes, modifiers))
							return false;

					} else if (this.TokenIs(this.LookAheadToken, (int)TokenType.InterfaceKeyword)) {

						if (!this.MatchInterfaceDeclaration(markOffset, attributes, modifiers))
							return false;

					} else if (this.TokenIs(this.LookAheadToken, (int)TokenType.EnumKeyword)) {

						if (!this.MatchEnumDeclaration(markOffset, attributes, modifiers))
							return false;

					} else if (this.TokenIs(this.LookAheadToken, (int)TokenType.DelegateKeyword)) {

						if (!this.MatchDelegateDeclaration(markOffset, attributes, modifiers))
							return false;

					} else {
					
						return false;
					
					}
										
					return true;

        }

			
		#endregion // BeginPreprocessorRegion_MatchTypeDeclaration

	}
}
