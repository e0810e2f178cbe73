/*
 * Parses C# array and collection initializers, interface declarations, interface members and their
 * get/set accessors into AST nodes. Each method reports success as a bool and hands the node back
 * through an out parameter or by adding it to the current scope. MatchInterfaceDeclaration reads
 * the header, adds the interface to the enclosing scope and then pushes it as the scope. It calls
 * MatchInterfaceMemberDeclaration for each member, and that method calls MatchInterfaceAccessors
 * for properties and indexers. Offsets come from LookAheadToken before a construct is matched and
 * from Token, the last consumed token, after it.
 */
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;

namespace App.Parsing.CSharp
{
	internal partial class CSharpSemanticParser : RecursiveDescentSemanticParser
	{

		/// <summary>
		/// Reads token 122, then zero or more comma-style items separated by token 129, then token
		/// 123. A separator directly followed by token 123 ends the list, so a trailing separator
		/// is accepted. For example, the token stream 122 x 129 y 129 123 yields two initializers.
		/// </summary>
		protected virtual bool MatchArrayInitializer(out Expression expression)
		{
			// The node is created before anything is matched, so the out parameter is non-null
			// even when the method returns false.
			expression = new ObjectCollectionInitializerExpression();
			expression.StartOffset = this.LookAheadToken.StartOffset;
			if (!this.Match(122))
				return false;
			// Only a token that can start an element opens the item list; otherwise the
			// initializer is read as empty.
			if (this.TokenIs(this.LookAheadToken, 21) || this.IsInMultiMatchSet(32, this.LookAheadToken) || this.IsLambdaExpressionStart() || this.IsQueryExpressionStart() || this.IsDefaultValueExpressionStart())
			{
				Expression initializer;
				if (!this.MatchVariableInitializer(out initializer))
					return false;
				((ObjectCollectionInitializerExpression)expression).Initializers.Add(initializer);
				while (this.TokenIs(this.LookAheadToken, 129))
				{
					if (!this.Match(129))
						return false;
					// A separator followed by token 123 ends the list here, so no element is
					// required after it.
					if (this.TokenIs(this.LookAheadToken, 123))
						break;
					if (!this.MatchVariableInitializer(out initializer))
						return false;
					((ObjectCollectionInitializerExpression)expression).Initializers.Add(initializer);
				}
			}
			if (!this.Match(123))
				return false;
			expression.EndOffset = this.Token.EndOffset;
			return true;
		}

		/// <summary>
		/// The caller has already consumed the attributes and modifiers and passes the offset where
		/// they began. Most failures return false, but a bad base type only skips ahead to token
		/// 122, so the body can still be parsed.
		/// </summary>
		protected virtual bool MatchInterfaceDeclaration(int startOffset, AstNodeList attributeSections, Modifiers modifiers)
		{
			if (!this.Match(73))
				return false;
			QualifiedIdentifier identifier;
			if (!this.MatchIdentifier(out identifier))
				return false;
			// An interface with no access modifier gets Modifiers.Assembly.
			if (!AstNode.HasAccessModifier(modifiers))
				modifiers |= Modifiers.Assembly;
			InterfaceDeclaration interfaceDeclaration = new InterfaceDeclaration(modifiers, identifier);
			interfaceDeclaration.Documentation = this.GetDocumentationComments();
			interfaceDeclaration.StartOffset = startOffset;
			interfaceDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
			AstNodeList typeParameters = null;
			// The type parameter list is optional. typeParameters stays null without it and is
			// passed as null to the constraints clause.
			if (this.TokenIs(this.LookAheadToken, 144) && !this.MatchTypeParameterList(out typeParameters))
				return false;
			if (typeParameters != null)
				interfaceDeclaration.GenericTypeArguments.AddRange(typeParameters.ToArray());
			// In the base-type list each failed entry advances to token 122 instead of aborting,
			// and only successfully matched types are added.
			if (this.TokenIs(this.LookAheadToken, 130))
			{
				this.Match(130);
				TypeReference baseTypeReference;
				if (!this.MatchClassType(false, out baseTypeReference))
					this.AdvanceToNext(122);
				else
					interfaceDeclaration.BaseTypes.Add((IAstNode)baseTypeReference);
				while (this.TokenIs(this.LookAheadToken, 129))
				{
					if (!this.Match(129))
						this.AdvanceToNext(122);
					if (!this.MatchClassType(false, out baseTypeReference))
						this.AdvanceToNext(122);
					else
						interfaceDeclaration.BaseTypes.Add((IAstNode)baseTypeReference);
				}
			}
			if (this.IsInMultiMatchSet(17, this.LookAheadToken) && !this.MatchTypeParameterConstraintsClauses(typeParameters))
				return false;
			// The interface is added before PushScope, so it lands in the enclosing scope while
			// its members land in the interface itself.
			this.AddToCurrentScope(interfaceDeclaration);
			interfaceDeclaration.BlockStartOffset = this.LookAheadToken.StartOffset;
			// The token index after the opening token is compared inside the loop to detect an
			// empty body.
			int blockStartIndex = this.tokenIndex;
			if (!this.Match(122))
				return false;
			this.PushScope(interfaceDeclaration);
			// This flag limits the syntax error to one per run of unrecognized tokens and is reset
			// each time a member start is seen.
			bool errorReported = false;
			while (!this.IsAtEnd)
			{
				if (this.TokenIs(this.LookAheadToken, 123) && this.tokenIndex == blockStartIndex + 1)
					break;
				if (this.IsInMultiMatchSet(33, this.LookAheadToken))
				{
					errorReported = false;
					// The member parser's result is ignored, so a malformed member does not end
					// the body loop.
					this.MatchInterfaceMemberDeclaration(interfaceDeclaration);
				}
				else
				{
					if (!errorReported)
					{
						this.ReportSyntaxError(StringDecoder.ep("MG_syn_MemberExpected_1"));
						errorReported = true;
					}
					// Skips one token so the loop always makes progress on input it cannot use.
					this.AdvanceToNext();
				}
			}
			this.GetDocumentationComments();
			this.Match(123);
			interfaceDeclaration.BlockEndOffset = this.Token.EndOffset;
			this.PopScope();
			// A trailing token 132 after the body is optional and is included in the end offset
			// when present.
			if (this.TokenIs(this.LookAheadToken, 132))
				this.Match(132);
			interfaceDeclaration.EndOffset = this.Token.EndOffset;
			this.AttachComments(interfaceDeclaration.Comments, false);
			return true;
		}

		/// <summary>
		/// Reads attribute sections and an optional token 79, which sets Modifiers.New. A token
		/// from set 29 leads to an indexer, method or property, and token 58 leads to an event.
		/// Anything else returns false without adding a node. The enclosing type's generic
		/// arguments are copied into typeArguments and passed to the parameter and return-type
		/// helpers.
		/// </summary>
		protected virtual bool MatchInterfaceMemberDeclaration(TypeDeclaration typeDeclaration)
		{
			AstNodeList attributeSections = new AstNodeList((IAstNode)null);
			Modifiers modifiers = Modifiers.None;
			while (this.TokenIs(this.LookAheadToken, 124))
			{
				AttributeSection attributeSection;
				if (!this.MatchAttributeSection(out attributeSection))
					return false;
				attributeSections.Add(attributeSection);
			}
			int startOffset = this.LookAheadToken.StartOffset;
			if (this.TokenIs(this.LookAheadToken, 79) && this.Match(79))
				modifiers = Modifiers.New;
			TypeReference returnType;
			// After the return type, token 104 selects an indexer, and an identifier from set 3
			// selects a method or a property.
			if (this.IsInMultiMatchSet(29, this.LookAheadToken))
			{
				if (!this.MatchReturnType(out returnType))
					return false;
				AstNodeList typeArguments = new AstNodeList((IAstNode)null);
				if (typeDeclaration.GenericTypeArguments != null && typeDeclaration.GenericTypeArguments.Count > 0)
					typeArguments.AddRange(typeDeclaration.GenericTypeArguments.ToArray());
				if (this.TokenIs(this.LookAheadToken, 104))
				{
					if (!this.Match(104))
						return false;
					if (!this.Match(124))
						return false;
					AstNodeList parameters = new AstNodeList((IAstNode)null);
					if (!this.MatchFormalParameterList(typeArguments, out parameters))
						return false;
					if (!this.Match(125))
						return false;
					InterfaceAccessor indexerGetAccessor;
					InterfaceAccessor indexerSetAccessor;
					// An indexer is built without an identifier. Its parameters sit between tokens
					// 124 and 125, and its accessors sit inside tokens 122 and 123.
					InterfacePropertyDeclaration indexerDeclaration = new InterfacePropertyDeclaration(modifiers, null);
					indexerDeclaration.Documentation = this.GetDocumentationComments();
					indexerDeclaration.StartOffset = startOffset;
					if (!this.Match(122))
						return false;
					if (!this.MatchInterfaceAccessors(out indexerGetAccessor, out indexerSetAccessor))
						return false;
					if (!this.Match(123))
						return false;
					indexerDeclaration.EndOffset = this.Token.EndOffset;
					indexerDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
					indexerDeclaration.ReturnType = returnType;
					indexerDeclaration.Parameters.AddRange(parameters.ToArray());
					indexerDeclaration.GetAccessor = indexerGetAccessor;
					indexerDeclaration.SetAccessor = indexerSetAccessor;
					this.AddToCurrentScope(indexerDeclaration);
					return true;
				}
				else if (this.IsInMultiMatchSet(3, this.LookAheadToken))
				{
					AstNodeList typeParameters = null;
					QualifiedIdentifier identifier;
					if (!this.MatchIdentifier(out identifier))
						return false;
					// An identifier followed by token 144 or 126 is taken as a method. An
					// identifier followed by token 122 is taken as a property.
					if (this.TokenIs(this.LookAheadToken, 144) || this.TokenIs(this.LookAheadToken, 126))
					{
						if (this.TokenIs(this.LookAheadToken, 144) && !this.MatchTypeParameterList(out typeParameters))
							return false;
						if (!this.Match(126))
							return false;
						// parameters stays null when set 26 does not start a list, which the guard
						// before AddRange allows for.
						AstNodeList parameters = null;
						if (this.IsInMultiMatchSet(26, this.LookAheadToken) && !this.MatchFormalParameterList(typeArguments, out parameters))
							return false;
						if (!this.Match(127))
							return false;
						if (this.IsInMultiMatchSet(17, this.LookAheadToken) && !this.MatchTypeParameterConstraintsClauses(typeParameters))
							return false;
						InterfaceMethodDeclaration methodDeclaration = new InterfaceMethodDeclaration(modifiers, identifier);
						methodDeclaration.Documentation = this.GetDocumentationComments();
						methodDeclaration.StartOffset = startOffset;
						this.Match(132);
						methodDeclaration.EndOffset = this.Token.EndOffset;
						methodDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
						if (returnType != null)
						{
							methodDeclaration.ReturnType = returnType;
							// Marks references in the return type to the enclosing type's generic
							// arguments, using the copied typeArguments list.
							this.MarkGenericParameters(typeArguments, returnType, true);
						}
						if (typeParameters != null)
							methodDeclaration.GenericTypeArguments.AddRange(typeParameters.ToArray());
						if (parameters != null)
							methodDeclaration.Parameters.AddRange(parameters.ToArray());
						this.AddToCurrentScope(methodDeclaration);
						return true;
					}
					// Any token other than 122 or the method tokens after the name fails the
					// member.
					if (!this.TokenIs(this.LookAheadToken, 122))
						return false;
					if (!this.Match(122))
						return false;
					InterfaceAccessor getAccessor;
					InterfaceAccessor setAccessor;
					if (!this.MatchInterfaceAccessors(out getAccessor, out setAccessor))
						return false;
					InterfacePropertyDeclaration propertyDeclaration = new InterfacePropertyDeclaration(modifiers, identifier);
					propertyDeclaration.Documentation = this.GetDocumentationComments();
					propertyDeclaration.StartOffset = startOffset;
					if (!this.Match(123))
						return false;
					propertyDeclaration.EndOffset = this.Token.EndOffset;
					propertyDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
					propertyDeclaration.ReturnType = returnType;
					propertyDeclaration.GetAccessor = getAccessor;
					propertyDeclaration.SetAccessor = setAccessor;
					this.AddToCurrentScope(propertyDeclaration);
					return true;
				}
				else
					return false;
			}
			// Event path: the event keyword, then a type, a name and token 132. The node is added
			// to the scope before token 132 is matched, so it stays in scope even if that match
			// fails.
			if (this.TokenIs(this.LookAheadToken, 58))
			{
				if (!this.Match(58))
					return false;
				if (!this.MatchType(out returnType))
					return false;
				QualifiedIdentifier eventIdentifier;
				if (!this.MatchIdentifier(out eventIdentifier))
					return false;
				InterfaceEventDeclaration eventDeclaration = new InterfaceEventDeclaration(modifiers, eventIdentifier);
				eventDeclaration.Documentation = this.GetDocumentationComments();
				eventDeclaration.StartOffset = startOffset;
				eventDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
				eventDeclaration.EventType = returnType;
				this.AddToCurrentScope(eventDeclaration);
				if (!this.Match(132))
					return false;
				eventDeclaration.EndOffset = this.Token.EndOffset;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Accepts a get accessor (token 67) and a set accessor (token 96) in either order, each
		/// ended by token 132 and optionally preceded by attribute sections. For example, "set;
		/// get;" fills setAccessor first and then getAccessor. Both out values stay null when
		/// neither keyword is present, and the method still returns true.
		/// </summary>
		protected virtual bool MatchInterfaceAccessors(out InterfaceAccessor getAccessor, out InterfaceAccessor setAccessor)
		{
			getAccessor = null;
			setAccessor = null;
			AttributeSection attributeSection;
			AstNodeList attributeSections = new AstNodeList((IAstNode)null);
			while (this.TokenIs(this.LookAheadToken, 124))
			{
				if (!this.MatchAttributeSection(out attributeSection))
					return false;
				attributeSections.Add(attributeSection);
			}
			// The accessor's start offset is taken after its attribute sections, so it begins at
			// the keyword.
			int startOffset = this.LookAheadToken.StartOffset;
			if (this.TokenIs(this.LookAheadToken, 67) || this.TokenIs(this.LookAheadToken, 96))
			{
				if (this.TokenIs(this.LookAheadToken, 67))
				{
					if (!this.Match(67))
						return false;
					if (!this.Match(132))
						return false;
					getAccessor = new InterfaceAccessor(InterfaceAccessorType.Get);
					getAccessor.StartOffset = startOffset;
					getAccessor.EndOffset = this.Token.EndOffset;
					getAccessor.AttributeSections.AddRange(attributeSections.ToArray());
					attributeSections = new AstNodeList((IAstNode)null);
					// Attribute sections read after the first accessor belong to the second one.
					// If the second keyword does not follow, they are dropped.
					startOffset = this.LookAheadToken.StartOffset;
					attributeSections = new AstNodeList((IAstNode)null);
					while (this.TokenIs(this.LookAheadToken, 124))
					{
						if (!this.MatchAttributeSection(out attributeSection))
							return false;
						attributeSections.Add(attributeSection);
					}
					if (this.TokenIs(this.LookAheadToken, 96))
					{
						if (!this.Match(96))
							return false;
						if (!this.Match(132))
							return false;
						setAccessor = new InterfaceAccessor(InterfaceAccessorType.Set);
						setAccessor.StartOffset = startOffset;
						setAccessor.EndOffset = this.Token.EndOffset;
						setAccessor.AttributeSections.AddRange(attributeSections.ToArray());
						attributeSections = new AstNodeList((IAstNode)null);
					}
				}
				else if (this.TokenIs(this.LookAheadToken, 96))
				{
					if (!this.Match(96))
						return false;
					if (!this.Match(132))
						return false;
					setAccessor = new InterfaceAccessor(InterfaceAccessorType.Set);
					setAccessor.StartOffset = startOffset;
					setAccessor.EndOffset = this.Token.EndOffset;
					setAccessor.AttributeSections.AddRange(attributeSections.ToArray());
					attributeSections = new AstNodeList((IAstNode)null);
					startOffset = this.LookAheadToken.StartOffset;
					attributeSections = new AstNodeList((IAstNode)null);
					while (this.TokenIs(this.LookAheadToken, 124))
					{
						if (!this.MatchAttributeSection(out attributeSection))
							return false;
						attributeSections.Add(attributeSection);
					}
					if (this.TokenIs(this.LookAheadToken, 67))
					{
						if (!this.Match(67))
							return false;
						if (!this.Match(132))
							return false;
						getAccessor = new InterfaceAccessor(InterfaceAccessorType.Get);
						getAccessor.StartOffset = startOffset;
						getAccessor.EndOffset = this.Token.EndOffset;
						getAccessor.AttributeSections.AddRange(attributeSections.ToArray());
						attributeSections = new AstNodeList((IAstNode)null);
					}
				}
				else
					return false;
			}
			// Reaching here means every accessor present was well formed. The caller decides what
			// follows, such as token 123.
			return true;
		}
	}
}
