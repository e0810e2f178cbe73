using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.ParserGenerator;

namespace App.Parsing.CSharp
{
	internal partial class CSharpSemanticParser : RecursiveDescentSemanticParser
	{

		protected virtual bool MatchArrayInitializer(out Expression expression)
		{
			expression = new ObjectCollectionInitializerExpression();
			expression.StartOffset = this.LookAheadToken.StartOffset;
			if (!this.Match(122))
				return false;
			if (this.TokenIs(this.LookAheadToken, 21) || this.IsInMultiMatchSet(32, this.LookAheadToken) || this.IsGenericCastAhead() || this.IsCastStart() || this.IsKeywordThenIdentifier())
			{
				Expression expression1;
				if (!this.MatchVariableInitializer(out expression1))
					return false;
				((ObjectCollectionInitializerExpression)expression).Initializers.Add((IAstNode)expression1);
				while (this.TokenIs(this.LookAheadToken, 129))
				{
					if (!this.Match(129))
						return false;
					if (this.TokenIs(this.LookAheadToken, 123))
						break;
					if (!this.MatchVariableInitializer(out expression1))
						return false;
					((ObjectCollectionInitializerExpression)expression).Initializers.Add((IAstNode)expression1);
				}
			}
			if (!this.Match(123))
				return false;
			expression.EndOffset = this.Token.EndOffset;
			return true;
		}

		protected virtual bool MatchInterfaceDeclaration(int startOffset, AstNodeList attributeSections, Modifiers modifiers)
		{
			if (!this.Match(73))
				return false;
			QualifiedIdentifier identifier;
			if (!this.MatchIdentifier(out identifier))
				return false;
			if (!AstNode.go(modifiers))
				modifiers |= Modifiers.Assembly;
			InterfaceDeclaration interfaceDeclaration = new InterfaceDeclaration(modifiers, identifier);
			interfaceDeclaration.Documentation = this.GetDocumentationComments();
			interfaceDeclaration.StartOffset = startOffset;
			interfaceDeclaration.AttributeSections.AddRange(attributeSections.ToArray());
			AstNodeList astNodeList = null;
			if (this.TokenIs(this.LookAheadToken, 144) && !this.MatchTypeParameterList(out astNodeList))
				return false;
			if (astNodeList != null)
				interfaceDeclaration.GenericTypeArguments.AddRange(astNodeList.ToArray());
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
			if (this.IsInMultiMatchSet(17, this.LookAheadToken) && !this.MatchTypeParameterConstraintsClauses(astNodeList))
				return false;
			this.AddToCurrentScope(interfaceDeclaration);
			interfaceDeclaration.BlockStartOffset = this.LookAheadToken.StartOffset;
			int num1 = this.tokenIndex;
			if (!this.Match(122))
				return false;
			this.PushScope(interfaceDeclaration);
			bool flag = false;
			while (!this.IsAtEnd)
			{
				if (this.TokenIs(this.LookAheadToken, 123) && this.tokenIndex == num1 + 1)
					break;
				if (this.IsInMultiMatchSet(33, this.LookAheadToken))
				{
					flag = false;
					this.MatchInterfaceMemberDeclaration(interfaceDeclaration);
				}
				else
				{
					if (!flag)
					{
						this.ReportSyntaxError(StringDecoder.ep("MG_syn_MemberExpected_1"));
						flag = true;
					}
					this.AdvanceToNext();
				}
			}
			this.GetDocumentationComments();
			this.Match(123);
			interfaceDeclaration.BlockEndOffset = this.Token.EndOffset;
			this.PopScope();
			if (this.TokenIs(this.LookAheadToken, 132))
				this.Match(132);
			interfaceDeclaration.EndOffset = this.Token.EndOffset;
			this.AttachComments(interfaceDeclaration.Comments, false);
			return true;
		}

		protected virtual bool MatchInterfaceMemberDeclaration(TypeDeclaration typeDeclaration)
		{
			AstNodeList astNodeList1 = new AstNodeList((IAstNode)null);
			Modifiers modifiers = Modifiers.None;
			while (this.TokenIs(this.LookAheadToken, 124))
			{
				AttributeSection attributeSection;
				if (!this.MatchAttributeSection(out attributeSection))
					return false;
				astNodeList1.Add((IAstNode)attributeSection);
			}
			int startOffset = this.LookAheadToken.StartOffset;
			if (this.TokenIs(this.LookAheadToken, 79) && this.Match(79))
				modifiers = Modifiers.New;
			TypeReference returnType;
			if (this.IsInMultiMatchSet(29, this.LookAheadToken))
			{
				if (!this.MatchReturnType(out returnType))
					return false;
				AstNodeList astNodeList2 = new AstNodeList((IAstNode)null);
				if (typeDeclaration.GenericTypeArguments != null && typeDeclaration.GenericTypeArguments.Count > 0)
					astNodeList2.AddRange(typeDeclaration.GenericTypeArguments.ToArray());
				if (this.TokenIs(this.LookAheadToken, 104))
				{
					if (!this.Match(104))
						return false;
					if (!this.Match(124))
						return false;
					AstNodeList parameters = new AstNodeList((IAstNode)null);
					if (!this.MatchFormalParameterList(astNodeList2, out parameters))
						return false;
					if (!this.Match(125))
						return false;
					InterfaceAccessor indexerGetAccessor;
					InterfaceAccessor indexerSetAccessor;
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
					indexerDeclaration.AttributeSections.AddRange(astNodeList1.ToArray());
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
					if (this.TokenIs(this.LookAheadToken, 144) || this.TokenIs(this.LookAheadToken, 126))
					{
						if (this.TokenIs(this.LookAheadToken, 144) && !this.MatchTypeParameterList(out typeParameters))
							return false;
						if (!this.Match(126))
							return false;
						AstNodeList parameters = null;
						if (this.IsInMultiMatchSet(26, this.LookAheadToken) && !this.MatchFormalParameterList(astNodeList2, out parameters))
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
						methodDeclaration.AttributeSections.AddRange(astNodeList1.ToArray());
						if (returnType != null)
						{
							methodDeclaration.ReturnType = returnType;
							this.MarkGenericParameters(astNodeList2, returnType, true);
						}
						if (typeParameters != null)
							methodDeclaration.GenericTypeArguments.AddRange(typeParameters.ToArray());
						if (parameters != null)
							methodDeclaration.Parameters.AddRange(parameters.ToArray());
						this.AddToCurrentScope(methodDeclaration);
						return true;
					}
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
					propertyDeclaration.AttributeSections.AddRange(astNodeList1.ToArray());
					propertyDeclaration.ReturnType = returnType;
					propertyDeclaration.GetAccessor = getAccessor;
					propertyDeclaration.SetAccessor = setAccessor;
					this.AddToCurrentScope(propertyDeclaration);
					return true;
				}
				else
					return false;
			}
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
				eventDeclaration.AttributeSections.AddRange(astNodeList1.ToArray());
				eventDeclaration.EventType = returnType;
				this.AddToCurrentScope(eventDeclaration);
				if (!this.Match(132))
					return false;
				eventDeclaration.EndOffset = this.Token.EndOffset;
				return true;
			}
			return false;
		}

		protected virtual bool MatchInterfaceAccessors(out InterfaceAccessor getAccessor, out InterfaceAccessor setAccessor)
		{
			getAccessor = null;
			setAccessor = null;
			AttributeSection attributeSection;
			AstNodeList astNodeList1 = new AstNodeList((IAstNode)null);
			while (this.TokenIs(this.LookAheadToken, 124))
			{
				if (!this.MatchAttributeSection(out attributeSection))
					return false;
				astNodeList1.Add((IAstNode)attributeSection);
			}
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
					getAccessor.AttributeSections.AddRange(astNodeList1.ToArray());
					astNodeList1 = new AstNodeList((IAstNode)null);
					startOffset = this.LookAheadToken.StartOffset;
					astNodeList1 = new AstNodeList((IAstNode)null);
					while (this.TokenIs(this.LookAheadToken, 124))
					{
						if (!this.MatchAttributeSection(out attributeSection))
							return false;
						astNodeList1.Add((IAstNode)attributeSection);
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
						setAccessor.AttributeSections.AddRange(astNodeList1.ToArray());
						astNodeList1 = new AstNodeList((IAstNode)null);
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
					setAccessor.AttributeSections.AddRange(astNodeList1.ToArray());
					astNodeList1 = new AstNodeList((IAstNode)null);
					startOffset = this.LookAheadToken.StartOffset;
					astNodeList1 = new AstNodeList((IAstNode)null);
					while (this.TokenIs(this.LookAheadToken, 124))
					{
						if (!this.MatchAttributeSection(out attributeSection))
							return false;
						astNodeList1.Add((IAstNode)attributeSection);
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
						getAccessor.AttributeSections.AddRange(astNodeList1.ToArray());
						astNodeList1 = new AstNodeList((IAstNode)null);
					}
				}
				else
					return false;
			}
			return true;
		}
	}
}
