/*
 * Matches Visual Basic module, interface, interface member and delegate declarations by recursive
 * descent, plus helpers for array rank suffixes, type argument lists and Implements clauses. Each
 * Match method tests the look-ahead token, consumes tokens and builds an AST node carrying
 * modifiers, attributes, documentation and start and end offsets. It returns false when a required
 * token or sub-construct does not match. Module and interface bodies are matched between PushNode
 * and PopNode. Each body loop skips trivia, hands members to a member matcher, and reports one
 * syntax error per run of unrecognized statements before skipping to the statement end.
 */
using System;
using System.Collections;

using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;

namespace App.DotNetParsing {
	#region VisualBasicSemanticParser
	/// <summary>
	/// Provides the semantic implementation of a .NET language parser for a <see cref="Document"/>.
	/// </summary>
	internal partial class VisualBasicSemanticParser : RecursiveDescentSemanticParser {
		/// <summary>
		/// Returns false without consuming anything when the look-ahead is not Module; once Module
		/// is matched, false comes only from a failed identifier or member modifier match.
		/// </summary>
		protected virtual bool MatchModuleDeclaration(int startOffset, AstNodeList attributes, Modifiers modifiers) {
			if (this.Match(124 /* Module */)) {
				// Match name
				QualifiedIdentifier identifier;
				if (!this.MatchIdentifier(out identifier)) return false;

				// Create module
				if (!AstNode.HasAccessModifier(modifiers)) modifiers |= Modifiers.Public;
				StandardModuleDeclaration module = new StandardModuleDeclaration(modifiers, identifier);
				module.Documentation = GetDocumentationComments();
				module.StartOffset = startOffset;
				// Both start offsets take the caller's startOffset, so the spans begin where the
				// caller began the declaration rather than at the Module keyword.
				module.BlockStartOffset = startOffset;
				module.AttributeSections.AddRange(attributes.ToArray());
				this.MatchStatementTerminator();
				// The node is pushed after the header's statement terminator so the member loop
				// runs with the module as the pushed node; PopNode after the loop balances it.
				PushNode(124 /* Module */, module);

				// Match members (outside of the "Add" since we need error-handling, etc)
				bool hasError = false;
				while (!this.IsAtEnd) {
					if (this.IsEndOfBlockAhead(124 /* Module */)) break;
					// Token 5 is skipped without touching hasError, so it does not split a run of
					// bad statements into separate errors.
					if (this.TokenIs(this.LookAheadToken, 5)) {
						this.SkipTrivia();
						continue;
					}
					// A member starts with token 220, which goes to MatchAttributes, or with a
					// token in multi-match set 13 or 14; any other token takes the error path.
					if ((this.TokenIs(this.LookAheadToken, 220)) || (this.IsInMultiMatchSet(13, this.LookAheadToken)) || (this.IsInMultiMatchSet(14, this.LookAheadToken))) {
						hasError = false;
						// The attributes and startOffset parameters are reused as per-member
						// locals. The member's offset is read after its attributes are matched, so
						// a member's start excludes its attributes.
						attributes = new AstNodeList(null);
						if ((this.TokenIs(this.LookAheadToken, 220))) {
							this.MatchAttributes(attributes);
						}
						startOffset = this.LookAheadToken.StartOffset;
						modifiers = Modifiers.None;
						if (this.IsInMultiMatchSet(0, this.LookAheadToken)) {
							if (!(this.MatchModifiers(out modifiers))) return false;
						}
						// Every module member gets Static added to its matched modifiers,
						// including when none were matched.
						modifiers |= Modifiers.Static;
						// The loop continues whatever MatchStructureMemberDeclaration returns.
						this.MatchStructureMemberDeclaration(module, startOffset, attributes, modifiers);
						continue;
					}
					if (hasError == false) {
						this.ReportSyntaxError("DNSModuleMemberDeclarationExpected");
						hasError = true;
					}
					this.SkipStatementEnd();
				}

				// Match the "End" of the module
				this.PopNode();
				// After SkipToEndOfBlock, the current Token's EndOffset closes both the block span
				// and the whole declaration span.
				this.SkipToEndOfBlock(124 /* Module */);
				module.BlockEndOffset = this.Token.EndOffset;
				module.EndOffset = this.Token.EndOffset;
				// Unlike the earlier call, this result is discarded before comments are attached
				// to the module.
				this.GetDocumentationComments();
				this.AttachComments(module.Comments, false);
				this.MatchStatementTerminator();
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Follows the module pattern but also accepts a type parameter list and any number of
		/// Inherits lines before the body, and its members keep their matched modifiers without
		/// Static.
		/// </summary>
		protected virtual bool MatchInterfaceDeclaration(int startOffset, AstNodeList attributes, Modifiers modifiers) {
			// Match Interface
			if (this.Match(111 /* Interface */)) {
				// Match name
				QualifiedIdentifier identifier;
				if (!this.MatchIdentifier(out identifier)) return false;

				// Create interface
				if (!AstNode.HasAccessModifier(modifiers)) modifiers |= Modifiers.Public;
				InterfaceDeclaration interfaceDeclaration = new InterfaceDeclaration(modifiers, identifier);
				interfaceDeclaration.Documentation = GetDocumentationComments();
				interfaceDeclaration.StartOffset = startOffset;
				interfaceDeclaration.BlockStartOffset = startOffset;
				interfaceDeclaration.AttributeSections.AddRange(attributes.ToArray());

				// Match type parameter list
				AstNodeList typeParameterList = null;
				// Type parameters are matched only when tokens 199 (OpenParen) and 138 lie ahead;
				// otherwise typeParameterList stays null and the copy below is skipped.
				if (this.IsTokenPairAhead(199, 138)) {
					if (!this.MatchTypeParameterList(out typeParameterList)) return false;
				}
				if (typeParameterList != null) interfaceDeclaration.GenericTypeArguments.AddRange(typeParameterList.ToArray());
				this.MatchStatementTerminator();

				// Match inheritance list
				while (this.TokenIs(this.LookAheadToken, 109 /* Inherits */)) {
					if (!this.Match(109 /* Inherits */)) return false;
					AstNodeList typeNameList = null;
					if (this.MatchImplements(out typeNameList)) {
						this.MatchStatementTerminator();
						if (typeNameList != null) interfaceDeclaration.BaseTypes.AddRange(typeNameList.ToArray());
					} else {
						return false;
					}
				}
				
				this.PushNode(111 /* Interface */, interfaceDeclaration);

				// Match the members	
				bool hasError = false;
				while (!this.IsAtEnd) {
					if (this.IsEndOfBlockAhead(111 /* Interface */)) break;
					if (this.TokenIs(this.LookAheadToken, 5)) {
						this.SkipTrivia();
						continue;
					}
					// Same dispatch as the module body, with multi-match set 21 in place of set
					// 14.
					if ((this.TokenIs(this.LookAheadToken, 220)) || (this.IsInMultiMatchSet(13, this.LookAheadToken)) || (this.IsInMultiMatchSet(21, this.LookAheadToken))) {
						hasError = false;
						attributes = new AstNodeList(null);
						if ((this.TokenIs(this.LookAheadToken, 220))) {
							this.MatchAttributes(attributes);
						}
						startOffset = this.LookAheadToken.StartOffset;
						modifiers = Modifiers.None;
						if (this.IsInMultiMatchSet(0, this.LookAheadToken)) {
							if (!(this.MatchModifiers(out modifiers))) return false;
						}
						this.MatchInterfaceMemberDeclaration(interfaceDeclaration, startOffset, attributes, modifiers);
						continue;
					}
					if (hasError == false) {
						this.ReportSyntaxError("DNSInterfaceMemberExpected"/*NOXLATE*/);
						hasError = true;
					}
					this.SkipStatementEnd();
				}

				// Match the "End" of the interface
				this.PopNode();
				this.SkipToEndOfBlock(111 /* Interface */);
				interfaceDeclaration.BlockEndOffset = this.Token.EndOffset;
				interfaceDeclaration.EndOffset = this.Token.EndOffset;
				this.GetDocumentationComments();
				this.AttachComments(interfaceDeclaration.Comments, false);
				this.MatchStatementTerminator();
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Chooses by look-ahead: a set 8 token goes to MatchNonModuleDeclaration, token 90 gives
		/// an event, 173 or 96 a method, and 151 a property. Any other token returns false without
		/// consuming. Each built node defaults to Public, takes its EndOffset from the last
		/// consumed token before the terminator, and is added with AddNodeToTree.
		/// </summary>
		protected virtual bool MatchInterfaceMemberDeclaration(TypeDeclaration typeDeclaration, int startOffset, AstNodeList attributes, Modifiers modifiers) {
			// The containing type's generic arguments are copied into a new list, and that list is
			// what every signature matcher below receives.
			AstNodeList typeParameters = new AstNodeList(null);
			if (typeDeclaration.GenericTypeArguments != null) {
				if (typeDeclaration.GenericTypeArguments.Count > 0) {
					typeParameters.AddRange(typeDeclaration.GenericTypeArguments.ToArray());
				}
			}
			QualifiedIdentifier identifier;
			AstNodeList parameterList;
			AstNodeList invocationList = null;
			TypeReference typeName = null;
			
			if (this.IsInMultiMatchSet(8, this.LookAheadToken)) {
				// StructMemberDeclaration
				if (this.MatchNonModuleDeclaration(startOffset, attributes, modifiers)) {
					return true;
				} else {
					return false;
				}
			} else if (this.TokenIs(this.LookAheadToken, 90)) {
				// EventDeclaration
				if (this.Match(90) && this.MatchIdentifier(out identifier)) {
					
					// An event's parameters or type are optional and are matched only when token
					// 199 (OpenParen) or 43 follows the name; otherwise EventType stays null and
					// no parameters are added.
					if (this.TokenIs(this.LookAheadToken, 199) || this.TokenIs(this.LookAheadToken, 43)) {
						if (this.MatchParametersOrType(typeParameters, out invocationList, out typeName) == false) return false;
					}
					
					if (!AstNode.HasAccessModifier(modifiers)) modifiers |= Modifiers.Public;
					InterfaceEventDeclaration ie = new InterfaceEventDeclaration(modifiers, identifier);
					ie.Documentation = GetDocumentationComments();
					ie.StartOffset = startOffset;
					ie.EndOffset = this.Token.EndOffset;
					ie.AttributeSections.AddRange(attributes.ToArray());
					ie.EventType = typeName;
					if (invocationList != null) ie.Parameters.AddRange(invocationList.ToArray());
					this.AddNodeToTree(ie);
					this.MatchStatementTerminator();
					return true;
				} else {
					return false;
				}
			} else {
				if (this.TokenIs(this.LookAheadToken, 173) || this.TokenIs(this.LookAheadToken, 96)) {
					// FunctionDeclaration
					if (this.TokenIs(this.LookAheadToken, 173)) {
						if (!this.Match(173)) return false;
						if (!this.MatchSubSignature(typeParameters, out identifier, out parameterList, out invocationList)) return false;
					} else {
						if (!this.Match(96)) return false;
						if (!this.MatchFunctionSignature(typeParameters, out identifier, out parameterList, out invocationList, out typeName)) return false;
					}
 
					if (!AstNode.HasAccessModifier(modifiers)) modifiers |= Modifiers.Public;
					InterfaceMethodDeclaration im = new InterfaceMethodDeclaration(modifiers, identifier);
					im.Documentation = GetDocumentationComments();
					im.StartOffset = startOffset;
					im.EndOffset = this.Token.EndOffset;
					im.AttributeSections.AddRange(attributes.ToArray());
					im.ReturnType = typeName;
					
					// The signature's parameterList output becomes the method's generic type
					// arguments, and invocationList becomes its parameters.
					if (parameterList != null) im.GenericTypeArguments.AddRange(parameterList.ToArray());
					if (invocationList != null) im.Parameters.AddRange(invocationList.ToArray());
					this.AddNodeToTree(im);
					this.MatchStatementTerminator();
					return true;
				} else {
					if (this.TokenIs(this.LookAheadToken, 151)) {
						// PropertyDeclaration
						if (this.Match(151)) {
							
						} else {
							return false;
						}
						
						// The property is matched with MatchFunctionSignature, so it gets a name,
						// type and parameters in the same shape as a function; the parameterList
						// output is not stored on the property.
						if (this.MatchFunctionSignature(typeParameters, out identifier, out parameterList, out invocationList, out typeName)) {
						}
						else {return false;}
	
						if (!AstNode.HasAccessModifier(modifiers)) modifiers |= Modifiers.Public;
						InterfacePropertyDeclaration ip = new InterfacePropertyDeclaration(modifiers, identifier);
						ip.Documentation = GetDocumentationComments();
						ip.StartOffset = startOffset;
						ip.EndOffset = this.Token.EndOffset;
						ip.AttributeSections.AddRange(attributes.ToArray());
						ip.ReturnType = typeName;
						if (invocationList != null) ip.Parameters.AddRange(invocationList.ToArray());
						this.AddNodeToTree(ip);
						this.MatchStatementTerminator();
						return true;
					} else {
						return false;
					}
				}
			}
		}
		
		/// <summary>
		/// Reads zero or more parenthesized rank groups, each rank being one plus its comma count.
		/// For example, "(,)(,,)" gives {2, 3} and "()" gives {1}. With no OpenParen ahead it
		/// returns true and leaves ranks null. A group without CloseParen returns false.
		/// </summary>
		protected virtual bool MatchArrayTypeModifier(out int[]ranks) {
			ranks = null;
			System.Collections.ArrayList rankList = new System.Collections.ArrayList();
			int rank = 0;
			while (this.TokenIs(this.LookAheadToken, 199) /* OpenParen */) {
				if (!this.Match(199) /* OpenParen */) return false;
				rank = 1;
				while (this.TokenIs(this.LookAheadToken, 205) /* Comma */) {
					if (this.Match(205) /* Comma */) {
						rank++;
					}
				}
				if (this.Match(200) /* CloseParen */) {
					
				} else {
					return false;
				}
				rankList.Add(rank);
			}
			if (rankList.Count > 0) {
				ranks = new int[rankList.Count];
				rankList.CopyTo(ranks, 0);
			}
			return true;
		}
		
		/// <summary>
		/// Token 77 must come first, then 173 or 96. Token 96 sets hasSignature so
		/// MatchFunctionSignature also collects a return type, while 173 uses MatchSubSignature and
		/// leaves returnType null. Any other token returns false.
		/// </summary>
		protected virtual bool MatchDelegateDeclaration(int startOffset, AstNodeList attributes, Modifiers modifiers) {
			// DelegateDeclaration
			QualifiedIdentifier identifier = null;
			AstNodeList typeParameterList = null;
			AstNodeList parameterList = null;
			TypeReference returnType = null;
			bool hasSignature = false;
			// pList stays empty, so the signature matchers get no outer type parameters here.
			AstNodeList pList = new AstNodeList(null);
			if (this.Match(77)) {
				
				if (this.TokenIs(this.LookAheadToken, 173)) {
					if (this.Match(173)) {
						
					} else {
						return false;
					}
				} else if (this.TokenIs(this.LookAheadToken, 96)) {
					if (this.Match(96)) {
						
					} else {
						return false;
					}
					hasSignature = true;
				} else {
					return false;
				}
			} else {
				return false;
			}
			if (!(hasSignature)) {
				if (this.MatchSubSignature(pList, out identifier, out typeParameterList, out parameterList)) {
				}
				else {return false;}
			}
			if (hasSignature) {
				if (this.MatchFunctionSignature(pList, out identifier, out typeParameterList, out parameterList, out returnType)) {
				}
				else {return false;}
			}
			if (!AstNode.HasAccessModifier(modifiers)) modifiers |= Modifiers.Public;
			DelegateDeclaration dd = new DelegateDeclaration(modifiers, identifier);
			dd.Documentation = GetDocumentationComments();
			dd.StartOffset = startOffset;
			dd.AttributeSections.AddRange(attributes.ToArray());
			
			if (typeParameterList != null) dd.GenericTypeArguments.AddRange(typeParameterList.ToArray());
			if (parameterList != null) dd.Parameters.AddRange(parameterList.ToArray());
			dd.ReturnType = returnType;
			dd.EndOffset = this.Token.EndOffset;
			this.AddNodeToTree(dd);
			// The delegate is completed with CompleteNode after being added to the tree and before
			// its comments are attached.
			dd.CompleteNode();
			this.GetDocumentationComments();
			this.AttachComments(dd.Comments, false);
			this.MatchStatementTerminator();
			return true;
		}
		
		/// <summary>
		/// Matches one or more comma-separated type names, for example "A, B" gives [A, B]. It
		/// returns false when the first name or any name after a comma fails, leaving the names
		/// matched so far in typeArguments.
		/// </summary>
		protected virtual bool MatchTypeArgumentList(out AstNodeList typeArguments) {
			typeArguments = new AstNodeList(null);
			// TypeArgumentList
			TypeReference typeArgument;
			if (this.MatchTypeName(out typeArgument, false)) {
				typeArguments.Add(typeArgument);
			} else {
				return false;
			}
			while (this.TokenIs(this.LookAheadToken, 205) /* Comma */) {
				if (this.Match(205) /* Comma */) {
					if (this.MatchTypeName(out typeArgument, false)) {
						typeArguments.Add(typeArgument);
					} else {
						return false;
					}
				} else {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// implements is always assigned a new list, so it is never null. When token 106 is not
		/// next, the method returns false with the list empty. Otherwise it collects
		/// comma-separated interface member specifiers and returns false at the first that fails.
		/// </summary>
		protected virtual bool MatchImplementsClause(out AstNodeList implements) {
			implements = new AstNodeList(null);
			if (this.Match(106)) { // Implements
				MemberSpecifier member;
				if (this.MatchInterfaceMemberSpecifier(out member)) {
					implements.Add(member);
				} else {
					return false;
				}
				while (this.TokenIs(this.LookAheadToken, 205) /* Comma */) {
					if (this.Match(205) /* Comma */) // Skip the comma 
					{
						if (this.MatchInterfaceMemberSpecifier(out member)) {
							implements.Add(member);
						} else {
							return false;
						}
					} else {
						return false;
					}
				}
				return true;
			}
			return false;
		}
	}
	#endregion

}
