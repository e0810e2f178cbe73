using System.Collections;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;
using Code.Resolution;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST interface event declaration node.
	/// </summary>
	public class InterfaceEventDeclaration : TypeMemberDeclaration, IDomMember {

		/// <summary>
		/// A context ID representing the <c>EventType</c> child node.
		/// </summary>
		public const byte EventTypeContextID = 7;

		/// <summary>
		/// A context ID representing a <c>Parameter</c> child node.
		/// </summary>
		public const byte ParameterContextID = 8;

		/// <summary>
		/// Initializes a new instance of the <see cref="InterfaceEventDeclaration"/> class.
		/// </summary>
		/// <param name="modifiers">The modifiers.</param>
		/// <param name="name">The name.</param>
		public InterfaceEventDeclaration(Modifiers modifiers, QualifiedIdentifier name) : base(modifiers, name) {}

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the event (delegate) type.
		/// </summary>
		public TypeReference EventType {
			get { return this.GetChildNode(EventTypeContextID) as TypeReference; }
			set { this.ChildNodes.Replace(value, EventTypeContextID); }
		}

		IDomTypeReference IDomMember.DeclaringType {
			get { return this.ParentTypeDeclaration; }
		}

		ICollection IDomMember.GenericTypeArguments {
			get { return null; }
		}

		bool IDomMember.IsGenericMethod {
			get { return false; }
		}

		bool IDomMember.IsGenericMethodDefinition {
			get { return false; }
		}

		DomMemberType IDomMember.MemberType {
			get { return DomMemberType.Event; }
		}

		string IDomMember.Name {
			get { return (this.Name != null ? this.Name.Text : null); }
		}

		IDomParameter[] IDomMember.Parameters {
			get { return null; }
		}

		IDomTypeReference IDomMember.ReturnType {
			get { return this.EventType; }
		}

		/// <summary>
		/// Gets the index of the image that represents the member.
		/// </summary>
		public override int ImageIndex {
			get { return ImageIndexResolver.GetReflectionImageIndex(DomMemberType.Event, this.AccessModifiers, this.IsExtension); }
		}

		/// <summary>
		/// Gets whether the member is static.
		/// </summary>
		public bool IsStatic {
			get { return false; }
		}

		/// <summary>
		/// Gets a key that identifies the member (its documentation ID).
		/// </summary>
		public override string Key {
			get { return DomDocumentationProvider.BuildMemberDocId(this); }
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.InterfaceEventDeclaration; }
		}

		/// <summary>
		/// Gets the parameters (Visual Basic).
		/// </summary>
		public IAstNodeList Parameters {
			get { return new AstNodeListWrapper(this, ParameterContextID); }
		}
	}
}
