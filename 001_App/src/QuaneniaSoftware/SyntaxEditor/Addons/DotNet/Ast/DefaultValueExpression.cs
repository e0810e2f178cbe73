using System;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST default value expression node.
	/// </summary>
	/// <clsCompliant>true</clsCompliant>
	public class DefaultValueExpression : Expression {

		/// <summary>
		/// Initializes a new instance of the <see cref="DefaultValueExpression"/> class.
		/// </summary>
		/// <param name="returnType">The <see cref="TypeReference"/>.</param>
		/// <param name="position">A <c>TextRange</c> that delimits the node.</param>
		public DefaultValueExpression(TypeReference returnType, TextRange position) : base(position) {
			ReturnType = returnType;
		}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			bool childVisit = visitor.OnVisiting(this);

			if (childVisit)
				if (this.ChildNodeCount > 0)
					AcceptChildren(visitor, this.ChildNodes);

			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		/// <value>A <see cref="DotNetNodeType"/> instance.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.DefaultValueExpression; }
		}

		/// <summary>
		/// Gets the default value expression return type.
		/// </summary>
		/// <value>The <see cref="TypeReference"/> return type of the expression.</value>
		public TypeReference ReturnType { 
			get { return this.GetChildNode(DefaultValueExpression.ReturnTypeContextID) as TypeReference; }
			set { this.ChildNodes.Replace(value, DefaultValueExpression.ReturnTypeContextID); }
		}
		
		/// <summary>
		/// A context ID representing the <c>TypeReference</c> child node.
		/// </summary>
		public const byte ReturnTypeContextID = 6;
	}
}
