/*
 * Reads member names, formal parameter lists and overloadable operators for a recursive-descent C#
 * parser, and builds AST nodes from them. Each Match method looks at LookAheadToken to choose a
 * path, consumes tokens with Match, and reads the text and offsets of the token just consumed from
 * Token. It returns true on success and false as soon as any step fails, and it may have consumed
 * tokens before failing. MatchFormalParameterList drives MatchFixedParameter and
 * MatchParameterArray, passing the same typeParameters list down so that MarkGenericParameters can
 * flag parameter types that name a generic parameter.
 */
namespace App.Parsing.CSharp {
    using QuaneniaSoftware.SyntaxEditor;
    using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
    using QuaneniaSoftware.SyntaxEditor.ParserGenerator;

    internal partial class CSharpSemanticParser : RecursiveDescentSemanticParser {
        /// <summary>
        /// Splits a possibly qualified member name into the owning type (memberType), the member name
        /// (memberName) and any generic parameters of the member (typeParameters). Outputs not set by
        /// the path taken stay null, and typeParameters is null when no generic arguments were read.
        /// </summary>
        protected virtual bool MatchMemberName(out TypeReference memberType, out QualifiedIdentifier memberName, out AstNodeList typeParameters) {
            // Every out parameter is assigned first because C# requires it on every return path,
            // including the early false returns. After a false return, memberType or memberName
            // may still hold what was read before the failure, so callers should not rely on them.
            memberType = null;
            memberName = null;
            typeParameters = null;
            // A lone 'this' is the member name with no type; memberType then stays null for the
            // caller.
            if (this.TokenIs(this.LookAheadToken, 104)) {
                if (!this.Match(104)) {
                    return false;
                }
                // Token is the token Match just consumed, so its text and range become the member
                // name directly.
                memberName = new QualifiedIdentifier(this.TokenText, this.Token.TextRange);
            } else {
                // A lookahead outside multi-match set 3 cannot start a type name here, so the
                // method fails before consuming anything.
                if (!this.IsInMultiMatchSet(3, this.LookAheadToken)) {
                    return false;
                }
                // MatchTypeName(true, ...) reads the whole dotted name into memberType. The
                // branches below decide how much of that name is the owning type and how much is
                // the member.
                if (!this.MatchTypeName(true, out memberType)) {
                    return false;
                }
                // Case one: a dot and an identifier follow the type name. memberType keeps
                // everything read so far, and the identifier after the dot becomes the member
                // name.
                if (this.IsDotThenIdentifier()) {
                    if (!this.Match(128)) {
                        return false;
                    }
                    if (!this.MatchIdentifier(out memberName)) {
                        return false;
                    }
                } else {
                    // Case two: token 128 followed by token 104, the same id handled by the first
                    // branch. memberType keeps the full name read, and the member name is taken
                    // from the second token's text and range.
                    if (this.MatchesTwoTokens(128, 104)) {
                        if (!this.Match(128)) {
                            return false;
                        }
                        if (!this.Match(104)) {
                            return false;
                        }
                        memberName = new QualifiedIdentifier(this.TokenText, this.Token.TextRange);
                    } else {
                        // Case three: the member is inside the type name itself. For example, Name
                        // "A.B/Foo" ending at offset 20 gives slashIndex 3 and name "Foo". The
                        // member range is then 17..20, EndOffset becomes 20 - 4 = 16 (dropping the
                        // slash and "Foo"), and Name becomes "A.B".
                        int slashIndex = memberType.Name.LastIndexOf("/");
                        if (slashIndex != -1) {
                            string name = memberType.Name.Substring(slashIndex + 1);
                            // The member's range is measured back from the type's EndOffset, so
                            // this assumes the member text ends exactly where the type reference
                            // ends.
                            memberName = new QualifiedIdentifier(name, new QuaneniaSoftware.SyntaxEditor.TextRange((memberType.EndOffset - name.Length), memberType.EndOffset));
                            // EndOffset is cut before Name is shortened, and both use
                            // name.Length, so the two must stay in step if either changes.
                            memberType.EndOffset -= (name.Length + 1);
                            memberType.Name = memberType.Name.Substring(0, slashIndex);
                        } else {
                            // With no slash, the whole type reference is the member name and keeps
                            // the reference's full range.
                            memberName = new QualifiedIdentifier(memberType.Name, memberType.TextRange);
                            // Generic arguments read as part of the type name belong to the
                            // member, such as a generic method name, so they are moved to typeParameters
                            // and flagged as generic parameters rather than type arguments.
                            IAstNodeList gens = memberType.GenericTypeArguments;
                            if (gens != null) {
                                typeParameters = new QuaneniaSoftware.SyntaxEditor.AstNodeList(null);
                                // typeParameters gets its own list holding the same nodes, so it
                                // does not depend on the list inside memberType, which is dropped
                                // just below.
                                typeParameters.AddRange(memberType.GenericTypeArguments.ToArray());
                                // The foreach casts each node in the list to TypeReference as it
                                // iterates.
                                foreach (TypeReference gen in typeParameters) {
                                    gen.IsGenericParameter = true;
                                }
                            }
                            // The type reference has become the member name, so the caller gets a
                            // member name with no owning type.
                            memberType = null;
                        }
                    }
                }
            }
            // Reaching here means every token the chosen path needed was consumed.
            return true;
        }

        /// <summary>
        /// Parses fixed parameters first and at most one parameter array, which must come last.
        /// Attribute sections read before each parameter go to that parameter only, so attributeSections is
        /// replaced with a fresh list after each use, never cleared, since the parameter keeps the
        /// list's contents. parameters is created before any parsing, so callers get an empty
        /// list, not null, even on failure.
        /// </summary>
        protected virtual bool MatchFormalParameterList(IAstNodeList typeParameters, out AstNodeList parameters) {
            AttributeSection attributeSection;
            AstNodeList attributeSections = new QuaneniaSoftware.SyntaxEditor.AstNodeList(null);
            parameters = new QuaneniaSoftware.SyntaxEditor.AstNodeList(null);
            // This loop gathers the attributes before the first parameter, which may be either a
            // fixed parameter or a lone parameter array.
            while (this.TokenIs(this.LookAheadToken, 124)) {
                if (!this.MatchAttributeSection(out attributeSection)) {
                    return false;
                }
                attributeSections.Add(attributeSection);
            }
            // A lookahead in multi-match set 25 leads to the fixed-parameter path. Otherwise the
            // only thing accepted is a parameter array starting with token 85.
            if (this.IsInMultiMatchSet(25, this.LookAheadToken)) {
                ParameterDeclaration parameter;
                if (!this.MatchFixedParameter(typeParameters, attributeSections, out parameter)) {
                    return false;
                }
                parameters.Add(parameter);
                // A fresh list is made rather than clearing the old one, because the parameter
                // just built has taken this list's contents.
                attributeSections = new QuaneniaSoftware.SyntaxEditor.AstNodeList(null);
                // The loop stops at a comma when IsCommaThenParams holds, leaving that comma for
                // the parameter-array step below. For example, with three fixed parameters and
                // then an array, the loop runs twice and the array is read after it ends.
                while (this.TokenIs(this.LookAheadToken, 129) && !this.IsCommaThenParams()) {
                    if (!this.Match(129)) {
                        return false;
                    }
                    while (this.TokenIs(this.LookAheadToken, 124)) {
                        if (!this.MatchAttributeSection(out attributeSection)) {
                            return false;
                        }
                        attributeSections.Add(attributeSection);
                    }
                    if (!this.MatchFixedParameter(typeParameters, attributeSections, out parameter)) {
                        return false;
                    }
                    parameters.Add(parameter);
                    attributeSections = new QuaneniaSoftware.SyntaxEditor.AstNodeList(null);
                }
                // The loop only ends with a comma still ahead when IsCommaThenParams held, so this
                // comma must lead to the parameter array.
                if (this.TokenIs(this.LookAheadToken, 129)) {
                    if (!this.Match(129)) {
                        return false;
                    }
                    // attributeSections is the list made by the last reset, so it holds only the
                    // attributes written before the array.
                    while (this.TokenIs(this.LookAheadToken, 124)) {
                        if (!this.MatchAttributeSection(out attributeSection)) {
                            return false;
                        }
                        attributeSections.Add(attributeSection);
                    }
                    if (!this.MatchParameterArray(typeParameters, attributeSections, out parameter)) {
                        return false;
                    }
                    // The parameter array is the last thing this method reads, so
                    // attributeSections is not reset afterwards.
                    parameters.Add(parameter);
                }
            } else {
                // Any attributes gathered at the top belong to this lone array.
                if (this.TokenIs(this.LookAheadToken, 85)) {
                    ParameterDeclaration parameterArray;
                    if (!this.MatchParameterArray(typeParameters, attributeSections, out parameterArray)) {
                        return false;
                    }
                    parameters.Add(parameterArray);
                } else {
                    // Input that starts neither kind of parameter fails here. parameters is left
                    // empty, but any attribute sections before it have already been consumed.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Reads one fixed parameter: an optional modifier, a type, a name and an optional default.
        /// It builds a ParameterDeclaration whose span starts at the first token read.
        /// </summary>
        protected virtual bool MatchFixedParameter(IAstNodeList typeParameters, AstNodeList attributeSections, out ParameterDeclaration parameter) {
            parameter = null;
            ParameterModifiers modifier = ParameterModifiers.None;
            // The start offset is taken before the modifier is matched, so a parameter's span
            // includes its modifier.
            int startOffset = this.LookAheadToken.StartOffset;
            // At most one modifier is accepted, tested in this order: token 91 gives Ref, token 83
            // gives Out, and anything else leaves None without consuming a token.
            if (this.TokenIs(this.LookAheadToken, 91)) {
                if (!this.Match(91)) {
                    return false;
                }
                modifier = ParameterModifiers.Ref;
            } else {
                if (this.TokenIs(this.LookAheadToken, 83)) {
                    if (!this.Match(83)) {
                        return false;
                    }
                    modifier = ParameterModifiers.Out;
                }
            }
            TypeReference parameterType;
            if (!this.MatchType(out parameterType)) {
                return false;
            }
            // Type names that match generic parameters in typeParameters are flagged as such, so a method's
            // own type parameters are not resolved as real types.
            this.MarkGenericParameters(typeParameters, parameterType, true);
            if (!this.MatchSimpleIdentifier()) {
                return false;
            }
            // The name is copied now because matching a default value would move Token on to the
            // expression's last token.
            string name = this.TokenText;
            if (this.TokenIs(this.LookAheadToken, 143)) {
                // The result of Match is not checked because TokenIs has just confirmed the
                // lookahead.
                this.Match(143);
                Expression defaultValue;
                if (!this.MatchExpression(out defaultValue)) {
                    return false;
                }
            }
            parameter = new ParameterDeclaration(modifier, name);
            parameter.StartOffset = startOffset;
            // Token here is the last token consumed. That is the name when there is no default, or
            // the default expression's final token when there is one, so the span covers the
            // default too.
            parameter.EndOffset = this.Token.EndOffset;
            // A null attributeSections is allowed here and simply adds no attributes.
            // MatchFormalParameterList always passes a list.
            if (attributeSections != null) {
                parameter.AttributeSections.AddRange(attributeSections.ToArray());
            }
            parameter.ParameterType = parameterType;
            return true;
        }

        /// <summary>
        /// Reads a parameter array: token 85, then a type and a name. No modifier or default value
        /// is read, and the declaration is created with ParameterModifiers.ParameterArray.
        /// </summary>
        protected virtual bool MatchParameterArray(IAstNodeList typeParameters, AstNodeList attributeSections, out ParameterDeclaration parameter) {
            parameter = null;
            TypeReference parameterType;
            // startOffset is taken from token 85 before it is consumed, so the span starts at that
            // token.
            int startOffset = this.LookAheadToken.StartOffset;
            if (!this.Match(85)) {
                return false;
            }
            if (!this.MatchType(out parameterType)) {
                return false;
            }
            // The same generic-parameter flagging as for a fixed parameter is applied to the
            // array's type.
            this.MarkGenericParameters(typeParameters, parameterType, true);
            if (!this.MatchSimpleIdentifier()) {
                return false;
            }
            // The name and EndOffset both come from the identifier token just matched, since
            // nothing is read after it.
            parameter = new ParameterDeclaration(ParameterModifiers.ParameterArray, this.TokenText);
            parameter.StartOffset = startOffset;
            parameter.EndOffset = this.Token.EndOffset;
            // attributeSections is dereferenced with no null check, so it expects a list. Both
            // callers in MatchFormalParameterList pass one.
            parameter.AttributeSections.AddRange(attributeSections.ToArray());
            parameter.ParameterType = parameterType;
            return true;
        }
        
        /// <summary>
        /// Maps the lookahead to an OperatorType by testing token ids in a fixed order, and the
        /// first match wins. If nothing matches, it returns false with op_optype still None and no
        /// token consumed.
        /// </summary>
        protected virtual bool MatchOverloadableOperator(out OperatorType op_optype) {
            op_optype = OperatorType.None;
            // Each branch consumes exactly one token, except right shift, which consumes two.
            if (this.TokenIs(this.LookAheadToken, 133)) {
                if (!this.Match(133)) {
                    return false;
                }
                op_optype = OperatorType.Addition;
            } else {
                if (this.TokenIs(this.LookAheadToken, 134)) {
                    if (!this.Match(134)) {
                        return false;
                    }
                    op_optype = OperatorType.Subtraction;
                } else {
                    if (this.TokenIs(this.LookAheadToken, 135)) {
                        if (!this.Match(135)) {
                            return false;
                        }
                        op_optype = OperatorType.Multiply;
                    } else {
                        if (this.TokenIs(this.LookAheadToken, 136)) {
                            if (!this.Match(136)) {
                                return false;
                            }
                            op_optype = OperatorType.Division;
                        } else {
                            if (this.TokenIs(this.LookAheadToken, 137)) {
                                if (!this.Match(137)) {
                                    return false;
                                }
                                op_optype = OperatorType.Modulus;
                            } else {
                                if (this.TokenIs(this.LookAheadToken, 138)) {
                                    if (!this.Match(138)) {
                                        return false;
                                    }
                                    op_optype = OperatorType.BitwiseAnd;
                                } else {
                                    if (this.TokenIs(this.LookAheadToken, 139)) {
                                        if (!this.Match(139)) {
                                            return false;
                                        }
                                        op_optype = OperatorType.BitwiseOr;
                                    } else {
                                        if (this.TokenIs(this.LookAheadToken, 140)) {
                                            if (!this.Match(140)) {
                                                return false;
                                            }
                                            op_optype = OperatorType.ExclusiveOr;
                                        } else {
                                            if (this.TokenIs(this.LookAheadToken, 141)) {
                                                if (!this.Match(141)) {
                                                    return false;
                                                }
                                                op_optype = OperatorType.Negation;
                                            } else {
                                                if (this.TokenIs(this.LookAheadToken, 142)) {
                                                    if (!this.Match(142)) {
                                                        return false;
                                                    }
                                                    op_optype = OperatorType.OnesComplement;
                                                } else {
                                                    if (this.TokenIs(this.LookAheadToken, 151)) {
                                                        if (!this.Match(151)) {
                                                            return false;
                                                        }
                                                        op_optype = OperatorType.LeftShift;
                                                    } else {
                                                        // Right shift is read as two 145 tokens, and 145 on
                                                        // its own means GreaterThan below. This test must
                                                        // therefore come before that one, or the first token
                                                        // would be taken as GreaterThan and the second left
                                                        // unconsumed.
                                                        if (this.IsRightShiftAhead()) {
                                                            if (!this.Match(145)) {
                                                                return false;
                                                            }
                                                            if (!this.Match(145)) {
                                                                return false;
                                                            }
                                                            op_optype = OperatorType.RightShift;
                                                        } else {
                                                            if (this.TokenIs(this.LookAheadToken, 144)) {
                                                                if (!this.Match(144)) {
                                                                    return false;
                                                                }
                                                                op_optype = OperatorType.LessThan;
                                                            } else {
                                                                // This is reached only when IsRightShiftAhead was
                                                                // false, so a lone 145 is GreaterThan.
                                                                if (this.TokenIs(this.LookAheadToken, 145)) {
                                                                    if (!this.Match(145)) {
                                                                        return false;
                                                                    }
                                                                    op_optype = OperatorType.GreaterThan;
                                                                } else {
                                                                    if (this.TokenIs(this.LookAheadToken, 147)) {
                                                                        if (!this.Match(147)) {
                                                                            return false;
                                                                        }
                                                                        op_optype = OperatorType.PreIncrement;
                                                                    } else {
                                                                        if (this.TokenIs(this.LookAheadToken, 148)) {
                                                                            if (!this.Match(148)) {
                                                                                return false;
                                                                            }
                                                                            op_optype = OperatorType.PreDecrement;
                                                                        } else {
                                                                            if (this.TokenIs(this.LookAheadToken, 152)) {
                                                                                if (!this.Match(152)) {
                                                                                    return false;
                                                                                }
                                                                                op_optype = OperatorType.Equality;
                                                                            } else {
                                                                                if (this.TokenIs(this.LookAheadToken, 153)) {
                                                                                    if (!this.Match(153)) {
                                                                                        return false;
                                                                                    }
                                                                                    op_optype = OperatorType.Inequality;
                                                                                } else {
                                                                                    if (this.TokenIs(this.LookAheadToken, 154)) {
                                                                                        if (!this.Match(154)) {
                                                                                            return false;
                                                                                        }
                                                                                        op_optype = OperatorType.LessThanOrEqual;
                                                                                    } else {
                                                                                        if (this.TokenIs(this.LookAheadToken, 155)) {
                                                                                            if (!this.Match(155)) {
                                                                                                return false;
                                                                                            }
                                                                                            op_optype = OperatorType.GreaterThanOrEqual;
                                                                                        } else {
                                                                                            // Tokens 106 and 61 map to the True and False
                                                                                            // operator kinds and are checked last.
                                                                                            if (this.TokenIs(this.LookAheadToken, 106)) {
                                                                                                if (!this.Match(106)) {
                                                                                                    return false;
                                                                                                }
                                                                                                op_optype = OperatorType.True;
                                                                                            } else {
                                                                                                if (this.TokenIs(this.LookAheadToken, 61)) {
                                                                                                    if (!this.Match(61)) {
                                                                                                        return false;
                                                                                                    }
                                                                                                    op_optype = OperatorType.False;
                                                                                                } else {
                                                                                                    // No listed token matched, so the method fails
                                                                                                    // without consuming anything.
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
            // op_optype now holds the kind for the token or tokens just consumed.
            return true;
        }
    }
}
