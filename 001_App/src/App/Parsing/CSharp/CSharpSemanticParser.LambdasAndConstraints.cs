/*
 * Recursive-descent rules for generic constraint clauses, anonymous methods, fixed-size buffers,
 * lambdas and object or collection initializers, each consuming tokens through Match and TokenIs
 * on LookAheadToken and most returning false as soon as a required token or sub-rule fails.
 * Results flow back through out parameters or by changing a node the caller passes in: constraint
 * clauses write into the matching TypeReference from the caller's list, and buffer declarators
 * append to the declaration their caller built. Text ranges start at the look-ahead StartOffset
 * captured before matching and end at Token.EndOffset, the last consumed token. Lambda parameter
 * lists are sent to the implicit or the explicit parameter parser, and the implicit check is tried
 * first.
 */
using System;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;

namespace App.Parsing.CSharp
{
	internal partial class CSharpSemanticParser : QuaneniaSoftware.SyntaxEditor.ParserGenerator.RecursiveDescentSemanticParser
	{
#region Generated Members

/// Parses TypeParameterConstraintsClauses
[System.Reflection.ObfuscationAttribute(Feature="renaming")]
protected virtual bool MatchTypeParameterConstraintsClauses(AstNodeList typeParameters)
{
	// Each iteration handles one clause, and the loop ends when the look-ahead leaves set 17. With
	// no clause present, the method returns true and records nothing.
	while (IsInMultiMatchSet(17, LookAheadToken))
	{
		// 'where'
		if (!MatchSimpleIdentifier()) return false;

		if (!TokenIs(Token, 33))
		{
		ReportSyntaxError("");
		return false;}
		
		// TypeParameter
		TypeReference parameterReference = null;
		if (!MatchTypeParameter(out parameterReference)) return false;
		
		// The parsed parameter is looked up by name in the caller's list. If typeParameters is
		// null or no name matches, currParameter stays null, and the constraints below are still
		// parsed but recorded nowhere. For example, "where U : class" checked against the list [T]
		// consumes the clause and leaves T unchanged.
		TypeReference currParameter = null;
		if (typeParameters != null)
		{
		foreach (TypeReference scanParameter in typeParameters)
		{
			if (scanParameter.Name == parameterReference.Name)
			{
				currParameter = scanParameter;
				break;
			}
		}
		
		}

		// colon
		if (!Match(130)) return false;

		// Constraints
		if (!MatchTypeParameterConstraint(currParameter)) return false;
		// Further constraints follow while the look-ahead is a comma, and all of them apply to the
		// same currParameter.
		while (TokenIs(LookAheadToken, 129))
		{
			// ,
			if (!Match(129)) return false;

			// TypeParameterConstraint
			if (!MatchTypeParameterConstraint(currParameter)) return false;
		}
	}
	
	return true;
}

/// Parses TypeParameterConstraint
[System.Reflection.ObfuscationAttribute(Feature="renaming")]
protected virtual bool MatchTypeParameterConstraint(TypeReference typeParameter)
{
	// The branches are tried in order: a type name first, then the three keyword forms. Any other
	// token returns false without consuming anything.
	if (IsInMultiMatchSet(29, LookAheadToken))
	{
		// TypeName
		TypeReference typeName1 = null;
		if (!MatchType(out typeName1)) return false;
		
		{
		if (typeParameter != null)
		{
			// Type constraints accumulate in source order, so "where T : IA, IB" adds IA and then
			// IB.
			typeParameter.GenericTypeParameterConstraints.Add(typeName1);
		}}

	}
	else if (TokenIs(LookAheadToken, 48))
	{
		// 'class'
		if (!Match(48)) return false;

		{
		if (typeParameter != null)
		{
			typeParameter.HasGenericParameterReferenceTypeConstraint = true;
		}}

	}
	else if (TokenIs(LookAheadToken, 102))
	{
		// 'struct'
		if (!Match(102)) return false;

		{
		if (typeParameter != null)
		{
			typeParameter.GenericTypeParameterConstraints.Add(new TypeReference("", this.Token.TextRange));
			// The struct form both appends a type reference ranged over the just-matched token and
			// sets the non-nullable value type flag.
			typeParameter.HasGenericParameterNotNullableValueTypeConstraint = true;
		}}

	}
	else if (TokenIs(LookAheadToken, 79))
	{
		// 'new'
		if (!Match(79)) return false;

		{
		if (typeParameter != null)
		{
			// The flag is set before the parentheses are matched, so it stays set even when either
			// one is missing and the method returns false.
			typeParameter.HasGenericParameterDefaultConstructorConstraint = true;
		}}

		// '('
		if (!Match(126)) return false;

		// ')'
		if (!Match(127)) return false;

	}
	else
	{
		return false;
	}

	return true;
}

/// Parses AnonymousMethodExpression
[System.Reflection.ObfuscationAttribute(Feature="renaming")]
protected virtual bool MatchAnonymousMethodExpression(out Expression expression)
{
	expression = null;
	Statement body = null;
	// This offset is captured before 'delegate' is consumed, so the expression's range starts at
	// the keyword.
	int startOffset = LookAheadToken.StartOffset;
	// This list collects the anonymous method's parameter declarations. It stays empty when the
	// parenthesized list is absent or has nothing inside it.
	AstNodeList genericTypeParameters = new AstNodeList(null);

	// 'delegate' 
	
	if (!Match(53)) return false;
	// Optional @ParameterList
	if (TokenIs(LookAheadToken, 126))
	{
	if (!Match(126)) return false;

	// Parameters are parsed only when the token after '(' can start one, so "delegate() { }" goes
	// straight to ')'.
	if (IsInMultiMatchSet(35, LookAheadToken))
	{
	// Parameter
	ParameterDeclaration param = null;
	if (!MatchFixedParameter(null, null, out param)) return false;
	
	genericTypeParameters.Add(param);
	while (TokenIs(LookAheadToken, 129))
	{
		// ','
		if (!Match(129)) return false;

		// Parameter
		if (!MatchFixedParameter(null, null, out param)) { return false; }
		
		genericTypeParameters.Add(param);
	}}

	// ')'
	if (!Match(127)) return false;
	}

	// Block
	if (!MatchBlock(out body)) return false;
	
	// The range ends at the block's last token, and the collected parameters are copied into the
	// new node's GenericTypeParameters.
	expression = new AnonymousMethodExpression((BlockStatement)body, new TextRange(startOffset, this.Token.EndOffset));
	((AnonymousMethodExpression)expression).GenericTypeParameters.AddRange(genericTypeParameters.ToArray());

	// Return success
	return true;
}

/// Parses FixedSizeBufferDeclaration
[System.Reflection.ObfuscationAttribute(Feature="renaming")]
protected virtual bool MatchFixedSizeBufferDeclaration(int startOffset, AstNodeList attributeSections, Modifiers modifiers)
{
	// 'fixed'
	if (!Match(63)) return false;

	TypeReference type = null;
	
	// Type
	if (!MatchType(out type)) return false;
	
	// The declaration is created before its declarators so that each
	// MatchFixedSizeBufferDeclarator call can append to its Variables. Documentation comments
	// gathered so far are attached here.
	FixedSizeBufferDeclaration instance = new FixedSizeBufferDeclaration(modifiers);
	instance.Documentation = GetDocumentationComments();
	instance.StartOffset = startOffset;
	instance.AttributeSections.AddRange(attributeSections.ToArray());

	// FixedSizeBufferDeclarator
	if (!MatchFixedSizeBufferDeclarator(instance, type)) return false;
	while (TokenIs(LookAheadToken, 129))
	{
	// ','
	if (!Match(129)) return false;

	// FixedSizeBufferDeclarator
	if (!MatchFixedSizeBufferDeclarator(instance, type)) return false;
	}
	// The result of this match is not checked, so the declaration is still completed and added to
	// the current scope either way.
	Match(132);
	instance.EndOffset = Token.EndOffset;
	AddToCurrentScope(instance);
	GetDocumentationComments();
	return true;}

/// Parses FixedSizeBufferDeclarator
[System.Reflection.ObfuscationAttribute(Feature="renaming")]
protected virtual bool MatchFixedSizeBufferDeclarator(FixedSizeBufferDeclaration fixedSizeBufferDeclaration, TypeReference type)
{
	// This offset is taken before the identifier, so for "buf[16]" the declarator's range runs
	// from the name through ']'.
	int startOffset = LookAheadToken.StartOffset;
	QualifiedIdentifier name;
	// Identifier 
	if (!MatchIdentifier(out name)) return false;
	
	// '['
	if (!Match(124)) return false;

	Expression size;
	// Expression
	if (!MatchExpression(out size)) return false;
	
	// ']'
	if (!Match(125)) return false;

	FixedSizeBufferDeclarator instance = new FixedSizeBufferDeclarator(type, name, new TextRange(startOffset, this.Token.EndOffset));
	instance.SizeExpression = size;
	fixedSizeBufferDeclaration.Variables.Add(instance);
	return true;
}

/// Parses LambdaExpression
[System.Reflection.ObfuscationAttribute(Feature="renaming")]
protected virtual bool MatchLambdaExpression(out Expression expression)
{
	expression = null;
	AstNodeList parameters = null;
	int startOffset = LookAheadToken.StartOffset;
	// An optional leading token of kind 20 is consumed and its result ignored. startOffset was
	// captured before it, so the range includes that token.
	if (TokenIs(LookAheadToken, 20))
	{
	Match(20);
	}
	// A bare identifier form such as "x => x + 1" yields a one-element list without parentheses.
	if (IsInMultiMatchSet(3, LookAheadToken))
	{
	// Identifier
	parameters = new AstNodeList(null);
	ParameterDeclaration instance1 = null;

		if (!MatchImplicitlyTypedLambdaParameter(out instance1)) return false;
		
		parameters.Add(instance1);
	}
	else
	{
		// '('
		if (!TokenIs(LookAheadToken, 126)) return false;
		if (!Match(126)) return false;

		// For "()", neither test holds, so parameters stays null and ')' is matched directly. The
		// expression then gets no Parameters.
		if (IsInMultiMatchSet(35, LookAheadToken) || IsImplicitlyTypedLambdaParameterStart())
		{
			// Try implicit
			if (IsImplicitlyTypedLambdaParameterStart())
			{
				// The implicit check runs first, so a list is treated as explicitly typed only
				// when that check fails and the look-ahead is in set 25. Otherwise the method
				// returns false.
				if (!this.MatchImplicitlyTypedLambdaParameterList(out parameters)) return false;
			}
			
			// Try explicit
			else if (IsInMultiMatchSet(25, LookAheadToken))
			{
				if (!MatchExplicitlyTypedLambdaParameterList(out parameters)) return false;
			}
			
			// Error
			else return false;
		}

		// ')'
		if (!Match(127)) return false;
	}

	// '=>'
	if (!Match(167)) return false;

	// The body is parsed as an expression statement when the look-ahead can begin an expression
	// (kind 21, set 0, or another lambda, query or default-value expression). It is parsed as a
	// block when token 122 follows. The results of both matches go unchecked.
	Statement body = null;
	// LambdaExpressionBody
	
	if (TokenIs(LookAheadToken, 21) || IsInMultiMatchSet(0, LookAheadToken) || IsLambdaExpressionStart() || IsQueryExpressionStart() || IsDefaultValueExpressionStart())
	{
	MatchStatementExpression(out body);
	}
	else if (TokenIs(LookAheadToken, 122))
	{
	MatchBlock(out body);
	}
	else
	{
	return false;
	}

	// The range spans from the first consumed token through the body's last token.
	expression = new LambdaExpression(body, new TextRange(startOffset, this.Token.EndOffset));
	if (parameters != null)
	{
	((LambdaExpression)expression).Parameters.AddRange(parameters.ToArray());
	}
	
	// Return success
	return true;
}

/// Parses ExplicitlyTypedLambdaParameterList
[System.Reflection.ObfuscationAttribute(Feature="renaming")]
protected virtual bool MatchExplicitlyTypedLambdaParameterList(out AstNodeList parameters)
{
	parameters = new AstNodeList(null);

	// Parameter
	ParameterDeclaration parameter;
	// An explicit list holds at least one parameter, and the first failure returns false with only
	// the parameters parsed so far in the list.
	if (!MatchExplicitlyTypedLambdaParameter(out parameter)) return false;
	
	parameters.Add(parameter);
	while (TokenIs(LookAheadToken, 129))
	{
		// ','
		if (!Match(129)) return false;

		// ParameterDeclaration
		if (!MatchExplicitlyTypedLambdaParameter(out parameter)) return false;
		
		parameters.Add(parameter);
	}

	return true;
}

/// Parses ExplicitlyTypedLambdaParameter
[System.Reflection.ObfuscationAttribute(Feature="renaming")]
protected virtual bool MatchExplicitlyTypedLambdaParameter(out ParameterDeclaration parameter)
{
	parameter = null;
	ParameterModifiers modifier = ParameterModifiers.None;
	// This offset is captured before any ref or out keyword, so the range covers the modifier. At
	// most one of the two modifiers is accepted.
	int startOffset = LookAheadToken.StartOffset;
	if (TokenIs(LookAheadToken, 91))
	{
		if (!Match(91)) return false;
		
		modifier = ParameterModifiers.Ref;
	}
	else if (TokenIs(LookAheadToken, 83))
	{
		if (!Match(83)) return false;

		modifier = ParameterModifiers.Out;
	}

	// Type
	TypeReference type = null;
	if (!MatchType(out type)) return false;

	// Identifier 
	if (!MatchSimpleIdentifier()) return false;
	// TokenText here is the text of the identifier just matched by MatchSimpleIdentifier.
	parameter = new ParameterDeclaration(modifier, this.TokenText);
	parameter.StartOffset = startOffset;
	parameter.EndOffset = this.Token.EndOffset;
	parameter.ParameterType = type;
	
	// Return success
	return true;
}

/// Parses ImplicitlyTypedLambdaParameterList
[System.Reflection.ObfuscationAttribute(Feature="renaming")]
protected virtual bool MatchImplicitlyTypedLambdaParameterList(out AstNodeList parameters)
{
	parameters = new AstNodeList(null);

	// Parameter
	ParameterDeclaration parameter;
	if (!MatchImplicitlyTypedLambdaParameter(out parameter)) return false;
	
	parameters.Add(parameter);
	while (TokenIs(LookAheadToken, 129))
	{
		// ','
		if (!Match(129)) return false;

		// ParameterDeclaration
		if (!MatchImplicitlyTypedLambdaParameter(out parameter)) return false;
		
		parameters.Add(parameter);
	}

	return true;
}

/// Parses ImplicitlyTypedLambdaParameter
[System.Reflection.ObfuscationAttribute(Feature="renaming")]
protected virtual bool MatchImplicitlyTypedLambdaParameter(out ParameterDeclaration parameter)
{
	// Identifier 
	parameter = null;
	if (!MatchSimpleIdentifier()) return false;

	// No ParameterType is set, and the range covers only the identifier token.
	parameter = new ParameterDeclaration(ParameterModifiers.None, this.TokenText);
	parameter.StartOffset = this.Token.StartOffset;
	parameter.EndOffset = this.Token.EndOffset;
	
	// Return success
	return true;
}

/// Parses ObjectInitializer
[System.Reflection.ObfuscationAttribute(Feature="renaming")]
protected virtual bool MatchObjectOrCollectionInitializer(out Expression expression)
{
	expression = null;
	AstNodeList initializers = new AstNodeList(null);
	Expression member;
	int startOffset = LookAheadToken.StartOffset;
	if (!Match(122)) return false;

	bool matched = true;
	// IsObjectInitializerStart picks member initializers over element initializers. If it holds
	// but the look-ahead is outside set 17, nothing is parsed inside the braces.
	if (IsObjectInitializerStart())
	{
	if (IsInMultiMatchSet(17, LookAheadToken))
	{
	// MemberInitializer
	if (!MatchMemberInitializer(out member)) return false;
	initializers.Add(member);

	// The loop stops at a comma whose next token is kind 123, the token matched at the end. That
	// trailing comma is then consumed once after the loop.
	while (TokenIs(LookAheadToken, 129) && !TokenIs(GetLookAheadToken(2), 123))
	{
	Match(129);

	// MemberInitializer
	matched = MatchMemberInitializer(out member);
	{
	if (member != null)
	{
	initializers.Add(member);
	}}

	// A failed member stops the loop with matched false. Initializers parsed before it are kept.
	if (!matched) break;
	}

	if (TokenIs(LookAheadToken, 129))
	{
	Match(129);
	}
	}
	}
	else
	{
	// ElementInitializer
	matched = MatchElementInitializer(out member);
	{
	if (member != null)
	{
	initializers.Add(member);
	}}

	// A failure on the first element returns false with expression still null, unlike a failure
	// later in the list.
	if (!matched) return false;

	while (TokenIs(LookAheadToken, 129) && !TokenIs(GetLookAheadToken(2), 123))
	{
	Match(129);

	// ElementInitializer
	matched = MatchElementInitializer(out member);
	{
	if (member != null)
	{
		initializers.Add(member);
	}}

	if (!matched) break;
	}

	if (TokenIs(LookAheadToken, 129))
	{
		Match(129);
	}}

	// The closing token is matched only when every initializer succeeded. The expression is built
	// either way and matched is returned, so a failure still hands the caller a partial node.
	if (matched)
	{
	Match(123);
	}
	expression = new ObjectCollectionInitializerExpression(new TextRange(startOffset, this.Token.EndOffset));
	((ObjectCollectionInitializerExpression)expression).Initializers.AddRange(initializers.ToArray());
	return matched;}

#endregion
	}
} 
