/*
 * Parses one member declaration inside a Visual Basic type declaration. It chooses a branch from
 * the lookahead token and builds the matching AST node: a nested type, field, constant, event,
 * constructor, method, external method, property or operator. Each branch consumes tokens through
 * Match and the Match* helpers, and returns false as soon as a required one fails. A branch adds
 * its node to the tree only after its last required token has matched. The caller supplies the
 * start offset, the attribute sections and the modifiers already read before the member keyword,
 * and every branch copies these into the node it builds.
 */
using System.Collections;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;
namespace App.DotNetParsing
{
    /// <summary>
    /// Provides the semantic parser for Visual Basic.
    /// </summary>
    internal partial class VisualBasicSemanticParser : RecursiveDescentSemanticParser
    {
        /// <summary>
        /// Returns true once a whole member has been matched and added. It returns false when the
        /// lookahead fits no branch or when a required token or sub-construct does not match. The
        /// structureDeclaration argument is read for its generic type arguments and, in the method
        /// branch, for its module kind and extension state. The attribute sections and modifiers
        /// are copied into whichever node is built.
        /// </summary>
        protected virtual bool MatchStructureMemberDeclaration(TypeDeclaration structureDeclaration, int startOffset, AstNodeList attributeSections, Modifiers modifiers)
        {
            // Holds a copy of the enclosing type's generic type arguments. It is handed to every
            // declarator, signature and parameter matcher, and to each MarkGenericParameters call,
            // so that each member sees the same set. It stays empty when the enclosing type is not
            // generic.
            AstNodeList genericTypeParameters = new AstNodeList(null);
            // Count is read through the non-generic ICollection interface, which is what the
            // System.Collections import is for. A null or empty GenericTypeArguments list leaves
            // genericTypeParameters empty rather than failing.
            if (structureDeclaration.GenericTypeArguments != null && ((ICollection)structureDeclaration.GenericTypeArguments).Count > 0)
            {
                genericTypeParameters.AddRange(structureDeclaration.GenericTypeArguments.ToArray());
            }

            // The first test only inspects the lookahead, so when it fails nothing has been
            // consumed and the later branches can still be tried. A token in multi-match set 8
            // hands the whole declaration to MatchNonModuleDeclaration, which builds its own node,
            // so this branch adds nothing itself.
            if (IsInMultiMatchSet(8, LookAheadToken))
            {
                if (!MatchNonModuleDeclaration(startOffset, attributeSections, modifiers))
                {
                    return false;
                }
            }
            else if (IsInMultiMatchSet(1, LookAheadToken))
            {
                // A token in set 1 starts a field that has no leading keyword. One
                // FieldDeclaration gathers every declarator of the statement, so a comma-style
                // list becomes a single node holding several variables.
                FieldDeclaration fieldDeclaration;
                fieldDeclaration = new FieldDeclaration(modifiers);
                // Documentation is read before any declarator is consumed. This differs from the
                // event, method and property branches, which read it only after the signature.
                fieldDeclaration.Documentation = GetDocumentationComments();
                fieldDeclaration.StartOffset = startOffset;
                fieldDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
                if (!MatchVariableDeclarator(genericTypeParameters, fieldDeclaration))
                {
                    return false;
                }

                // Each further declarator is introduced by token 205. For example, a statement
                // with three declarators runs MatchVariableDeclarator three times, always into the
                // same fieldDeclaration.
                while (TokenIs(LookAheadToken, 205))
                {
                    if (!Match(205))
                    {
                        return false;
                    }

                    if (!MatchVariableDeclarator(genericTypeParameters, fieldDeclaration))
                    {
                        return false;
                    }
                }

                // Token is the last token consumed, so the field's range ends at its final
                // declarator and leaves out the statement terminator.
                fieldDeclaration.EndOffset = Token.EndOffset;
                AddNodeToTree(fieldDeclaration);
                // Called again after the node is added, and its result is not attached to
                // anything.
                GetDocumentationComments();
                // The terminator's return value is not checked, so the field still counts as
                // matched when no terminator follows.
                MatchStatementTerminator();
            }
            else if (TokenIs(LookAheadToken, 62))
            {
                // Token 62 is consumed first, then constants are read with
                // MatchConstantDeclarator. They are stored in a FieldDeclaration just like plain
                // fields.
                if (!Match(62))
                {
                    return false;
                }

                FieldDeclaration constantDeclaration = new FieldDeclaration(modifiers);
                constantDeclaration.Documentation = GetDocumentationComments();
                constantDeclaration.StartOffset = startOffset;
                constantDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
                if (!MatchConstantDeclarator(constantDeclaration))
                {
                    return false;
                }

                // Uses the same separator loop as the field branch, with token 205 between
                // constant declarators.
                while (TokenIs(LookAheadToken, 205))
                {
                    if (!Match(205))
                    {
                        return false;
                    }

                    if (!MatchConstantDeclarator(constantDeclaration))
                    {
                        return false;
                    }
                }

                // Like the field branch, this branch never adds Modifiers.Public, so a constant
                // with no access modifier keeps the modifiers exactly as the caller passed them.
                constantDeclaration.EndOffset = Token.EndOffset;
                AddNodeToTree(constantDeclaration);
                GetDocumentationComments();
                MatchStatementTerminator();
            }
            else if (TokenIs(LookAheadToken, 90))
            {
                // This branch handles an event written on one line. Token 90 is followed by a
                // name, an optional parameter list or type, and an optional implements clause.
                if (!Match(90))
                {
                    return false;
                }

                QualifiedIdentifier name;
                AstNodeList parameters = null;
                TypeReference type = null;
                AstNodeList implementsClause = null;
                if (!MatchIdentifier(out name))
                {
                    return false;
                }

                // The optional part is read only when the lookahead is token 199 or 43.
                // MatchParametersOrType then fills parameters, type, or both, and the generic
                // parameters of the enclosing type are marked on the resulting type reference.
                if (TokenIs(LookAheadToken, 199) || TokenIs(LookAheadToken, 43))
                {
                    if (!MatchParametersOrType(genericTypeParameters, out parameters, out type))
                    {
                        return false;
                    }

                    MarkGenericParameters(genericTypeParameters, type, true);
                }

                // Token 106 starts an implements clause. The members it lists are copied into
                // ImplementedMembers below.
                if (TokenIs(LookAheadToken, 106))
                {
                    if (!MatchImplementsClause(out implementsClause))
                    {
                        return false;
                    }
                }

                // Supplies the default accessibility. When the caller's modifiers carry no access
                // modifier, Public is OR'ed in, so Shared alone becomes Shared | Public. An
                // explicit Private is left unchanged.
                if (!QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AstNode.HasAccessModifier(modifiers))
                {
                    modifiers |= Modifiers.Public;
                }

                EventDeclaration eventDeclaration = new EventDeclaration(modifiers, name);
                // Documentation is taken only after the whole signature has been parsed, just
                // before the node gets its offsets.
                eventDeclaration.Documentation = GetDocumentationComments();
                eventDeclaration.StartOffset = startOffset;
                eventDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
                eventDeclaration.EventType = type;
                // Parameters and implemented members are copied only when their matchers produced
                // lists. A signature without them leaves the node's collections empty.
                if (parameters != null)
                {
                    eventDeclaration.Parameters.AddRange(parameters.ToArray());
                }

                if (implementsClause != null)
                {
                    eventDeclaration.ImplementedMembers.AddRange(implementsClause.ToArray());
                }

                eventDeclaration.EndOffset = Token.EndOffset;
                AddNodeToTree(eventDeclaration);
                GetDocumentationComments();
                // Comments are attached to the event node after it has been added to the tree and
                // its documentation drained.
                AttachComments(eventDeclaration.Comments, false);
                MatchStatementTerminator();
            }
            else if (TokenIs(LookAheadToken, 72))
            {
                // This branch handles an event with its own accessor blocks. Token 72 must be
                // followed by token 90, a name, token 43 and a type name, and any missing piece
                // fails the whole member.
                if (!Match(72))
                {
                    return false;
                }

                QualifiedIdentifier eventName;
                TypeReference eventType;
                AstNodeList implementedMembers = null;
                if (!Match(90))
                {
                    return false;
                }

                if (!MatchIdentifier(out eventName))
                {
                    return false;
                }

                if (!Match(43))
                {
                    return false;
                }

                if (!MatchTypeName(out eventType, false))
                {
                    return false;
                }

                // The event's type is the only type reference in this header, so it alone receives
                // the enclosing type's generic parameters.
                MarkGenericParameters(genericTypeParameters, eventType, true);
                if (TokenIs(LookAheadToken, 106))
                {
                    if (!MatchImplementsClause(out implementedMembers))
                    {
                        return false;
                    }
                }

                if (!QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AstNode.HasAccessModifier(modifiers))
                {
                    modifiers |= Modifiers.Public;
                }

                // The node is built and filled before the accessors are parsed. Each accessor
                // found below is stored straight into eventDeclaration2.
                EventDeclaration eventDeclaration2 = new EventDeclaration(modifiers, eventName);
                eventDeclaration2.Documentation = GetDocumentationComments();
                eventDeclaration2.StartOffset = startOffset;
                eventDeclaration2.AttributeSections.AddRange(attributeSections.ToArray());
                eventDeclaration2.EventType = eventType;
                if (implementedMembers != null)
                {
                    eventDeclaration2.ImplementedMembers.AddRange(implementedMembers.ToArray());
                }

                // The event already holds copies of the caller's sections, taken through ToArray.
                // The variable is pointed at a fresh list, which collects attribute lists met
                // before each accessor inside the loop.
                attributeSections = new AstNodeList(null);
                // This is the only branch where a missing terminator after the header fails the
                // member, because the accessors must start on following lines.
                if (!MatchStatementTerminator())
                {
                    return false;
                }

                // One loop pass handles one accessor. An attribute list on token 220 may come
                // first, then token 38, 158 or 154 selects the add, remove or raise accessor. Any
                // other token in set 15 makes the member fail. If an accessor kind appears twice,
                // the later one overwrites the earlier.
                while (IsInMultiMatchSet(15, LookAheadToken))
                {
                    if (TokenIs(LookAheadToken, 220))
                    {
                        MatchAttributes(attributeSections);
                    }

                    if (TokenIs(LookAheadToken, 38))
                    {
                        AstNodeList addParameters = null;
                        Statement addBlock = null;
                        AccessorDeclaration addAccessor = new AccessorDeclaration();
                        // The start offset is taken from the lookahead before Match, so the
                        // accessor's range starts at its keyword and not at any attribute list
                        // that came before it.
                        addAccessor.StartOffset = LookAheadToken.StartOffset;
                        if (!Match(38))
                        {
                            return false;
                        }

                        // The parameter list must be wrapped in tokens 199 and 200, followed by
                        // token 5, and each of these is required.
                        if (!Match(199))
                        {
                            return false;
                        }

                        if (!MatchParameterList(genericTypeParameters, out addParameters))
                        {
                            return false;
                        }

                        if (addParameters != null)
                        {
                            addAccessor.Parameters.AddRange(addParameters.ToArray());
                        }

                        if (!Match(200))
                        {
                            return false;
                        }

                        if (!Match(5))
                        {
                            return false;
                        }

                        // The body is parsed only when the lookahead could begin a statement by
                        // one of these tests. The last test accepts tokens 22 or 28 only when the
                        // token two ahead is neither 205 nor 200. When no test passes, addBlock
                        // stays null and so does the accessor's BlockStatement.
                        if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207) || IsMemberAccessAhead(true) || IsIfOperatorAhead() || (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
                        {
                            if (!MatchBlock(out addBlock))
                            {
                                return false;
                            }
                        }

                        // Receives the accessor's own opening token kind. Token afterwards
                        // supplies the accessor's EndOffset on the lines below.
                        SkipToEndOfBlock(38);
                        // The as cast yields null when the matched statement is not a
                        // BlockStatement. In that case the accessor is still stored, just with no
                        // body.
                        addAccessor.BlockStatement = addBlock as BlockStatement;
                        addAccessor.EndOffset = Token.EndOffset;
                        eventDeclaration2.AddAccessor = addAccessor;
                        // Called for its effect between accessors, and the value it returns is not
                        // attached to the add accessor.
                        GetDocumentationComments();
                    }
                    else if (TokenIs(LookAheadToken, 158))
                    {
                        // The remove accessor follows the same steps as the add accessor, keyed by
                        // token 158. The result goes to RemoveAccessor.
                        AstNodeList removeParameters = null;
                        Statement removeBlock = null;
                        AccessorDeclaration removeAccessor = new AccessorDeclaration();
                        removeAccessor.StartOffset = LookAheadToken.StartOffset;
                        if (!Match(158))
                        {
                            return false;
                        }

                        if (!Match(199))
                        {
                            return false;
                        }

                        if (!MatchParameterList(genericTypeParameters, out removeParameters))
                        {
                            return false;
                        }

                        if (removeParameters != null)
                        {
                            removeAccessor.Parameters.AddRange(removeParameters.ToArray());
                        }

                        if (!Match(200))
                        {
                            return false;
                        }

                        if (!Match(5))
                        {
                            return false;
                        }

                        // This is the same statement-start test as for the add accessor. An
                        // accessor with an empty body skips MatchBlock and leaves removeBlock
                        // null.
                        if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207) || IsMemberAccessAhead(true) || IsIfOperatorAhead() || (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
                        {
                            if (!MatchBlock(out removeBlock))
                            {
                                return false;
                            }
                        }

                        SkipToEndOfBlock(158);
                        removeAccessor.BlockStatement = removeBlock as BlockStatement;
                        removeAccessor.EndOffset = Token.EndOffset;
                        eventDeclaration2.RemoveAccessor = removeAccessor;
                        GetDocumentationComments();
                    }
                    else if (TokenIs(LookAheadToken, 154))
                    {
                        // The raise accessor follows the same steps again, keyed by token 154. The
                        // result goes to RaiseEventAccessor.
                        AstNodeList raiseParameters = null;
                        Statement raiseBlock = null;
                        AccessorDeclaration raiseAccessor = new AccessorDeclaration();
                        raiseAccessor.StartOffset = LookAheadToken.StartOffset;
                        if (!Match(154))
                        {
                            return false;
                        }

                        if (!Match(199))
                        {
                            return false;
                        }

                        if (!MatchParameterList(genericTypeParameters, out raiseParameters))
                        {
                            return false;
                        }

                        if (raiseParameters != null)
                        {
                            raiseAccessor.Parameters.AddRange(raiseParameters.ToArray());
                        }

                        if (!Match(200))
                        {
                            return false;
                        }

                        if (!Match(5))
                        {
                            return false;
                        }

                        // This is the same statement-start test used for the other two accessors.
                        if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207) || IsMemberAccessAhead(true) || IsIfOperatorAhead() || (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
                        {
                            if (!MatchBlock(out raiseBlock))
                            {
                                return false;
                            }
                        }

                        SkipToEndOfBlock(154);
                        raiseAccessor.BlockStatement = raiseBlock as BlockStatement;
                        raiseAccessor.EndOffset = Token.EndOffset;
                        eventDeclaration2.RaiseEventAccessor = raiseAccessor;
                        GetDocumentationComments();
                    }
                    else
                    {
                        // Reaching this point means the lookahead was in set 15 but was neither an
                        // attribute start followed by an accessor nor one of the three accessor
                        // tokens. The whole member then fails.
                        return false;
                    }
                    // Trivia is skipped before set 15 is tested again, so blank or comment-only
                    // lines between accessors do not end the loop early.
                    SkipTrivia();
                }

                // Closes the whole event using the event token 90. Unlike the one-line event, no
                // statement terminator is matched after this.
                SkipToEndOfBlock(90);
                eventDeclaration2.EndOffset = Token.EndOffset;
                AddNodeToTree(eventDeclaration2);
                GetDocumentationComments();
                AttachComments(eventDeclaration2.Comments, false);
            }
            else if (TokenIs(LookAheadToken, 173) || TokenIs(LookAheadToken, 96))
            {
                // For tokens 173 and 96, Public is defaulted before the keyword is read, so the
                // constructor path inherits it as well.
                if (!QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AstNode.HasAccessModifier(modifiers))
                {
                    modifiers |= Modifiers.Public;
                }

                // isFunction becomes true only for token 96. It later decides the signature
                // matcher, the return type and which closing keyword is required.
                bool isFunction = false;
                if (TokenIs(LookAheadToken, 173))
                {
                    if (!Match(173))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!Match(96))
                    {
                        return false;
                    }

                    isFunction = true;
                }

                // A constructor is token 173 followed immediately by token 131. It is built with a
                // null name and returns from inside this block.
                if (!isFunction && TokenIs(LookAheadToken, 131))
                {
                    if (!Match(131))
                    {
                        return false;
                    }

                    ConstructorDeclaration constructorDeclaration = new ConstructorDeclaration(modifiers, null);
                    constructorDeclaration.Documentation = GetDocumentationComments();
                    constructorDeclaration.StartOffset = startOffset;
                    // BlockStartOffset is set to the member's start offset rather than the
                    // position of its body.
                    constructorDeclaration.BlockStartOffset = startOffset;
                    constructorDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
                    AstNodeList parameters2 = null;
                    // The parentheses are optional. Inside them, a parameter list is read only
                    // when the lookahead is in set 17, so empty parentheses give a constructor
                    // with no parameters.
                    if (TokenIs(LookAheadToken, 199))
                    {
                        if (!Match(199))
                        {
                            return false;
                        }

                        if (IsInMultiMatchSet(17, LookAheadToken))
                        {
                            if (!MatchParameterList(genericTypeParameters, out parameters2))
                            {
                                return false;
                            }
                        }

                        if (parameters2 != null)
                        {
                            constructorDeclaration.Parameters.AddRange(parameters2.ToArray());
                        }

                        if (!Match(200))
                        {
                            return false;
                        }
                    }

                    // Token 5 and a body are both required here. Unlike the accessor bodies,
                    // MatchBlock runs with no statement-start test.
                    if (!Match(5))
                    {
                        return false;
                    }

                    Statement constructorBlock;
                    if (!MatchBlock(out constructorBlock))
                    {
                        return false;
                    }

                    constructorDeclaration.Statements.Add(constructorBlock);
                    // Closes with the constructor's opening token kind 173. BlockEndOffset and
                    // EndOffset then share the same final token.
                    SkipToEndOfBlock(173);
                    constructorDeclaration.BlockEndOffset = Token.EndOffset;
                    constructorDeclaration.EndOffset = Token.EndOffset;
                    AddNodeToTree(constructorDeclaration);
                    GetDocumentationComments();
                    AttachComments(constructorDeclaration.Comments, false);
                    // The terminator's result is ignored, and true is returned at once so the
                    // method branch below is not entered.
                    MatchStatementTerminator();
                    return true;
                }

                QualifiedIdentifier name2 = null;
                AstNodeList genericTypeArguments = null;
                AstNodeList parameters3 = null;
                TypeReference type2 = null;
                AstNodeList implementsClause2 = null;
                // Abstract members have no body. For example, modifiers Public | Abstract skip the
                // whole body-matching block, and the offsets end at the signature.
                bool isAbstract = (modifiers & Modifiers.Abstract) == Modifiers.Abstract;
                if (!isFunction)
                {
                    // The sub signature yields no return type, so type2 stays null for subs and
                    // only MatchFunctionSignature fills it.
                    if (!MatchSubSignature(genericTypeParameters, out name2, out genericTypeArguments, out parameters3))
                    {
                        return false;
                    }
                }
                else if (!MatchFunctionSignature(genericTypeParameters, out name2, out genericTypeArguments, out parameters3, out type2))
                {
                    return false;
                }

                MethodDeclaration methodDeclaration = new MethodDeclaration(modifiers, name2);
                // Documentation is read after the signature and before the generic arguments,
                // parameters and return type are copied in.
                methodDeclaration.Documentation = GetDocumentationComments();
                methodDeclaration.StartOffset = startOffset;
                methodDeclaration.BlockStartOffset = startOffset;
                methodDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
                if (genericTypeArguments != null)
                {
                    methodDeclaration.GenericTypeArguments.AddRange(genericTypeArguments.ToArray());
                }

                if (parameters3 != null)
                {
                    methodDeclaration.Parameters.AddRange(parameters3.ToArray());
                }

                methodDeclaration.ReturnType = type2;
                // A method whose node reports IsExtension, declared in a StandardModuleDeclaration
                // that is not yet IsExtension itself, gives the module a new attribute section.
                // That section holds one attribute whose type reference uses StringDecoder.ep and
                // TextRange.Deleted.
                if (methodDeclaration.IsExtension && structureDeclaration is StandardModuleDeclaration)
                {
                    if (!structureDeclaration.IsExtension)
                    {
                        AttributeSection attributeSection = new AttributeSection();
                        attributeSection.Attributes.Add(new Attribute(new TypeReference(StringDecoder.ep(""), TextRange.Deleted)));
                        structureDeclaration.AttributeSections.Add(attributeSection);
                    }
                }

                // Token 103 is consumed and followed by an event handles list, while token 106
                // reads an implements clause. Neither matcher's return value is checked, and
                // whichever list they produce ends up in ImplementedMembers.
                if (TokenIs(LookAheadToken, 106) || TokenIs(LookAheadToken, 103))
                {
                    if (TokenIs(LookAheadToken, 103))
                    {
                        if (!Match(103))
                        {
                            return false;
                        }

                        MatchEventHandlesList(out implementsClause2);
                    }
                    else
                    {
                        MatchImplementsClause(out implementsClause2);
                    }
                }

                if (implementsClause2 != null)
                {
                    methodDeclaration.ImplementedMembers.AddRange(implementsClause2.ToArray());
                }

                // A non-abstract method needs token 5, a body, token 85, and then the same keyword
                // it opened with. For example, a member opened with token 96 must close with 85
                // followed by 96, and 85 followed by 173 fails it.
                if (!isAbstract)
                {
                    if (!Match(5))
                    {
                        return false;
                    }

                    Statement methodBlock;
                    if (!MatchBlock(out methodBlock))
                    {
                        return false;
                    }

                    methodDeclaration.Statements.Add(methodBlock);
                    if (!Match(85))
                    {
                        return false;
                    }

                    if (isFunction)
                    {
                        if (!Match(96))
                        {
                            return false;
                        }
                    }
                    else if (!Match(173))
                    {
                        return false;
                    }
                }

                // For an abstract method Token is still the last signature or clause token, so the
                // block and the member end together there.
                methodDeclaration.BlockEndOffset = Token.EndOffset;
                methodDeclaration.EndOffset = Token.EndOffset;
                AddNodeToTree(methodDeclaration);
                GetDocumentationComments();
                AttachComments(methodDeclaration.Comments, false);
                // Like the field branch, the terminator is matched without checking its result.
                MatchStatementTerminator();
            }
            else if (TokenIs(LookAheadToken, 75))
            {
                // Token 75 starts a declaration that has no body. It is built as a
                // MethodDeclaration whose block and member offsets all end at the last header
                // token.
                AstNodeList declareParameters = null;
                bool isFunction = false;
                QualifiedIdentifier identifier4 = null;
                // This default return type is kept whenever no token 43 type clause is read,
                // including for every sub form.
                TypeReference type3 = new TypeReference(StringDecoder.ep(""), TextRange.Deleted);
                if (!Match(75))
                {
                    return false;
                }

                // A charset modifier is optional and read only when the lookahead is in set 18.
                // Its result is not stored in the node.
                if (IsInMultiMatchSet(18, LookAheadToken))
                {
                    if (!MatchCharsetModifier())
                    {
                        return false;
                    }
                }

                // Token 173 or 96 must come next, and nothing else is accepted. Only token 96
                // allows a return type later on.
                if (TokenIs(LookAheadToken, 173))
                {
                    if (!Match(173))
                    {
                        return false;
                    }
                }
                else if (TokenIs(LookAheadToken, 96))
                {
                    if (!Match(96))
                    {
                        return false;
                    }

                    isFunction = true;
                }
                else
                {
                    return false;
                }

                if (!MatchIdentifier(out identifier4))
                {
                    return false;
                }

                // The library clause is required. The alias clause that follows is optional and
                // read only on token 40. Neither one is recorded on the node.
                if (!MatchLibraryClause())
                {
                    return false;
                }

                if (TokenIs(LookAheadToken, 40))
                {
                    if (!MatchAliasClause())
                    {
                        return false;
                    }
                }

                // As with constructors, empty parentheses produce no parameter list because set 17
                // is tested first.
                if (TokenIs(LookAheadToken, 199))
                {
                    if (!Match(199))
                    {
                        return false;
                    }

                    if (IsInMultiMatchSet(17, LookAheadToken))
                    {
                        if (!MatchParameterList(genericTypeParameters, out declareParameters))
                        {
                            return false;
                        }
                    }

                    if (!Match(200))
                    {
                        return false;
                    }
                }

                // Attributes written before the return type name are attached to the return
                // TypeReference, not to the method.
                if (isFunction && TokenIs(LookAheadToken, 43))
                {
                    AstNodeList returnAttributes = new AstNodeList(null);
                    if (!Match(43))
                    {
                        return false;
                    }

                    if (TokenIs(LookAheadToken, 220))
                    {
                        if (!MatchAttributes(returnAttributes))
                        {
                            return false;
                        }
                    }

                    if (!MatchTypeName(out type3, false))
                    {
                        return false;
                    }

                    MarkGenericParameters(genericTypeParameters, type3, true);
                    type3.AttributeSections.AddRange(returnAttributes.ToArray());
                }

                if (!QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AstNode.HasAccessModifier(modifiers))
                {
                    modifiers |= Modifiers.Public;
                }

                MethodDeclaration methodDeclaration2 = new MethodDeclaration(modifiers, identifier4);
                methodDeclaration2.Documentation = GetDocumentationComments();
                methodDeclaration2.StartOffset = startOffset;
                methodDeclaration2.BlockStartOffset = startOffset;
                methodDeclaration2.AttributeSections.AddRange(attributeSections.ToArray());
                if (declareParameters != null)
                {
                    methodDeclaration2.Parameters.AddRange(declareParameters.ToArray());
                }

                methodDeclaration2.ReturnType = type3;
                // There is no body, so BlockEndOffset and EndOffset both take the last header
                // token.
                methodDeclaration2.BlockEndOffset = Token.EndOffset;
                methodDeclaration2.EndOffset = Token.EndOffset;
                AddNodeToTree(methodDeclaration2);
                GetDocumentationComments();
                AttachComments(methodDeclaration2.Comments, false);
                MatchStatementTerminator();
            }
            else if (TokenIs(LookAheadToken, 151))
            {
                // The property branch on token 151 reuses MatchFunctionSignature, so a property
                // gets its name, parameters and type the same way a function does.
                QualifiedIdentifier name3;
                AstNodeList genericTypeArguments2;
                AstNodeList parameters4;
                TypeReference type4;
                AstNodeList implementsClause3 = null;
                bool isAbstract = (modifiers & Modifiers.Abstract) == Modifiers.Abstract;
                if (!Match(151))
                {
                    return false;
                }

                if (!MatchFunctionSignature(genericTypeParameters, out name3, out genericTypeArguments2, out parameters4, out type4))
                {
                    return false;
                }

                // Public is defaulted only after the signature has matched, just before the node
                // is created.
                if (!QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AstNode.HasAccessModifier(modifiers))
                {
                    modifiers |= Modifiers.Public;
                }

                PropertyDeclaration propertyDeclaration = new PropertyDeclaration(modifiers, name3);
                propertyDeclaration.Documentation = GetDocumentationComments();
                propertyDeclaration.StartOffset = startOffset;
                propertyDeclaration.BlockStartOffset = startOffset;
                propertyDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
                if (parameters4 != null)
                {
                    propertyDeclaration.Parameters.AddRange(parameters4.ToArray());
                }

                propertyDeclaration.ReturnType = type4;
                // Token 106 adds an implements clause. Its members are copied to
                // ImplementedMembers only when the clause produced a list.
                if (TokenIs(LookAheadToken, 106))
                {
                    if (!MatchImplementsClause(out implementsClause3))
                    {
                        return false;
                    }
                }

                if (implementsClause3 != null)
                {
                    propertyDeclaration.ImplementedMembers.AddRange(implementsClause3.ToArray());
                }

                // A non-abstract property needs token 5, one or two accessors, then token 85
                // followed by 151. An abstract property ends at its signature.
                if (!isAbstract)
                {
                    if (!Match(5))
                    {
                        return false;
                    }

                    SkipTrivia();
                    // Tracks the kind of the accessor being parsed. It is shared by both accessor
                    // passes and decides which property slot receives the accessor.
                    bool isGetAccessor = true;
                    Statement accessorBlock = null;
                    AstNodeList accessorParameters = null;
                    Modifiers accessorModifiers;
                    AccessorDeclaration firstAccessor = new AccessorDeclaration();
                    firstAccessor.StartOffset = LookAheadToken.StartOffset;
                    // Attribute lists here go straight into the accessor's own AttributeSections.
                    // This differs from the event branch, which reads them into a separate list.
                    if (TokenIs(LookAheadToken, 220))
                    {
                        if (!MatchAttributes(firstAccessor.AttributeSections))
                        {
                            return false;
                        }
                    }

                    // Each modifier in set 0 is OR'ed into the accessor. For example, two
                    // modifiers in a row leave both flags set.
                    while (IsInMultiMatchSet(0, LookAheadToken))
                    {
                        if (!MatchModifier(out accessorModifiers))
                        {
                            return false;
                        }

                        firstAccessor.Modifiers |= accessorModifiers;
                    }

                    // Token 97 marks a get accessor and token 163 a set accessor. Any other token
                    // fails the member.
                    if (TokenIs(LookAheadToken, 97))
                    {
                        if (!Match(97))
                        {
                            return false;
                        }

                        isGetAccessor = true;
                    }
                    else if (TokenIs(LookAheadToken, 163))
                    {
                        if (!Match(163))
                        {
                            return false;
                        }

                        isGetAccessor = false;
                    }
                    else
                    {
                        return false;
                    }

                    // Only a set accessor reads a parameter list in parentheses.
                    if (!isGetAccessor && TokenIs(LookAheadToken, 199))
                    {
                        if (!Match(199))
                        {
                            return false;
                        }

                        MatchParameterList(genericTypeParameters, out accessorParameters);
                        if (accessorParameters != null)
                        {
                            firstAccessor.Parameters.AddRange(accessorParameters.ToArray());
                        }

                        Match(200);
                    }

                    Match(5);
                    // The body is parsed only when the lookahead passes the same statement-start
                    // test used for event accessors. Otherwise the accessor has no BlockStatement.
                    if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207) || IsMemberAccessAhead(true) || IsIfOperatorAhead() || (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
                    {
                        if (!MatchBlock(out accessorBlock))
                        {
                            return false;
                        }
                    }

                    // Uses the closing kind that matches the accessor just read: 97 for get and
                    // 163 for set.
                    SkipToEndOfBlock(isGetAccessor ? 97 : 163);
                    firstAccessor.BlockStatement = accessorBlock as BlockStatement;
                    firstAccessor.EndOffset = Token.EndOffset;
                    // The accessor is stored by its kind. If both accessors turn out to be get
                    // accessors, the second overwrites the first in GetAccessor and SetAccessor
                    // stays unset.
                    if (isGetAccessor)
                    {
                        propertyDeclaration.GetAccessor = firstAccessor;
                    }
                    else
                    {
                        propertyDeclaration.SetAccessor = firstAccessor;
                    }

                    SkipTrivia();
                    // A second accessor is optional and is read only when the lookahead is in set
                    // 19. Otherwise the property ends after the first accessor.
                    if (IsInMultiMatchSet(19, LookAheadToken))
                    {
                        // These locals are reset so the first accessor's parameters and body
                        // cannot be carried into the second.
                        accessorParameters = null;
                        accessorBlock = null;
                        AccessorDeclaration secondAccessor = new AccessorDeclaration();
                        secondAccessor.StartOffset = LookAheadToken.StartOffset;
                        if (TokenIs(LookAheadToken, 220))
                        {
                            if (!MatchAttributes(secondAccessor.AttributeSections))
                            {
                                return false;
                            }
                        }

                        while (IsInMultiMatchSet(0, LookAheadToken))
                        {
                            if (!MatchModifier(out accessorModifiers))
                            {
                                return false;
                            }

                            secondAccessor.Modifiers |= accessorModifiers;
                        }

                        if (TokenIs(LookAheadToken, 97))
                        {
                            if (!Match(97))
                            {
                                return false;
                            }

                            isGetAccessor = true;
                        }
                        else if (TokenIs(LookAheadToken, 163))
                        {
                            if (!Match(163))
                            {
                                return false;
                            }

                            isGetAccessor = false;
                        }
                        else
                        {
                            return false;
                        }

                        if (!isGetAccessor && TokenIs(LookAheadToken, 199))
                        {
                            if (!Match(199))
                            {
                                return false;
                            }

                            MatchParameterList(genericTypeParameters, out accessorParameters);
                            if (accessorParameters != null)
                            {
                                secondAccessor.Parameters.AddRange(accessorParameters.ToArray());
                            }

                            Match(200);
                        }

                        Match(5);
                        if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207) || IsMemberAccessAhead(true) || IsIfOperatorAhead() || (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
                        {
                            if (!MatchBlock(out accessorBlock))
                            {
                                return false;
                            }
                        }

                        // Closes the second accessor with 97 or 163, chosen by its own kind.
                        SkipToEndOfBlock(isGetAccessor ? 97 : 163);
                        secondAccessor.BlockStatement = accessorBlock as BlockStatement;
                        secondAccessor.EndOffset = Token.EndOffset;
                        if (isGetAccessor)
                        {
                            propertyDeclaration.GetAccessor = secondAccessor;
                        }
                        else
                        {
                            propertyDeclaration.SetAccessor = secondAccessor;
                        }

                        SkipTrivia();
                    }

                    // The property must then close with token 85 followed by 151.
                    if (!Match(85))
                    {
                        return false;
                    }

                    if (!Match(151))
                    {
                        return false;
                    }
                }

                // For an abstract property Token is still the last signature or implements token,
                // so both offsets end there.
                propertyDeclaration.BlockEndOffset = Token.EndOffset;
                propertyDeclaration.EndOffset = Token.EndOffset;
                AddNodeToTree(propertyDeclaration);
                GetDocumentationComments();
                AttachComments(propertyDeclaration.Comments, false);
                MatchStatementTerminator();
            }
            else if (TokenIs(LookAheadToken, 140))
            {
                // The operator branch on token 140 collects up to two operands. arg2 stays null
                // for unary and conversion operators, and returnType begins as the same default
                // TypeReference used elsewhere.
                ParameterDeclaration arg = null;
                ParameterDeclaration arg2 = null;
                TypeReference returnType = new TypeReference(StringDecoder.ep(""), TextRange.Deleted);
                OperatorType operatorType = OperatorType.None;
                bool isAbstract = (modifiers & Modifiers.Abstract) == Modifiers.Abstract;
                if (!Match(140))
                {
                    return false;
                }

                // A token in set 20 names the operator and is mapped to an OperatorType below. For
                // example, token 215 becomes Addition and needs two operands, while token 133
                // becomes Negation and needs one.
                if (IsInMultiMatchSet(20, LookAheadToken))
                {
                    bool isUnary = false;
                    if (TokenIs(LookAheadToken, 215))
                    {
                        if (!Match(215))
                        {
                            return false;
                        }

                        operatorType = OperatorType.Addition;
                    }
                    else if (TokenIs(LookAheadToken, 216))
                    {
                        if (!Match(216))
                        {
                            return false;
                        }

                        operatorType = OperatorType.Subtraction;
                    }
                    else if (TokenIs(LookAheadToken, 214))
                    {
                        if (!Match(214))
                        {
                            return false;
                        }

                        operatorType = OperatorType.Multiply;
                    }
                    else if (TokenIs(LookAheadToken, 217))
                    {
                        if (!Match(217))
                        {
                            return false;
                        }

                        operatorType = OperatorType.Division;
                    }
                    else if (TokenIs(LookAheadToken, 218))
                    {
                        if (!Match(218))
                        {
                            return false;
                        }

                        operatorType = OperatorType.IntegerDivision;
                    }
                    else if (TokenIs(LookAheadToken, 213))
                    {
                        if (!Match(213))
                        {
                            return false;
                        }

                        operatorType = OperatorType.StringConcatenation;
                    }
                    else if (TokenIs(LookAheadToken, 118))
                    {
                        if (!Match(118))
                        {
                            return false;
                        }

                        operatorType = OperatorType.Like;
                    }
                    else if (TokenIs(LookAheadToken, 123))
                    {
                        if (!Match(123))
                        {
                            return false;
                        }

                        operatorType = OperatorType.Modulus;
                    }
                    else if (TokenIs(LookAheadToken, 41))
                    {
                        if (!Match(41))
                        {
                            return false;
                        }

                        operatorType = OperatorType.ConditionalAnd;
                    }
                    else if (TokenIs(LookAheadToken, 143))
                    {
                        if (!Match(143))
                        {
                            return false;
                        }

                        operatorType = OperatorType.ConditionalOr;
                    }
                    else if (TokenIs(LookAheadToken, 195))
                    {
                        if (!Match(195))
                        {
                            return false;
                        }

                        operatorType = OperatorType.ExclusiveOr;
                    }
                    else if (TokenIs(LookAheadToken, 219))
                    {
                        if (!Match(219))
                        {
                            return false;
                        }

                        operatorType = OperatorType.Exponentiation;
                    }
                    else if (TokenIs(LookAheadToken, 226))
                    {
                        if (!Match(226))
                        {
                            return false;
                        }

                        operatorType = OperatorType.LeftShift;
                    }
                    else if (TokenIs(LookAheadToken, 227))
                    {
                        if (!Match(227))
                        {
                            return false;
                        }

                        operatorType = OperatorType.RightShift;
                    }
                    else if (TokenIs(LookAheadToken, 221))
                    {
                        if (!Match(221))
                        {
                            return false;
                        }

                        operatorType = OperatorType.Equality;
                    }
                    else if (TokenIs(LookAheadToken, 225))
                    {
                        if (!Match(225))
                        {
                            return false;
                        }

                        operatorType = OperatorType.Inequality;
                    }
                    else if (TokenIs(LookAheadToken, 222))
                    {
                        if (!Match(222))
                        {
                            return false;
                        }

                        operatorType = OperatorType.GreaterThan;
                    }
                    else if (TokenIs(LookAheadToken, 220))
                    {
                        // Elsewhere in this method token 220 starts an attribute list. Here, right
                        // after token 140, it is read as the LessThan operator.
                        if (!Match(220))
                        {
                            return false;
                        }

                        operatorType = OperatorType.LessThan;
                    }
                    else if (TokenIs(LookAheadToken, 224))
                    {
                        if (!Match(224))
                        {
                            return false;
                        }

                        operatorType = OperatorType.GreaterThanOrEqual;
                    }
                    else if (TokenIs(LookAheadToken, 223))
                    {
                        if (!Match(223))
                        {
                            return false;
                        }

                        operatorType = OperatorType.LessThanOrEqual;
                    }
                    else if (TokenIs(LookAheadToken, 133))
                    {
                        if (!Match(133))
                        {
                            return false;
                        }

                        // Only tokens 133, 115 and 113 set isUnary, so every other operator in set
                        // 20 is treated as binary.
                        operatorType = OperatorType.Negation;
                        isUnary = true;
                    }
                    else if (TokenIs(LookAheadToken, 115))
                    {
                        if (!Match(115))
                        {
                            return false;
                        }

                        operatorType = OperatorType.True;
                        isUnary = true;
                    }
                    else if (TokenIs(LookAheadToken, 113))
                    {
                        if (!Match(113))
                        {
                            return false;
                        }

                        operatorType = OperatorType.False;
                        isUnary = true;
                    }
                    else
                    {
                        // This is reached when a token in set 20 is not one of the listed
                        // operators. It fails the member.
                        return false;
                    }

                    // The operands must be enclosed in tokens 199 and 200. For a binary operator,
                    // token 205 is required between the two operands.
                    if (!Match(199))
                    {
                        return false;
                    }

                    if (!MatchOperand(out arg))
                    {
                        return false;
                    }

                    if (!isUnary)
                    {
                        if (!Match(205))
                        {
                            return false;
                        }

                        if (!MatchOperand(out arg2))
                        {
                            return false;
                        }
                    }

                    if (!Match(200))
                    {
                        return false;
                    }
                }
                else if (TokenIs(LookAheadToken, 68))
                {
                    // Token 68 makes an Explicit conversion operator that takes exactly one
                    // operand in parentheses.
                    if (!Match(68))
                    {
                        return false;
                    }

                    operatorType = OperatorType.Explicit;
                    if (!Match(199))
                    {
                        return false;
                    }

                    if (!MatchOperand(out arg))
                    {
                        return false;
                    }

                    if (!Match(200))
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }

                if (!QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AstNode.HasAccessModifier(modifiers))
                {
                    modifiers |= Modifiers.Public;
                }

                OperatorDeclaration operatorDeclaration = new OperatorDeclaration(modifiers, operatorType);
                operatorDeclaration.Documentation = GetDocumentationComments();
                operatorDeclaration.StartOffset = startOffset;
                operatorDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
                // Operands are added in order and only when present. A unary or Explicit operator
                // therefore ends with a single parameter.
                if (arg != null)
                {
                    operatorDeclaration.Parameters.Add(arg);
                }

                if (arg2 != null)
                {
                    operatorDeclaration.Parameters.Add(arg2);
                }

                // A non-abstract operator requires token 43 and a return type. Any attributes
                // before the type name go onto that type reference. For an abstract operator
                // ReturnType is never assigned here.
                if (!isAbstract)
                {
                    if (!Match(43))
                    {
                        return false;
                    }

                    AstNodeList returnAttributes;
                    returnAttributes = new AstNodeList(null);
                    if (TokenIs(LookAheadToken, 220))
                    {
                        if (!MatchAttributes(returnAttributes))
                        {
                            return false;
                        }
                    }

                    if (!MatchTypeName(out returnType, false))
                    {
                        return false;
                    }

                    MarkGenericParameters(genericTypeParameters, returnType, true);
                    returnType.AttributeSections.AddRange(returnAttributes.ToArray());
                    operatorDeclaration.ReturnType = returnType;
                }

                // Token 5 is required here even for an abstract operator, unlike the method and
                // property branches, which skip it when abstract.
                if (!Match(5))
                {
                    return false;
                }

                // The body is optional and follows the same statement-start test as the accessors.
                // When present, it is added to Statements.
                if (IsInMultiMatchSet(16, LookAheadToken) || IsEndStatementAhead() || IsTokenAfterIdentifier(207) || IsTokenPairAhead(11, 207) || IsMemberAccessAhead(true) || IsIfOperatorAhead() || (TokenIs(LookAheadToken, new int[] { 22, 28 }) && !TokenIs(GetLookAheadToken(2), new int[] { 205, 200 })))
                {
                    Statement operatorBlock;
                    if (!MatchBlock(out operatorBlock))
                    {
                        return false;
                    }

                    operatorDeclaration.Statements.Add(operatorBlock);
                }

                // Closes with the operator token 140. No statement terminator is matched after it.
                SkipToEndOfBlock(140);
                operatorDeclaration.BlockEndOffset = Token.EndOffset;
                operatorDeclaration.EndOffset = Token.EndOffset;
                AddNodeToTree(operatorDeclaration);
                GetDocumentationComments();
                AttachComments(operatorDeclaration.Comments, false);
            }
            else
            {
                // The lookahead matched no member form. False is returned without consuming any
                // token, so the caller can try another rule.
                return false;
            }

            // Reached only after a branch has matched and added its node. The constructor path has
            // already returned true on its own.
            return true;
        }
    }
}
