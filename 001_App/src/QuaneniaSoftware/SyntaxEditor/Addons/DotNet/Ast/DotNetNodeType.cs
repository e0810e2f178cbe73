namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Specifies the type of a .NET language AST node.
	/// </summary>
	public enum DotNetNodeType {

		/// <summary>A <c>AccessorDeclaration</c> node.</summary>
		AccessorDeclaration,

		/// <summary>A <c>AddressOfExpression</c> node.</summary>
		AddressOfExpression,

		/// <summary>A <c>AggregateQueryOperator</c> node.</summary>
		AggregateQueryOperator,

		/// <summary>A <c>AnonymousMethodExpression</c> node.</summary>
		AnonymousMethodExpression,

		/// <summary>A <c>ArgumentExpression</c> node.</summary>
		ArgumentExpression,

		/// <summary>A <c>ArrayEraseStatement</c> node.</summary>
		ArrayEraseStatement,

		/// <summary>A <c>ArrayRedimClause</c> node.</summary>
		ArrayRedimClause,

		/// <summary>A <c>ArrayRedimStatement</c> node.</summary>
		ArrayRedimStatement,

		/// <summary>A <c>AssignmentExpression</c> node.</summary>
		AssignmentExpression,

		/// <summary>A <c>Attribute</c> node.</summary>
		Attribute,

		/// <summary>A <c>AttributeArgument</c> node.</summary>
		AttributeArgument,

		/// <summary>A <c>AttributeSection</c> node.</summary>
		AttributeSection,

		/// <summary>A <c>BaseAccess</c> node.</summary>
		BaseAccess,

		/// <summary>A <c>BinaryExpression</c> node.</summary>
		BinaryExpression,

		/// <summary>A <c>BlockStatement</c> node.</summary>
		BlockStatement,

		/// <summary>A <c>BranchStatement</c> node.</summary>
		BranchStatement,

		/// <summary>A <c>BreakStatement</c> node.</summary>
		BreakStatement,

		/// <summary>A <c>CastExpression</c> node.</summary>
		CastExpression,

		/// <summary>A <c>CatchClause</c> node.</summary>
		CatchClause,

		/// <summary>A <c>CheckedExpression</c> node.</summary>
		CheckedExpression,

		/// <summary>A <c>CheckedStatement</c> node.</summary>
		CheckedStatement,

		/// <summary>A <c>ClassAccess</c> node.</summary>
		ClassAccess,

		/// <summary>A <c>ClassDeclaration</c> node.</summary>
		ClassDeclaration,

		/// <summary>A <c>CollectionRangeVariableDeclaration</c> node.</summary>
		CollectionRangeVariableDeclaration,

		/// <summary>A <c>Comment</c> node.</summary>
		Comment,

		/// <summary>A <c>CompilationUnit</c> node.</summary>
		CompilationUnit,

		/// <summary>A <c>ConditionalExpression</c> node.</summary>
		ConditionalExpression,

		/// <summary>A <c>ConstructorDeclaration</c> node.</summary>
		ConstructorDeclaration,

		/// <summary>A <c>ContinueStatement</c> node.</summary>
		ContinueStatement,

		/// <summary>A <c>DefaultValueExpression</c> node.</summary>
		DefaultValueExpression,

		/// <summary>A <c>DelegateDeclaration</c> node.</summary>
		DelegateDeclaration,

		/// <summary>A <c>DestructorDeclaration</c> node.</summary>
		DestructorDeclaration,

		/// <summary>A <c>DictionaryAccessExpression</c> node.</summary>
		DictionaryAccessExpression,

		/// <summary>A <c>DistinctQueryOperator</c> node.</summary>
		DistinctQueryOperator,

		/// <summary>A <c>DoStatement</c> node.</summary>
		DoStatement,

		/// <summary>A <c>ElseIfSection</c> node.</summary>
		ElseIfSection,

		/// <summary>A <c>EmptyStatement</c> node.</summary>
		EmptyStatement,

		/// <summary>A <c>EnumerationDeclaration</c> node.</summary>
		EnumerationDeclaration,

		/// <summary>A <c>EnumerationMemberDeclaration</c> node.</summary>
		EnumerationMemberDeclaration,

		/// <summary>A <c>EventDeclaration</c> node.</summary>
		EventDeclaration,

		/// <summary>A <c>EventMemberSpecifier</c> node.</summary>
		EventMemberSpecifier,

		/// <summary>A <c>ExitStatement</c> node.</summary>
		ExitStatement,

		/// <summary>A <c>ExternAliasDirective</c> node.</summary>
		ExternAliasDirective,

		/// <summary>A <c>ExternAliasDirectiveSection</c> node.</summary>
		ExternAliasDirectiveSection,

		/// <summary>A <c>FieldDeclaration</c> node.</summary>
		FieldDeclaration,

		/// <summary>A <c>FixedSizeBufferDeclaration</c> node.</summary>
		FixedSizeBufferDeclaration,

		/// <summary>A <c>FixedSizeBufferDeclarator</c> node.</summary>
		FixedSizeBufferDeclarator,

		/// <summary>A <c>FixedStatement</c> node.</summary>
		FixedStatement,

		/// <summary>A <c>ForEachStatement</c> node.</summary>
		ForEachStatement,

		/// <summary>A <c>ForStatement</c> node.</summary>
		ForStatement,

		/// <summary>A <c>FromQueryOperator</c> node.</summary>
		FromQueryOperator,

		/// <summary>A <c>GetXmlNamespaceExpression</c> node.</summary>
		GetXmlNamespaceExpression,

		/// <summary>A <c>GotoStatement</c> node.</summary>
		GotoStatement,

		/// <summary>A <c>GroupQueryOperator</c> node.</summary>
		GroupQueryOperator,

		/// <summary>A <c>IfStatement</c> node.</summary>
		IfStatement,

		/// <summary>A <c>InterfaceAccessor</c> node.</summary>
		InterfaceAccessor,

		/// <summary>A <c>InterfaceDeclaration</c> node.</summary>
		InterfaceDeclaration,

		/// <summary>A <c>InterfaceEventDeclaration</c> node.</summary>
		InterfaceEventDeclaration,

		/// <summary>A <c>InterfaceMethodDeclaration</c> node.</summary>
		InterfaceMethodDeclaration,

		/// <summary>A <c>InterfacePropertyDeclaration</c> node.</summary>
		InterfacePropertyDeclaration,

		/// <summary>A <c>InvocationExpression</c> node.</summary>
		InvocationExpression,

		/// <summary>A <c>IsTypeOfExpression</c> node.</summary>
		IsTypeOfExpression,

		/// <summary>A <c>JoinCondition</c> node.</summary>
		JoinCondition,

		/// <summary>A <c>JoinQueryOperator</c> node.</summary>
		JoinQueryOperator,

		/// <summary>A <c>LabeledStatement</c> node.</summary>
		LabeledStatement,

		/// <summary>A <c>LambdaExpression</c> node.</summary>
		LambdaExpression,

		/// <summary>A <c>LetQueryOperator</c> node.</summary>
		LetQueryOperator,

		/// <summary>A <c>LiteralExpression</c> node.</summary>
		LiteralExpression,

		/// <summary>A <c>LocalVariableDeclaration</c> node.</summary>
		LocalVariableDeclaration,

		/// <summary>A <c>LockStatement</c> node.</summary>
		LockStatement,

		/// <summary>A <c>MemberAccess</c> node.</summary>
		MemberAccess,

		/// <summary>A <c>MemberSpecifier</c> node.</summary>
		MemberSpecifier,

		/// <summary>A <c>MethodDeclaration</c> node.</summary>
		MethodDeclaration,

		/// <summary>A <c>ModifyEventHandlerStatement</c> node.</summary>
		ModifyEventHandlerStatement,

		/// <summary>A <c>NamespaceDeclaration</c> node.</summary>
		NamespaceDeclaration,

		/// <summary>A <c>ObjectCollectionInitializerExpression</c> node.</summary>
		ObjectCollectionInitializerExpression,

		/// <summary>A <c>ObjectCreationExpression</c> node.</summary>
		ObjectCreationExpression,

		/// <summary>A <c>OperatorDeclaration</c> node.</summary>
		OperatorDeclaration,

		/// <summary>A <c>OrderByQueryOperator</c> node.</summary>
		OrderByQueryOperator,

		/// <summary>A <c>Ordering</c> node.</summary>
		Ordering,

		/// <summary>A <c>ParameterDeclaration</c> node.</summary>
		ParameterDeclaration,

		/// <summary>A <c>ParenthesizedExpression</c> node.</summary>
		ParenthesizedExpression,

		/// <summary>A <c>PointerMemberAccess</c> node.</summary>
		PointerMemberAccess,

		/// <summary>A <c>PropertyDeclaration</c> node.</summary>
		PropertyDeclaration,

		/// <summary>A <c>QualifiedIdentifier</c> node.</summary>
		QualifiedIdentifier,

		/// <summary>A <c>QueryExpression</c> node.</summary>
		QueryExpression,

		/// <summary>A <c>RaiseEventStatement</c> node.</summary>
		RaiseEventStatement,

		/// <summary>A <c>ReturnStatement</c> node.</summary>
		ReturnStatement,

		/// <summary>A <c>SelectQueryOperator</c> node.</summary>
		SelectQueryOperator,

		/// <summary>A <c>SimpleName</c> node.</summary>
		SimpleName,

		/// <summary>A <c>SizeOfExpression</c> node.</summary>
		SizeOfExpression,

		/// <summary>A <c>SkipQueryOperator</c> node.</summary>
		SkipQueryOperator,

		/// <summary>A <c>SkipWhileQueryOperator</c> node.</summary>
		SkipWhileQueryOperator,

		/// <summary>A <c>StackAllocInitializer</c> node.</summary>
		StackAllocInitializer,

		/// <summary>A <c>StandardModuleDeclaration</c> node.</summary>
		StandardModuleDeclaration,

		/// <summary>A <c>StatementExpression</c> node.</summary>
		StatementExpression,

		/// <summary>A <c>StructureDeclaration</c> node.</summary>
		StructureDeclaration,

		/// <summary>A <c>SwitchLabel</c> node.</summary>
		SwitchLabel,

		/// <summary>A <c>SwitchSection</c> node.</summary>
		SwitchSection,

		/// <summary>A <c>SwitchStatement</c> node.</summary>
		SwitchStatement,

		/// <summary>A <c>TakeQueryOperator</c> node.</summary>
		TakeQueryOperator,

		/// <summary>A <c>TakeWhileQueryOperator</c> node.</summary>
		TakeWhileQueryOperator,

		/// <summary>A <c>ThisAccess</c> node.</summary>
		ThisAccess,

		/// <summary>A <c>ThrowStatement</c> node.</summary>
		ThrowStatement,

		/// <summary>A <c>TryCastExpression</c> node.</summary>
		TryCastExpression,

		/// <summary>A <c>TryStatement</c> node.</summary>
		TryStatement,

		/// <summary>A <c>TypeOfExpression</c> node.</summary>
		TypeOfExpression,

		/// <summary>A <c>TypeReference</c> node.</summary>
		TypeReference,

		/// <summary>A <c>TypeReferenceExpression</c> node.</summary>
		TypeReferenceExpression,

		/// <summary>A <c>UnaryExpression</c> node.</summary>
		UnaryExpression,

		/// <summary>A <c>UncheckedExpression</c> node.</summary>
		UncheckedExpression,

		/// <summary>A <c>UncheckedStatement</c> node.</summary>
		UncheckedStatement,

		/// <summary>A <c>UnsafeStatement</c> node.</summary>
		UnsafeStatement,

		/// <summary>A <c>UnstructuredErrorErrorStatement</c> node.</summary>
		UnstructuredErrorErrorStatement,

		/// <summary>A <c>UnstructuredErrorOnErrorStatement</c> node.</summary>
		UnstructuredErrorOnErrorStatement,

		/// <summary>A <c>UnstructuredErrorResumeNextStatement</c> node.</summary>
		UnstructuredErrorResumeNextStatement,

		/// <summary>A <c>UsingDirective</c> node.</summary>
		UsingDirective,

		/// <summary>A <c>UsingDirectiveSection</c> node.</summary>
		UsingDirectiveSection,

		/// <summary>A <c>UsingStatement</c> node.</summary>
		UsingStatement,

		/// <summary>A <c>VariableDeclarator</c> node.</summary>
		VariableDeclarator,

		/// <summary>A <c>WhereQueryOperator</c> node.</summary>
		WhereQueryOperator,

		/// <summary>A <c>WhileStatement</c> node.</summary>
		WhileStatement,

		/// <summary>A <c>WithStatement</c> node.</summary>
		WithStatement,

		/// <summary>A <c>YieldStatement</c> node.</summary>
		YieldStatement
	}
}
