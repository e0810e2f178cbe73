/*
 * Parses the signature and declarator parts of Visual Basic declarations for a recursive-descent
 * semantic parser. It covers interface member specifiers, Sub and Function signatures, parameter
 * lists and single parameters, event handles lists, property parameters-or-type clauses, constant
 * declarators and variable declarators. Each method peeks at LookAheadToken to pick a branch and
 * calls Match to consume tokens. After a match, Token and TokenText describe the token just
 * consumed, which is how end offsets and names are taken. Results go into out parameters or are
 * appended to lists and declarations the caller passes in. A caller-supplied attributeSections
 * list is threaded through so that MarkGenericParameters can be applied to each parsed type.
 */
namespace App.DotNetParsing
{
    using System;
    using QuaneniaSoftware.SyntaxEditor;
    using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;
    using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
    using QuaneniaSoftware.SyntaxEditor.ParserGenerator;
    using QuaneniaSoftware.SyntaxEditor.Addons.VB;
    
    internal partial class VisualBasicSemanticParser : RecursiveDescentSemanticParser {
        /// <summary>
        /// Builds a MemberSpecifier from a type name plus a member name, in one of two ways. The
        /// type name may itself end with the member after the separator, or the member may follow
        /// as a separate FullStop token. Returns false with member left null when neither form
        /// matches.
        /// </summary>
        protected virtual bool MatchInterfaceMemberSpecifier(out MemberSpecifier member) {
            member = null;

            TypeReference interfaceType;
            // Read before MatchNonArrayTypeName consumes any tokens, so it records whether the
            // specifier began with an identifier token.
            bool modifierAhead = this.IsIdentifierToken(this.LookAheadToken);
            if ( this.MatchNonArrayTypeName(out interfaceType, false)) {
                if ( modifierAhead ) {
                    // Only a non-generic name that contains the StringDecoder.ep separator is
                    // split here: the text after the last separator becomes the member identifier
                    // and the text before it stays as the interface type name.
                    if ( interfaceType.GenericTypeArguments.Count == 0 ) {
                        if ( interfaceType.Name.IndexOf(StringDecoder.ep("/"), StringComparison.Ordinal) != -1  ) {
                            int dotIndex = interfaceType.Name.LastIndexOf(StringDecoder.ep("/"), StringComparison.Ordinal);
                            QualifiedIdentifier identifier = new QualifiedIdentifier(interfaceType.Name.Substring(dotIndex + 1));
                            
                            interfaceType.Name = interfaceType.Name.Substring(0, dotIndex);
                            // Worked example: if the type ends at offset 20 and the trailing
                            // identifier is 3 characters long, the identifier spans 17 to 20. The
                            // type's EndOffset drops by 3 + 1 to 16, which also removes the one
                            // separator character.
                            identifier.StartOffset = interfaceType.EndOffset - identifier.Text.Length;
                            identifier.EndOffset = interfaceType.EndOffset;
                            interfaceType.EndOffset -= identifier.Text.Length + 1;
                            
                            member = new MemberSpecifier(interfaceType, identifier);
                            return true;
                        }
                    }
                }
                // Fallback for names that were not split above. A FullStop followed by an
                // identifier or a keyword supplies the member, so keyword-named members are
                // accepted.
                if ( this.Match(VBTokenID.FullStop) ) {
                    QualifiedIdentifier identifier;
                    if ( this.MatchIdentifierOrKeyword(out identifier) ) {
                        member = new MemberSpecifier(interfaceType, identifier);
                        return true;
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Matches a name, an optional generic type parameter list and an optional parenthesized
        /// parameter list. It returns true as soon as the name is matched, whatever follows.
        /// Function signatures reuse it through MatchFunctionSignature.
        /// </summary>
        protected virtual bool MatchSubSignature(IAstNodeList attributeSections, out QualifiedIdentifier identifier, out AstNodeList typeParameters, out AstNodeList parameters) {
            identifier = null;
            typeParameters = null;
            parameters = null;
            if ( this.MatchIdentifier(out identifier) ) {
                // Both tokens must be ahead, so a plain "(" that does not start "(Of" is left for
                // the parameter list check below.
                if ( this.IsTokenPairAhead(VBTokenID.OpenParenthesis, VBTokenID.Of) ) {
                    if ( this.MatchTypeParameterList(out typeParameters) ) {
                        AstNodeList nodes = typeParameters;
                        if ( nodes != null ) {
                            if ( typeParameters.Count > 0 ) {
                                // Matched type parameters are appended to the caller's
                                // attributeSections. That same list is later passed to
                                // MatchParameterList and MarkGenericParameters.
                                attributeSections.AddRange(typeParameters.ToArray());
                            }
                        }
                    }
                }
                if ( this.TokenIs(this.LookAheadToken, VBTokenID.OpenParenthesis ) ) {
                    if ( !(this.Match(VBTokenID.OpenParenthesis)) ) {
                        return false;
                    }
                    // The parameter list is parsed only when the next token is in multi-match set
                    // 17. An empty "()" therefore leaves parameters null rather than an empty
                    // list.
                    if ( this.IsInMultiMatchSet(17, this.LookAheadToken) ) {
                        this.MatchParameterList(attributeSections, out parameters);
                    }
                    this.Match(VBTokenID.CloseParenthesis);
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Matches a Sub-style signature followed by an optional As clause for the return type.
        /// When there is no As, returnType stays the empty placeholder created first, and the
        /// method still succeeds.
        /// </summary>
        protected virtual bool MatchFunctionSignature(IAstNodeList attributeSections, out QualifiedIdentifier identifier, out AstNodeList typeParameters, out AstNodeList parameters, out TypeReference returnType) {
            returnType = new TypeReference("", TextRange.Deleted);
            if ( this.MatchSubSignature(attributeSections, out identifier, out typeParameters, out parameters) ) {
                if ( this.TokenIs(this.LookAheadToken, VBTokenID.As ) ) {
                    if ( this.Match(VBTokenID.As) ) {
                        AstNodeList list = new AstNodeList(null);
                        // Attributes written after As are gathered into a local list. They are
                        // moved onto returnType only once the type name has matched.
                        if ( this.TokenIs(this.LookAheadToken, VBTokenID.LessThan ) ) {
                            this.MatchAttributes(list);
                        }
                        if ( this.MatchTypeName(out returnType, false) ) {
                            // attributeSections at this point already includes any type parameters
                            // that MatchSubSignature appended.
                            this.MarkGenericParameters(attributeSections, returnType, true);
                            if ( list != null ) {
                                returnType.AttributeSections.AddRange(list.ToArray());
                            }
                            return true;
                        }
                        
                        // An As keyword without a valid type name fails the whole signature.
                        return false;
                    }
                }
                else {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Any simple identifier is accepted here; which word it is does not get checked.
        /// </summary>
        protected virtual bool MatchCharsetModifier() {
            return this.MatchSimpleIdentifier();
        }
        
        /// <summary>
        /// The &amp;&amp; short-circuits, so the string literal is tried only after Library has
        /// been consumed.
        /// </summary>
        protected virtual bool MatchLibraryClause() {
            return (this.Match(VBTokenID.Library) && this.Match(VBTokenID.StringLiteral));
        }
        
        protected virtual bool MatchAliasClause() {
            return (this.Match(VBTokenID.Alias) && this.Match(VBTokenID.StringLiteral));
        }
        
        /// <summary>
        /// Matches one or more comma-separated parameters into a new list. It fails if the first
        /// parameter is missing or if any comma is not followed by a parameter. Parameters matched
        /// before such a failure stay in the list.
        /// </summary>
        protected virtual bool MatchParameterList(IAstNodeList attributeSections, out AstNodeList parameters) {
            parameters = new AstNodeList(null);
            ParameterDeclaration parameter;
            
            // First parameter
            if ( this.MatchParameter(attributeSections, out parameter) ) {
                parameters.Add(parameter);
                
                // Remaining parameters
                while ( this.TokenIs(this.LookAheadToken, VBTokenID.Comma ) ) {
                    if ( this.Match(VBTokenID.Comma) ) {
                        if ( this.MatchParameter(attributeSections, out parameter) ) {
                            parameters.Add(parameter);
                        }
                        else {
                            return false;
                        }
                    }
                    else {
                        return false;
                    }
                }
                
                return true;
            }
            
            return false;
        }
        
        protected virtual bool MatchParameter(IAstNodeList attributeSections, out ParameterDeclaration parameter) {
            parameter = null;

            // Offset is captured before attributes and modifiers, so the declaration span covers
            // them too.
            int offset = this.LookAheadToken.StartOffset;
            AstNodeList attributes = new AstNodeList(null);
            ParameterModifiers modifiers = ParameterModifiers.None;
            string name;
            TypeReference type = new TypeReference("", TextRange.Deleted);
            Expression initializer = null;
            
            if ( this.TokenIs(this.LookAheadToken, VBTokenID.LessThan ) ) {
                this.MatchAttributes(attributes);
            }
            
            // Modifiers
            while ( this.IsInMultiMatchSet(22, this.LookAheadToken) ) {
                if ( this.TokenIs(this.LookAheadToken, VBTokenID.ByVal ) ) {
                    if ( this.Match(VBTokenID.ByVal) ) {
                        continue;
                    }
                    return false;
                }
                if ( this.TokenIs(this.LookAheadToken, VBTokenID.ByRef ) ) {
                    if ( this.Match(VBTokenID.ByRef) ) {
                        modifiers |= ParameterModifiers.Ref;
                        continue;
                    }
                    return false;
                }
                if ( this.TokenIs(this.LookAheadToken, VBTokenID.Optional ) ) {
                    if ( this.Match(VBTokenID.Optional) ) {
                        modifiers |= ParameterModifiers.Optional;
                        continue;
                    }
                    return false;
                }
                if ( this.TokenIs(this.LookAheadToken, VBTokenID.ParamArray ) ) {
                    if ( this.Match(VBTokenID.ParamArray) ) {
                        modifiers |= ParameterModifiers.ParameterArray;
                        continue;
                    }
                    return false;
                }
                return false;
            }
            
            if ( this.MatchSimpleIdentifier() ) {
                // TokenText still refers to the identifier just consumed by MatchSimpleIdentifier.
                name = this.TokenText;
                
                // Nullable or array modifier?
                if ( this.TokenIs(this.LookAheadToken, VBTokenID.QuestionMark, VBTokenID.OpenParenthesis) ) {
                    if ( this.TokenIs(this.LookAheadToken, VBTokenID.QuestionMark ) ) {
                        if ( !(this.Match(VBTokenID.QuestionMark)) ) {
                            return false;
                        }
                    }
                    else if ( this.TokenIs(this.LookAheadToken, VBTokenID.OpenParenthesis ) ) {
                        int[] ranks;
                        bool modifierHasRank = false;
                        
                        // One or more array type modifiers are accepted. If none is found, exactly
                        // one size-initialization modifier is required instead.
                        while ( this.IsArrayTypeModifierAhead() ) {
                            if ( !(this.MatchArrayTypeModifier(out ranks) ) ) {
                                return false;
                            }
                            modifierHasRank = true;
                        }
                        if ( !modifierHasRank ) {
                            if ( !(this.MatchArraySizeInitializationModifier(out ranks)) ) {
                                return false;
                            }
                        }
                    }
                    else {
                        return false;
                    }
                }
                
                // Type
                if ( this.TokenIs(this.LookAheadToken, VBTokenID.As ) ) {
                    if ( !(this.Match(VBTokenID.As)) ) {
                        return false;
                    }
                    if ( !(this.MatchTypeName(out type, false)) ) {
                        return false;
                    }
                    this.MarkGenericParameters(attributeSections, type, true);
                }
                
                // Initializer
                if ( this.TokenIs(this.LookAheadToken, VBTokenID.Equal ) ) {
                    if ( !(this.Match(VBTokenID.Equal)) ) {
                        return false;
                    }
                    // The result of MatchExpression is not checked, so the parameter is still
                    // created when initializer stays null.
                    this.MatchExpression(out initializer);
                }
                
                // Create the block
                ParameterDeclaration decl = new ParameterDeclaration(modifiers, name);
                decl.StartOffset = offset;
                // The end offset is that of the last consumed token, which may belong to the type
                // or the initializer.
                decl.EndOffset = this.Token.EndOffset;
                decl.AttributeSections.AddRange(attributes.ToArray());
                decl.ParameterType = type;
                decl.Initializer = initializer;
                parameter = decl;
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Matches one or more comma-separated event member specifiers. A comma that is not
        /// followed by a valid specifier fails the whole list.
        /// </summary>
        protected virtual bool MatchEventHandlesList(out AstNodeList results) {
            results = new AstNodeList(null);
            EventMemberSpecifier member;
            
            if ( this.MatchEventMemberSpecifier(out member) ) {
                results.Add(member);
                while ( this.TokenIs(this.LookAheadToken, VBTokenID.Comma ) ) {
                    if ( this.Match(VBTokenID.Comma) ) {
                        if ( this.MatchEventMemberSpecifier(out member) ) {
                            results.Add(member);
                            continue;
                        }
                        return false;
                    }
                    return false;
                }
                
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Accepts three forms: a qualified name split at its last separator, "MyBase." plus an
        /// identifier, or "Me." plus an identifier. Any other look-ahead token returns false.
        /// </summary>
        protected virtual bool MatchEventMemberSpecifier(out EventMemberSpecifier member) {
            member = null;

            QualifiedIdentifier eventObjectOrInterface;
            QualifiedIdentifier eventName = null;
            if ( this.IsInMultiMatchSet(9, this.LookAheadToken) ) {
                if ( !(this.MatchQualifiedIdentifier(out eventObjectOrInterface)) ) {
                    return false;
                }
                // With no separator in the name, eventName stays null and the whole name becomes
                // eventObjectOrInterface.
                int dot = eventObjectOrInterface.Text.LastIndexOf(StringDecoder.ep("/"), StringComparison.Ordinal);
                if ( dot != -1 ) {
                    int stringLength = eventObjectOrInterface.Text.Length - dot;
                    // Worked example: with text length 10 and the separator at index 6,
                    // stringLength is 4. The event name is the last 3 characters, spanning
                    // EndOffset - 3 to EndOffset. The object part keeps 6 characters and its
                    // EndOffset drops by 4.
                    eventName = new QualifiedIdentifier(eventObjectOrInterface.Text.Substring(dot + 1), new TextRange(eventObjectOrInterface.EndOffset - stringLength + 1, eventObjectOrInterface.EndOffset));
                    eventObjectOrInterface.Text = eventObjectOrInterface.Text.Substring(0, dot);
                    eventObjectOrInterface.EndOffset -= stringLength;
                }
            }
            else if ( this.TokenIs(this.LookAheadToken, VBTokenID.MyBase ) ) {
                if ( !this.Match(VBTokenID.MyBase) ) {
                    return false;
                }
                // After Match, Token is the MyBase keyword itself, so its text and range become
                // the object part.
                eventObjectOrInterface = new QualifiedIdentifier(this.TokenText, this.Token.TextRange);
                if ( !this.Match(VBTokenID.FullStop) ) {
                    return false;
                }
                if ( !(this.MatchIdentifier(out eventName)) ) {
                    return false;
                }
            }
            else if ( this.TokenIs(this.LookAheadToken, VBTokenID.Me ) ) {
                if ( !this.Match(VBTokenID.Me) ) {
                    return false;
                }
                eventObjectOrInterface = new QualifiedIdentifier(this.TokenText, this.Token.TextRange);
                if ( !this.Match(VBTokenID.FullStop) ) {
                    return false;
                }
                if ( !(this.MatchIdentifier(out eventName)) ) {
                    return false;
                }
            }
            else {
                return false;
            }
            member = new EventMemberSpecifier(eventObjectOrInterface, eventName);
            return true;
        }
        
        /// <summary>
        /// Exactly one of two forms is expected: a parenthesized parameter list, or an As clause
        /// with a non-array type. If neither is present the method returns false. Whichever form is
        /// not used keeps its default, so parameters stays null or valueType stays the placeholder.
        /// </summary>
        protected virtual bool MatchParametersOrType(IAstNodeList attributeSections, out AstNodeList parameters, out TypeReference valueType) {
            parameters = null;
            valueType = new TypeReference("", TextRange.Deleted);

            // Look for parameter list
            if ( this.TokenIs(this.LookAheadToken, VBTokenID.OpenParenthesis ) ) {
                if ( this.Match(VBTokenID.OpenParenthesis) ) {
                    // As in MatchSubSignature, empty parentheses leave parameters null.
                    if ( this.IsInMultiMatchSet(17, this.LookAheadToken) ) {
                        if ( !(this.MatchParameterList(attributeSections, out parameters)) ) {
                            return false;
                        }
                    }
                    // Here a missing closing parenthesis does make the match fail.
                    return this.Match(VBTokenID.CloseParenthesis);
                }
                else {
                    return false;
                }
            }
            
            // Look for type
            if ( this.TokenIs(this.LookAheadToken, VBTokenID.As ) ) {
                if ( this.Match(VBTokenID.As) ) {
                    if ( !(this.MatchNonArrayTypeName(out valueType, false)) ) {
                        return false;
                    }
                    return true;
                }
                else {
                    return false;
                }
            }
            
            return false;
        }
        
        /// <summary>
        /// Matches a name, an optional As type and a required "=" expression, then adds one
        /// VariableDeclarator to field. Nothing is added to field unless the initializer matches.
        /// </summary>
        protected virtual bool MatchConstantDeclarator(FieldDeclaration field) {
            QualifiedIdentifier name;
            TypeReference type = new TypeReference("", TextRange.Deleted);
            Expression initializer;
            
            int offset = this.LookAheadToken.StartOffset;
            if ( this.MatchIdentifier(out name) ) {
                if ( this.TokenIs(this.LookAheadToken, VBTokenID.As ) ) {
                    if ( this.Match(VBTokenID.As) ) {
                        if ( !(this.MatchTypeName(out type, false) )) {
                            return false;
                        }
                    }
                    else {
                        return false;
                    }
                }
                // Without "=" and an expression the constant is rejected, even if a type was
                // given.
                if ( this.Match(VBTokenID.Equal) ) {
                    if ( this.MatchExpression(out initializer) ) {
                        VariableDeclarator variable = new VariableDeclarator(type, name, true, false);
                        variable.Initializer = initializer;
                        variable.StartOffset = offset;
                        variable.EndOffset = this.Token.EndOffset;
                        field.Variables.Add(variable);
                        // The statement terminator is consumed here, but its result does not
                        // change the return value.
                        this.MatchStatementTerminator();
                        return true;
                    }
                }
            }
            
            return false;
        }
        
        /// <summary>
        /// Matches one or more comma-separated names that share a single As clause and initializer.
        /// One VariableDeclarator per name is added to declaration. For example, "a, b As Integer"
        /// yields two declarators that use the same type object.
        /// </summary>
        protected virtual bool MatchVariableDeclarator(IAstNodeList attributeSections, IVariableDeclarationSection declaration) {
            QualifiedIdentifier identifier;
            int[] ranks = null;
            AstNodeList identifiers = new AstNodeList(null);
            TypeReference type = new TypeReference("", TextRange.Deleted);
            Expression initializer = null;
            bool matched = true;
            int offset = this.LookAheadToken.StartOffset;
            bool hasNewExpression = false;
            
            if ( this.MatchVariableIdentifier(out identifier, out ranks) ) {
                identifiers.Add(identifier);
                while ( this.TokenIs(this.LookAheadToken, VBTokenID.Comma ) ) {
                    if ( this.Match(VBTokenID.Comma) ) {
                        if ( this.MatchVariableIdentifier(out identifier, out ranks) ) {
                            identifiers.Add(identifier);
                            continue;
                        }
                        return false;
                    }
                    return false;
                }
                if ( this.TokenIs(this.LookAheadToken, VBTokenID.As ) ) {
                    if ( this.Match(VBTokenID.As) ) {
                        // In the "As New" form the new expression becomes the initializer and type
                        // stays the placeholder. This is why the "=" initializer below is skipped.
                        if (this.TokenIs(this.LookAheadToken, VBTokenID.New)) {
                            if (!this.MatchNewExpression(out initializer, false)) {
                                return false;
                            }
                            hasNewExpression = true;
                        } else if (this.IsInMultiMatchSet(3, this.LookAheadToken)) {
                            if (!this.MatchTypeName(out type, false)) {
                                return false;
                            }
                            this.MarkGenericParameters(attributeSections, type, true);
                        } else {
                            return false;
                        }
                    }
                    else {
                        return false;
                    }
                }
                if ( !hasNewExpression && this.TokenIs(this.LookAheadToken, VBTokenID.Equal) ) {
                    if ( !(this.Match(VBTokenID.Equal)) ) {
                        return false;
                    }
                    // matched keeps the initializer's result, but declarators are still added when
                    // it is false. The method then returns that result.
                    matched = this.MatchVariableInitializer(out initializer);
                }

                int i = 0;
                while (i < identifiers.Count) {
                    bool isImplicitlyTyped = false;
                    // A type that is null or still the untouched placeholder, without a start
                    // offset and with an empty name, counts as absent. In that case the type is
                    // inferred from the initializer and the variable is marked implicitly typed.
                    if ((initializer != null) && ((type == null) || (!type.HasStartOffset && (type.Name == "")))) {
                        isImplicitlyTyped = true;
                        TypeReference inferredType = this.ExpressionToTypeReference(initializer, true);
                        if (inferredType != null) {
                            type = inferredType;
                        }
                    }
                    else if (type != null) {
                        // ranks holds what the most recent MatchVariableIdentifier call returned,
                        // and it is set on the shared type object.
                        type.ArrayRanks = ranks;
                    }

                    // The fourth argument is true only when declaration is a
                    // LocalVariableDeclaration.
                    VariableDeclarator variable = new VariableDeclarator(type, (QualifiedIdentifier)identifiers[i], false, declaration is LocalVariableDeclaration);
                    variable.Initializer = initializer;
                    variable.IsImplicitlyTyped = isImplicitlyTyped;
                    // Every declarator from one statement gets the same start offset and the same
                    // end offset, so their spans all cover the full declarator text.
                    variable.StartOffset = offset;
                    variable.EndOffset = this.Token.EndOffset;
                    declaration.Variables.Add(variable);
                    i++;
                }
                
                return matched;
            }

            return false;
        }
    }
}
