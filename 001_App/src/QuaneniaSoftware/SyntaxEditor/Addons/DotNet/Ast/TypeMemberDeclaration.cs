using System;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents the base class of an AST type member declaration node (types are type members too).
	/// </summary>
	/// <remarks>
	/// The base keeps the name under context ID 1 and the attribute sections under 2; derived classes use 7 and up.
	/// </remarks>
	public abstract class TypeMemberDeclaration : AstNode {

		/// <summary>
		/// A context ID representing the <c>QualifiedIdentifier</c> name child node.
		/// </summary>
		public const byte NameContextID = 1;

		/// <summary>
		/// A context ID representing an <c>AttributeSection</c> child node.
		/// </summary>
		public const byte AttributeSectionContextID = 2;

		private string		documentation;
		private Modifiers	modifiers;

		/// <summary>
		/// Initializes a new instance of the <see cref="TypeMemberDeclaration"/> class.
		/// </summary>
		/// <param name="modifiers">The <see cref="Modifiers"/> of the declaration.</param>
		/// <param name="name">The <see cref="QualifiedIdentifier"/> name of the declaration, or <c>null</c>.</param>
		protected TypeMemberDeclaration(Modifiers modifiers, QualifiedIdentifier name) {
			this.modifiers = modifiers;
			this.Name = name;
		}

		/// <summary>
		/// Gets the access modifiers of the declaration.
		/// </summary>
		public virtual Modifiers AccessModifiers {
			get { return (modifiers & Modifiers.AccessMask); }
		}

		/// <summary>
		/// Gets the attribute sections of the declaration.
		/// </summary>
		public IAstNodeList AttributeSections {
			get { return new AstNodeListWrapper(this, AttributeSectionContextID); }
		}

		/// <summary>
		/// Gets or sets the documentation comment text of the declaration.
		/// </summary>
		public string Documentation {
			get { return documentation; }
			set { documentation = value; }
		}

		/// <summary>
		/// Gets a documentation provider for the documentation comment of the declaration.
		/// </summary>
		public DomDocumentationProvider DocumentationProvider {
			get { return new DomDocumentationProvider(documentation ?? string.Empty); }
		}

		/// <summary>
		/// Returns the text that represents the node for display purposes: its name.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage"/> in which to display.</param>
		/// <param name="detailLevel">The <see cref="DisplayTextDetailLevel"/>.</param>
		/// <returns>The text that represents the node.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			QualifiedIdentifier name = this.Name;
			return (name != null ? name.Text : base.GetDisplayText(language, detailLevel));
		}

		/// <summary>
		/// Returns the first attribute of the declaration whose type name matches the specified name
		/// (with or without the <c>Attribute</c> suffix and namespace).
		/// </summary>
		/// <param name="name">The attribute name without suffix.</param>
		/// <returns>The attribute, or <c>null</c> if there is none.</returns>
		internal Attribute FindAttribute(string name) {
			foreach (IAstNode sectionNode in this.AttributeSections) {
				AttributeSection section = sectionNode as AttributeSection;
				if (section == null)
					continue;
				foreach (IAstNode attributeNode in section.Attributes) {
					Attribute attribute = attributeNode as Attribute;
					if ((attribute != null) && (attribute.TypeReference != null) && Attribute.IsNamed(attribute.TypeReference.Name, name))
						return attribute;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets whether an attribute marks the declaration as never to be shown by the editor.
		/// </summary>
		public bool IsEditorBrowsableNever {
			get {
				Attribute attribute = this.FindAttribute("EditorBrowsable");
				if (attribute == null)
					return false;
				foreach (IAstNode argument in attribute.Arguments) {
					AttributeArgument attributeArgument = argument as AttributeArgument;
					Expression expression = (attributeArgument != null ? attributeArgument.Expression : argument as Expression);
					MemberAccess memberAccess = expression as MemberAccess;
					if ((memberAccess != null) && (memberAccess.MemberName != null) && (memberAccess.MemberName.Text == "Never"))
						return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Gets whether the declaration is an extension method or a type that holds extension methods:
		/// the parsers mark these with an extension attribute.
		/// </summary>
		public bool IsExtension {
			get {
				foreach (IAstNode sectionNode in this.AttributeSections) {
					AttributeSection section = sectionNode as AttributeSection;
					if (section == null)
						continue;
					foreach (IAstNode attributeNode in section.Attributes) {
						Attribute attribute = attributeNode as Attribute;
						if ((attribute != null) && (attribute.TypeReference != null) && Attribute.IsExtensionAttributeName(attribute.TypeReference.Name))
							return true;
					}
				}
				return false;
			}
		}

		/// <summary>
		/// Gets or sets the modifiers of the declaration.
		/// </summary>
		public Modifiers Modifiers {
			get { return modifiers; }
			set { modifiers = value; }
		}

		/// <summary>
		/// Gets or sets the name of the declaration.
		/// </summary>
		public QualifiedIdentifier Name {
			get { return this.GetChildNode(NameContextID) as QualifiedIdentifier; }
			set { this.ChildNodes.Replace(value, NameContextID); }
		}

		/// <summary>
		/// Gets the category of the node.
		/// </summary>
		public override DotNetNodeCategory NodeCategory {
			get { return DotNetNodeCategory.TypeMemberDeclaration; }
		}
	}
}
