using System;
using System.Collections;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;
using Code.Resolution;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast
{

	/// <summary>
	/// Represents an event declaration.
	/// </summary>
	public class EventDeclaration : TypeMemberDeclaration, IDomMember
	{
		/// <summary>
		/// Indicates the value assigned to the node when the context is queried from the parent node.
		/// </summary>
		public const byte EventTypeContextID			= 8;

		/// <summary>
		/// Indicates the value assigned to the node when the context is queried from the parent node.
		/// </summary>
		public const byte ImplementedMemberContextID	= 9;

		/// <summary>
		/// Indicates the value assigned to the node when the context is queried from the parent node.
		/// </summary>
		public const byte AddAccessorContextID			= 10;

		/// <summary>
		/// Indicates the value assigned to the node when the context is queried from the parent node.
		/// </summary>
		public const byte RemoveAccessorContextID		= 11;

		/// <summary>
		/// Indicates the value assigned to the node when the context is queried from the parent node.
		/// </summary>
		public const byte RaiseEventAccessorContextID	= 12;

		/// <summary>
		/// Indicates the value assigned to the node when the context is queried from the parent node.
		/// </summary>
		public const byte ParameterContextID			= 13;

		/// <summary>
		/// Initializes a new instance of the <b>EventDeclaration</b> node.
		/// </summary>
		/// <param name="modifiers">The modifiers.</param>
		/// <param name="name">The name.</param>
		public EventDeclaration(Modifiers modifiers, QualifiedIdentifier name) : base(modifiers, name) {
		}

		IDomTypeReference IDomMember.DeclaringType {
			get {
				return this.ParentTypeDeclaration as IDomTypeReference;
			}
		}

		ICollection IDomMember.GenericTypeArguments {
			get {
				return null;
			}
		}

		bool IDomMember.IsGenericMethod {
			get {
				return false;
			}
		}

		bool IDomMember.IsGenericMethodDefinition {
			get {
				return false;
			}
		}

		DomMemberType IDomMember.MemberType {
			get {
				return DomMemberType.Event;
			}
		}

		string IDomMember.Name {
			get {
				QualifiedIdentifier name = this.Name;
				if (name != null)
					return name.Text;
				return null;
			}
		}

		IDomParameter[] IDomMember.Parameters {
			get {
				return null;
			}
		}

		IDomTypeReference IDomMember.ReturnType {
			get {
				return this.EventType as IDomTypeReference;
			}
		}

		/// <summary>
		/// Accepts and performs processing on a node visitor.
		/// </summary>
		/// <param name="visitor">The object visiting the node.</param>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this)) {
				if (this.ChildNodeCount > 0)
					AcceptChildren(visitor, this.ChildNodes);
			}
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the event type.
		/// </summary>
		/// <value>The event type.</value>
		public TypeReference EventType {
			get { return this.GetChildNode(EventTypeContextID) as TypeReference; }
			set { this.ChildNodes.Replace(value, EventTypeContextID); }
		}

		/// <summary>
		/// Returns the text associated with the current node for display purposes.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage" /> that should be used for highlighting purposes.</param>
		/// <param name="detailLevel">A <see cref="DisplayTextDetailLevel" /> indicating which level of detail to display.</param>
		/// <returns>The text associated with the current node for display purposes.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			QualifiedIdentifier name = this.Name;
			if (name != null)
				return name.Text;
#if PUBLISH
			return "?";
#else
			return "<error>";
#endif
		}

		/// <summary>
		/// Gets the index of the image in an associated list of images that should be displayed for the node.
		/// Nodes in an outlining region may use this to display an icon for an outline entry in an outlining
		/// display element.
		/// </summary>
		/// <value>The index of the image in an associated list of images that should be displayed for the node.</value>
		public override int ImageIndex {
			get {
				return ImageIndexResolver.GetReflectionImageIndex(DomMemberType.Event, this.AccessModifiers, this.IsExtension);
			}
		}
		
		/// <summary>
		/// Gets the list of node implement members.
		/// </summary>
		/// <value>An <see cref="IAstNodeList" /> containing the list of node implement members.</value>
		public IAstNodeList ImplementedMembers {
			get { return new AstNodeListWrapper(this, ImplementedMemberContextID); }
		}

		/// <summary>
		/// Gets a value indicating whether the member is a static member.
		/// </summary>
		/// <value>
		/// <c>true</c> if the member is static; otherwise, <c>false</c>.
		/// </value>
		public bool IsStatic {
			get { return (this.Modifiers & Modifiers.Static) == Modifiers.Static; }
		}

		/// <summary>
		/// Gets an object that can be used to quickly identify the element.
		/// </summary>
		public override string Key {
			get {
				return DomDocumentationProvider.BuildMemberDocId(this);
			}
		}
		
		/// <summary>
		/// Gets the <see cref="DotNetNodeType" /> of the node.
		/// </summary>
		/// <value>The <see cref="DotNetNodeType" /> of the node.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.EventDeclaration; }
		}
		
		/// <summary>
		/// Gets the list of node parameters.
		/// </summary>
		/// <value>An <see cref="IAstNodeList" /> containing the list of node parameters.</value>
		public IAstNodeList Parameters {
			get { return new AstNodeListWrapper(this, ParameterContextID); }
		}

		/// <summary>
		/// Gets or sets the raise event accessor.
		/// </summary>
		/// <value>The raise event accessor.</value>
		public AccessorDeclaration RaiseEventAccessor {
			get { return this.GetChildNode(RaiseEventAccessorContextID) as AccessorDeclaration; }
			set { this.ChildNodes.Replace(value, RaiseEventAccessorContextID); }
		}

		/// <summary>
		/// Gets or sets the add accessor.
		/// </summary>
		/// <value>The add accessor.</value>
		public AccessorDeclaration AddAccessor {
			get { return this.GetChildNode(AddAccessorContextID) as AccessorDeclaration; }
			set { this.ChildNodes.Replace(value, AddAccessorContextID); }
		}

		/// <summary>
		/// Gets or sets the remove accessor.
		/// </summary>
		/// <value>The remove accessor.</value>
		public AccessorDeclaration RemoveAccessor {
			get { return this.GetChildNode(RemoveAccessorContextID) as AccessorDeclaration; }
			set { this.ChildNodes.Replace(value, RemoveAccessorContextID); }
		}
	}
}
