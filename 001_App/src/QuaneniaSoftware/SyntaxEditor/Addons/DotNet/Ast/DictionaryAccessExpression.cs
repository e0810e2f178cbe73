using System;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST dictionary access expression node.
	/// </summary>
	/// <clsCompliant>true</clsCompliant>
	public class DictionaryAccessExpression : ChildExpressionExpression {

		/// <summary>
		/// Initializes a new instance of the <see cref="DictionaryAccessExpression"/> class.
		/// </summary>
		/// <param name="parent">The <see cref="Expression"/> denoting the left side of the expression.</param>
		/// <param name="key">A <see cref="QualifiedIdentifier"/> denoting the dictionary key.</param>
		/// <param name="position">A <c>TextRange</c> that delimits the node.</param>
		public DictionaryAccessExpression(Expression parent, QualifiedIdentifier key, TextRange position) : base(parent, position)
		{
			DictionaryKey = key;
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
		/// Gets or sets the dictionary key.
		/// </summary>
		/// <value>The dictionary key.</value>
		public QualifiedIdentifier DictionaryKey {
			get { return this.GetChildNode(DictionaryAccessExpression.DictionaryKeyContextID) as QualifiedIdentifier; }
			set { this.ChildNodes.Replace(value, DictionaryAccessExpression.DictionaryKeyContextID); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		/// <value>A <c>DotNetNodeType</c> value.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.DictionaryAccessExpression; }
		}

		/// <summary>
		/// A context ID representing the <c>QualifiedIdentifier</c> dictionary key child node.
		/// </summary>
		public const byte DictionaryKeyContextID = 7;
	}
}
