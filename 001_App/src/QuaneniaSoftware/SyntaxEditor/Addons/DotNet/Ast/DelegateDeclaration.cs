using QuaneniaSoftware.SyntaxEditor;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST delegate declaration node.
	/// </summary>
	public class DelegateDeclaration : TypeDeclaration {

		/// <summary>
		/// A context ID representing the <c>ReturnType</c> child node.
		/// </summary>
		public const byte ReturnTypeContextID = 11;

		/// <summary>
		/// A context ID representing a <c>Parameter</c> child node.
		/// </summary>
		public const byte ParameterContextID = 12;

		/// <summary>
		/// Initializes a new instance of the <see cref="DelegateDeclaration"/> class.
		/// </summary>
		/// <param name="modifiers">The modifiers.</param>
		/// <param name="name">The name.</param>
		public DelegateDeclaration(Modifiers modifiers, QualifiedIdentifier name) : base(modifiers, name) {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Completes the delegate after its signature has been parsed: adds the <c>Invoke</c>, <c>BeginInvoke</c> and
		/// <c>EndInvoke</c> methods that every delegate type has, with the signature of the delegate.
		/// </summary>
		public void CompleteNode() {
			if (this.Members.Count > 0)
				return;
			MethodDeclaration invoke = this.CreateMethod("Invoke", this.ReturnType);
			MethodDeclaration beginInvoke = this.CreateMethod("BeginInvoke", new TypeReference("System.IAsyncResult", TextRange.Deleted));
			foreach (IAstNode node in this.Parameters) {
				ParameterDeclaration parameter = node as ParameterDeclaration;
				if (parameter == null)
					continue;
				invoke.Parameters.Add(this.CopyParameter(parameter));
				beginInvoke.Parameters.Add(this.CopyParameter(parameter));
			}
			ParameterDeclaration callback = new ParameterDeclaration(ParameterModifiers.None, "callback");
			callback.ParameterType = new TypeReference("System.AsyncCallback", TextRange.Deleted);
			beginInvoke.Parameters.Add(callback);
			ParameterDeclaration state = new ParameterDeclaration(ParameterModifiers.None, "object");
			state.ParameterType = new TypeReference("System.Object", TextRange.Deleted);
			beginInvoke.Parameters.Add(state);
			MethodDeclaration endInvoke = this.CreateMethod("EndInvoke", this.ReturnType);
			ParameterDeclaration result = new ParameterDeclaration(ParameterModifiers.None, "result");
			result.ParameterType = new TypeReference("System.IAsyncResult", TextRange.Deleted);
			endInvoke.Parameters.Add(result);
			this.Members.Add(invoke);
			this.Members.Add(beginInvoke);
			this.Members.Add(endInvoke);
		}

		// Returns a copy of a parameter for a generated method
		private ParameterDeclaration CopyParameter(ParameterDeclaration parameter) {
			ParameterDeclaration copy = new ParameterDeclaration(parameter.Modifiers, (parameter.Name != null ? parameter.Name.Text : null));
			if (parameter.ParameterType != null)
				copy.ParameterType = parameter.ParameterType.Clone();
			return copy;
		}

		// Returns a public method without position for the generated members
		private MethodDeclaration CreateMethod(string name, TypeReference returnType) {
			MethodDeclaration method = new MethodDeclaration(Modifiers.Public, new QualifiedIdentifier(name));
			if (returnType != null)
				method.ReturnType = returnType.Clone();
			return method;
		}

		/// <summary>
		/// Returns the delegate name and parameter types.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage"/> in which to display.</param>
		/// <param name="detailLevel">The <see cref="DisplayTextDetailLevel"/>.</param>
		/// <returns>The text that represents the delegate.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			return DomMemberHelper.GetDisplayText(base.GetDisplayText(language, detailLevel), this.Parameters, this.ReturnType, language, detailLevel);
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.DelegateDeclaration; }
		}

		/// <summary>
		/// Gets the parameters.
		/// </summary>
		public IAstNodeList Parameters {
			get { return new AstNodeListWrapper(this, ParameterContextID); }
		}

		/// <summary>
		/// Gets or sets the return type.
		/// </summary>
		public TypeReference ReturnType {
			get { return this.GetChildNode(ReturnTypeContextID) as TypeReference; }
			set { this.ChildNodes.Replace(value, ReturnTypeContextID); }
		}
	}
}
