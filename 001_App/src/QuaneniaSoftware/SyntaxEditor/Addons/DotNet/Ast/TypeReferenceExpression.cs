using System;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {
    /// <summary>
    /// Represents a reference to a type as an expression.
    /// </summary>
    public class TypeReferenceExpression : Expression {
        // IDs
        /// <summary>Identifies the TypeReference context for the dictionary of child nodes.</summary>
        public const byte TypeReferenceContextID = 6;

        /// <summary>
        /// Initializes a new instance of the <see cref="TypeReferenceExpression"/> class.
        /// </summary>
        /// <param name="typeReference">The referenced type.</param>
        public TypeReferenceExpression(TypeReference typeReference) : base(typeReference.TextRange) {
            TypeReference = typeReference;
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && ChildNodeCount > 0)
				AcceptChildren(visitor, ChildNodes);
			visitor.OnVisited(this);
		}

		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.TypeReferenceExpression; }
		}
        
        /// <summary>
        /// Gets or sets the TypeReference.
        /// </summary>
        public TypeReference TypeReference {
			get { return GetChildNode(TypeReferenceContextID) as TypeReference; }
			set { ChildNodes.Replace(value, TypeReferenceContextID); }
		}

    }

}
