namespace App.Parsing.CSharp
{
    using QuaneniaSoftware.SyntaxEditor;
    using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;
    using QuaneniaSoftware.SyntaxEditor.Addons.CSharp;
    using Ast = QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
    using QuaneniaSoftware.SyntaxEditor.ParserGenerator;

    internal partial class CSharpSemanticParser : RecursiveDescentSemanticParser
    {
		/// <summary>
		/// Matches a struct declaration.
		/// </summary>
		/// <param name="startOffset">The offset of the start of the item being matched.</param>
		/// <param name="attributeSections">Any attribute sections for the item being matched.</param>
		/// <param name="modifiers">Any modifiers for the item being matched.</param>
		/// <returns><see langword="true"/> if the match is successful; otherwise, <see langword="false"/>.</returns>
		protected virtual bool MatchStructDeclaration(int startOffset, AstNodeList attributeSections, Ast.Modifiers modifiers)
		{
			Ast.QualifiedIdentifier name;
			Ast.TypeReference baseType;
			bool hasErrorBeenReported;

			// 'struct'
			if (!Match(CSharpTokenID.Struct))
				return false;

			// identifier
			if (!MatchIdentifier(out name))
				return false;

			modifiers |= (Ast.AstNode.HasAccessModifier(modifiers) ? 0 : Ast.Modifiers.Private);
			Ast.StructureDeclaration structureDeclaration = new Ast.StructureDeclaration(modifiers, name);

			// Documentation comments always go on the next AST node	
			structureDeclaration.Documentation = GetDocumentationComments();

			structureDeclaration.StartOffset = startOffset;

			// Initialize AST node members
			structureDeclaration.AttributeSections.AddRange(attributeSections.ToArray());

			// ( type-parameter-list )?
			AstNodeList typeParameters = null;
			if (TokenIs(LookAheadToken, CSharpTokenID.LessThan))
			{
				if (!MatchTypeParameterList(out typeParameters))
					return false;
			}

			// Continue initializing AST node members
			if (typeParameters != null)
				structureDeclaration.GenericTypeArguments.AddRange(typeParameters.ToArray());

			// ( ':' class-type ( ',' class-type )* )?
			if (TokenIs(LookAheadToken, CSharpTokenID.Colon))
			{
				Match(CSharpTokenID.Colon);

				if (MatchClassType(false, out baseType))
				{
					// Continue initializing AST node members
					structureDeclaration.BaseTypes.Add(baseType);
				}
				else
				{
					AdvanceToNext(CSharpTokenID.OpenCurlyBrace);
				}

				while (TokenIs(LookAheadToken, CSharpTokenID.Comma))
				{
					if (!Match(CSharpTokenID.Comma))
						AdvanceToNext(CSharpTokenID.OpenCurlyBrace);

					if (MatchClassType(false, out baseType))
					{
						// Continue initializing AST node members
						structureDeclaration.BaseTypes.Add(baseType);
					}
					else
					{
						AdvanceToNext(CSharpTokenID.OpenCurlyBrace);
					}
				}
			}

			// ( type-parameter-constraints-clauses )?
			if (IsInMultiMatchSet(17, LookAheadToken))
			{
				if (!MatchTypeParameterConstraintsClauses(typeParameters))
					return false;
			}

			AddToCurrentScope(structureDeclaration);

			structureDeclaration.BlockStartOffset = this.LookAheadToken.StartOffset;
			int tokenIndexBeforeBlock = tokenIndex;

			// '{'
			if (!Match(CSharpTokenID.OpenCurlyBrace))
				return false;

			PushScope(structureDeclaration);
			hasErrorBeenReported = false;
	
			// ( struct-member-declaration | attributes | modifiers | type | ';' )*
			Ast.AttributeSection attributeSection;
			Ast.Modifiers memberModifier;
			while (!this.IsAtEnd)
			{
				// Stop at the closing brace of this block
				if (TokenIs(LookAheadToken, CSharpTokenID.CloseCurlyBrace) && (tokenIndex == tokenIndexBeforeBlock + 1))
					break;

				if (!(TokenIs(LookAheadToken, CSharpTokenID.OpenSquareBrace) || IsInMultiMatchSet(22, LookAheadToken) || IsInMultiMatchSet(24, LookAheadToken)))
				{
					// Report once per contiguous area of garbage
					if (!hasErrorBeenReported)
					{
						ReportSyntaxError("Invalid 'struct' declaration");
						hasErrorBeenReported = true;
					}

					// Skip invalid input
					AdvanceToNext();
					continue;
				}

				hasErrorBeenReported = false;
				attributeSections = new AstNodeList(null);
				modifiers = Ast.Modifiers.None;

				// Aggregated attribute sections
				while (TokenIs(LookAheadToken, CSharpTokenID.OpenSquareBrace))
				{
					if (!MatchAttributeSection(out attributeSection))
						continue; // May have sections o' nothin'
					attributeSections.Add(attributeSection);
				}

				startOffset = this.LookAheadToken.StartOffset;

				// Modifiers
				while (IsInMultiMatchSet(21, LookAheadToken))
				{
					if (MatchModifier(out memberModifier))
						modifiers |= memberModifier;
				}
				
				// Block item type
				if (TokenIs(this.LookAheadToken, CSharpTokenID.Fixed))
				{
					// Fixed-size buffer declaration
					if (MatchFixedSizeBufferDeclaration(startOffset, attributeSections, modifiers))
						continue;
				}
				else if (IsInMultiMatchSet(24, LookAheadToken))
				{
					// Struct member declaration
					if (MatchStructMemberDeclaration(structureDeclaration, startOffset, attributeSections, modifiers))
						continue;
				}
				else
				{
					// Unknown input
					PopScope();
					return false;
				}

				// Skip invalid input
				if (!TokenIs(LookAheadToken, CSharpTokenID.CloseCurlyBrace))
					AdvanceToNext();
			}

			// Discard any pending documentation comments
			GetDocumentationComments();

			// '}'
			Match(CSharpTokenID.CloseCurlyBrace);
			
			// Continue initializing AST node members
			structureDeclaration.BlockEndOffset = this.Token.EndOffset;

			PopScope();
		
			// ';'?
			if (TokenIs(LookAheadToken, CSharpTokenID.SemiColon))
				Match(CSharpTokenID.SemiColon);			
			structureDeclaration.EndOffset = this.Token.EndOffset;

			// Attach any recent block comments
			AttachComments(structureDeclaration.Comments, false);
            
			return true;
		}
    }
}
