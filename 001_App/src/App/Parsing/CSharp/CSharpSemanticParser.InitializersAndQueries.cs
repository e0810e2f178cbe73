namespace App.Parsing.CSharp
{
	internal partial class CSharpSemanticParser : QuaneniaSoftware.SyntaxEditor.ParserGenerator.RecursiveDescentSemanticParser
	{
		protected virtual bool MatchMemberInitializer(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression @as)
		{
			@as = null;
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SimpleName by;
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression @do;
			int @if = base.LookAheadToken.StartOffset;
			bool @is = MatchSimpleIdentifier();
			if (@is)
			{
				by = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SimpleName(base.TokenText, base.Token.TextRange);
				bool on = base.Match(143);
				if (on)
				{
					bool @in = true;
					bool @or = base.TokenIs(base.LookAheadToken, 21);
					if (@or || base.IsInMultiMatchSet(0, base.LookAheadToken) || IsGenericCastAhead() || IsCastStart() || IsKeywordThenIdentifier())
					{
						@in = MatchExpression(out @do);
					}
					else if (base.TokenIs(base.LookAheadToken, 122))
					{
						@in = MatchObjectOrCollectionInitializer(out @do);
					}
					else
					{
						return false;
					}
					QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression aak = @do;
					if (aak != null)
					{
						@as = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AssignmentExpression(default(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType), by, @do, new QuaneniaSoftware.SyntaxEditor.TextRange(@if, base.Token.EndOffset));
					}
					return @in;
				}
				return false;
			}
			return false;
		}

		protected virtual bool MatchElementInitializer(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression @as)
		{
			@as = null;
			bool @if = base.TokenIs(base.LookAheadToken, 21);
			if (@if || base.IsInMultiMatchSet(0, base.LookAheadToken) || IsGenericCastAhead() || IsCastStart() || IsKeywordThenIdentifier())
			{
				bool @is = MatchNonAssignmentExpression(out @as);
				if (!@is)
				{
					return false;
				}
			}
			else if (base.TokenIs(base.LookAheadToken, 122))
			{
				@as = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCollectionInitializerExpression();
				@as.StartOffset = base.LookAheadToken.StartOffset;
				bool on = base.Match(122);
				if (!on)
				{
					return false;
				}
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression by;
				bool @do = MatchExpression(out by);
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression aai = by;
				if (aai != null)
				{
					QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression aat = @as;
					((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCollectionInitializerExpression)aat).Initializers.Add(by);
				}
				bool aaj = @do;
				if (!aaj)
				{
					return false;
				}
				while (base.TokenIs(base.LookAheadToken, 129))
				{
					bool aak = base.Match(129);
					if (!aak)
					{
						return false;
					}
					@do = MatchExpression(out by);
					QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression aal = by;
					if (aal != null)
					{
						QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCollectionInitializerExpression aau = (QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCollectionInitializerExpression)(object)@as;
						aau.Initializers.Add(by);
					}
					bool aam = @do;
					if (!aam)
					{
						return false;
					}
				}
				base.Match(123);
				@as.EndOffset = base.Token.EndOffset;
			}
			else
			{
				return false;
			}
			return true;
		}

		protected virtual bool MatchAnonymousObjectCreationExpression(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression @as)
		{
			@as = null;
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCollectionInitializerExpression by;
			int @do = base.LookAheadToken.StartOffset;
			QuaneniaSoftware.SyntaxEditor.TextRange @if = base.LookAheadToken.TextRange;
			bool @is = base.Match(79);
			if (!@is)
			{
				return false;
			}
			bool @in = MatchAnonymousObjectInitializer(out by);
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCollectionInitializerExpression aai = by;
			bool on = @in;
			if (on || aai != null)
			{
				@as = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCreationExpression(new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(StringDecoder.ep(""), @if), new QuaneniaSoftware.SyntaxEditor.TextRange(@do, base.Token.EndOffset));
				((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCreationExpression)(object)@as).Initializer = by;
				return @in;
			}
			return false;
		}

		protected virtual bool MatchAnonymousObjectInitializer(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCollectionInitializerExpression @as)
		{
			@as = null;
			QuaneniaSoftware.SyntaxEditor.AstNodeList by = new QuaneniaSoftware.SyntaxEditor.AstNodeList((QuaneniaSoftware.SyntaxEditor.IAstNode)null);
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression @do;
			int @if = base.LookAheadToken.StartOffset;
			bool @is = base.Match(122);
			if (@is)
			{
				bool @in = true;
				bool on = base.TokenIs(base.LookAheadToken, 21);
				if (on || base.IsInMultiMatchSet(14, base.LookAheadToken) || IsGenericCastAhead() || IsCastStart() || IsKeywordThenIdentifier())
				{
					@in = MatchMemberDeclarator(out @do);
					QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression aai = @do;
					if (aai != null)
					{
						by.Add(@do);
					}
					while (@in && base.TokenIs(base.LookAheadToken, 129) && !base.TokenIs(base.GetLookAheadToken(2), 123))
					{
						base.Match(129);
						@in = MatchMemberDeclarator(out @do);
						QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression aaj = @do;
						if (aaj != null)
						{
							QuaneniaSoftware.SyntaxEditor.AstNodeList aay = by;
							aay.Add(@do);
						}
					}
					if (@in && base.TokenIs(base.LookAheadToken, 129))
					{
						base.Match(129);
					}
				}
				if (@in)
				{
					base.Match(123);
				}
				@as = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCollectionInitializerExpression(new QuaneniaSoftware.SyntaxEditor.TextRange(@if, base.Token.EndOffset));
				@as.Initializers.AddRange(by.ToArray());
				return @in;
			}
			return false;
		}

		protected virtual bool MatchMemberDeclarator(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression @as)
		{
			@as = null;
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression by;
			bool @do = MatchExpression(out by);
			if (@do)
			{
				QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SimpleName @if = by as QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SimpleName;
				if (@if != null)
				{
					@as = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AssignmentExpression(default(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType), (QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SimpleName)by, by, by.TextRange);
				}
				else
				{
					QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.MemberAccess @in = by as QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.MemberAccess;
					if (@in != null)
					{
						QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression aak = by;
						@as = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AssignmentExpression(default(QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.OperatorType), new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SimpleName(((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.MemberAccess)aak).MemberName.Text, ((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.MemberAccess)by).MemberName.TextRange), by, by.TextRange);
					}
					else
					{
						QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AssignmentExpression @is = by as QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AssignmentExpression;
						if (@is != null)
						{
							QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SimpleName on = ((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AssignmentExpression)by).LeftExpression as QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.SimpleName;
							if (on == null)
							{
								this.ReportSyntaxError(base.Token.TextRange, StringDecoder.ep(""));
								return false;
							}
							@as = by;
						}
						else
						{
							this.ReportSyntaxError(base.Token.TextRange, StringDecoder.ep(""));
							return false;
						}
					}
				}
				return true;
			}
			@as = by;
			return false;
		}

		protected virtual bool MatchImplicitlyTypedArrayCreationExpression(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression @as)
		{
			@as = null;
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression by;
			int @do = base.LookAheadToken.StartOffset;
			bool aai = base.Match(79);
			if (aai)
			{
				bool aaj = base.Match(124);
				if (aaj)
				{
					while (base.TokenIs(base.LookAheadToken, 129))
					{
						bool aal = base.Match(129);
						if (!aal)
						{
							return false;
						}
					}
					bool aam = base.Match(125);
					if (aam)
					{
						bool aan = MatchArrayInitializer(out by);
						if (aan)
						{
							QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference @if = null;
							QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference @in = null;
							foreach (QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression on in ((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCollectionInitializerExpression)by).Initializers)
							{
								@in = GetTypeReferenceOrReport(on, true);
								if (@if == null)
								{
									@if = @in;
								}
								else if (@in != null && @if.Name == StringDecoder.ep("") && @in.Name == StringDecoder.ep(""))
								{
									@if = @in;
								}
							}
							QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference aao = @if;
							if (aao == null)
							{
								this.ReportSyntaxError(base.Token.TextRange, StringDecoder.ep(""));
								return false;
							}
							@as = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCreationExpression(@if);
							((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCreationExpression)(object)@as).IsArray = true;
							((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCreationExpression)(object)@as).IsImplicitlyTyped = true;
							@as.StartOffset = @do;
							@as.EndOffset = base.Token.EndOffset;
							((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCreationExpression)(object)@as).Initializer = (QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.ObjectCollectionInitializerExpression)by;
							return true;
						}
					}
				}
			}
			return false;
		}

		protected virtual bool MatchQueryExpression(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression @as)
		{
			@as = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QueryExpression();
			@as.StartOffset = base.LookAheadToken.StartOffset;
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AstNode by;
			bool @do = MatchFromClause(out by);
			if (!@do)
			{
				return false;
			}
			((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QueryExpression)(object)@as).QueryOperators.Add(by);
			bool @if = MatchQueryBody(((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QueryExpression)(object)@as).QueryOperators);
			if (!@if)
			{
				return false;
			}
			@as.EndOffset = base.Token.EndOffset;
			return true;
		}

		protected virtual bool MatchCollectionRangeVariableDeclaration(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.CollectionRangeVariableDeclaration @as)
		{
			@as = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.CollectionRangeVariableDeclaration();
			@as.StartOffset = base.LookAheadToken.StartOffset;
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference by = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.TypeReference(StringDecoder.ep(""), new QuaneniaSoftware.SyntaxEditor.TextRange(base.LookAheadToken.StartOffset));
			bool @in = IsTypeThenToken(71);
			if (!@in && base.IsInMultiMatchSet(29, base.LookAheadToken))
			{
				bool on;
				CSharpSemanticParser aal = this;
				on = aal.MatchType(out by);
				if (!on)
				{
					return false;
				}
			}
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.QualifiedIdentifier @do;
			bool @or = MatchIdentifier(out @do);
			if (!@or)
			{
				return false;
			}
			@as.VariableDeclarator = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.VariableDeclarator(by, @do, false, true);
			bool aai = base.Match(71);
			if (!aai)
			{
				return false;
			}
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.Expression @if;
			bool aaj = MatchExpression(out @if);
			if (!aaj)
			{
				return false;
			}
			@as.Source = @if;
			@as.EndOffset = base.Token.EndOffset;
			return true;
		}

		protected virtual bool MatchFromClause(out QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.AstNode @as)
		{
			@as = new QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.FromQueryOperator();
			@as.StartOffset = base.LookAheadToken.StartOffset;
			QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.CollectionRangeVariableDeclaration by = null;
			bool @do = base.Match(25);
			if (!@do)
			{
				return false;
			}
			bool @if = MatchCollectionRangeVariableDeclaration(out by);
			if (!@if)
			{
				return false;
			}
			((QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast.FromQueryOperator)(object)@as).CollectionRangeVariableDeclarations.Add(by);
			@as.EndOffset = base.Token.EndOffset;
			return true;
		}
	}
}
