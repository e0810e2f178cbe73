using System;
using System.Collections;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an enumeration member declaration.
	/// </summary>
	public class EnumerationMemberDeclaration : TypeMemberDeclaration, IDomMember {
		/// <summary>
		/// Indicates the value assigned to the node when the context is queried from the parent node.
		/// </summary>
		public const byte InitializerContextID = 8;
		
		/// <summary>
		/// Initializes a new instance of the <b>EnumerationMemberDeclaration</b> node.
		/// </summary>
		/// <param name="name">The name.</param>
		public EnumerationMemberDeclaration(QualifiedIdentifier name) : base(Modifiers.Public, name) {
		}

		IDomTypeReference IDomMember.DeclaringType {
			get {
				return ParentTypeDeclaration as IDomTypeReference;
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

		bool IDomMember.IsStatic {
			get {
				return true;
			}
		}

		DomMemberType IDomMember.MemberType {
			get {
				return DomMemberType.Field;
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
				return ParentTypeDeclaration as IDomTypeReference;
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
				return 50; // Constant
			}
		}
		
		/// <summary>
		/// Gets or sets the expression that serves as the value initializer.
		/// </summary>
		/// <value>The expression that serves as the value initializer.</value>
		public Expression Initializer {
			get { return this.GetChildNode(InitializerContextID) as Expression; }
			set { this.ChildNodes.Replace(value, InitializerContextID); }
		}
		
		/// <summary>
		/// Gets the <see cref="DotNetNodeType" /> of the node.
		/// </summary>
		/// <value>The <see cref="DotNetNodeType" /> of the node.</value>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.EnumerationMemberDeclaration; }
		}
		
		/// <summary>
		/// Gets an object that can be used to quickly identify the element.
		/// </summary>
		public override string Key {
			get {
				return DomDocumentationProvider.BuildMemberDocId(this);
			}
		}
	}
}
