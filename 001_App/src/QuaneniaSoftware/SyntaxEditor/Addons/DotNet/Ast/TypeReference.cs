using System;
using System.Collections;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Represents an AST type reference node (a type name as written, with its type arguments, array ranks and pointer level).
	/// A type reference also stands for a type parameter where <see cref="IsGenericParameter"/> is set.
	/// </summary>
	public class TypeReference : AstNode, IDomTypeReference {

		/// <summary>
		/// A context ID representing a generic type argument child node.
		/// </summary>
		public const byte GenericTypeArgumentContextID = 5;

		/// <summary>
		/// A context ID representing an <c>AttributeSection</c> child node.
		/// </summary>
		public const byte AttributeSectionContextID = 6;

		/// <summary>
		/// A context ID representing a generic type parameter constraint child node.
		/// </summary>
		public const byte GenericTypeParameterConstraintContextID = 7;

		private int[]	arrayRanks;
		private bool	hasGenericParameterDefaultConstructorConstraint;
		private bool	hasGenericParameterNotNullableValueTypeConstraint;
		private bool	hasGenericParameterReferenceTypeConstraint;
		private bool	isGenericParameter;
		private string	name;
		private int		pointerLevel;

		/// <summary>
		/// Initializes a new instance of the <see cref="TypeReference"/> class.
		/// </summary>
		/// <param name="name">The type name.</param>
		/// <param name="textRange">The <see cref="TextRange"/> of the node.</param>
		public TypeReference(string name, TextRange textRange) : base(textRange) {
			this.name = name;
		}

		/////////////////////////////////////////////////////////////////////////////////////////////////////
		// INTERFACE IMPLEMENTATION
		/////////////////////////////////////////////////////////////////////////////////////////////////////

		ICollection IDomTypeReference.GenericTypeArguments {
			get { return this.GenericTypeArguments; }
		}

		/////////////////////////////////////////////////////////////////////////////////////////////////////
		// PUBLIC
		/////////////////////////////////////////////////////////////////////////////////////////////////////

		/// <inheritdoc/>
		protected override void AcceptCore(AstVisitor visitor) {
			if (visitor.OnVisiting(this) && (this.ChildNodeCount > 0))
				AcceptChildren(visitor, this.ChildNodes);
			visitor.OnVisited(this);
		}

		/// <summary>
		/// Gets or sets the array ranks (the number of dimensions of each array level), or <c>null</c> if the type is no array.
		/// </summary>
		public int[] ArrayRanks {
			get { return arrayRanks; }
			set { arrayRanks = value; }
		}

		/// <summary>
		/// Gets the attribute sections of the type reference (of a type parameter).
		/// </summary>
		public IAstNodeList AttributeSections {
			get { return new AstNodeListWrapper(this, AttributeSectionContextID); }
		}

		/// <summary>
		/// Returns a copy of the type reference with copies of its type arguments and constraints; the copy has no parent.
		/// </summary>
		/// <returns>The copy.</returns>
		public TypeReference Clone() {
			TypeReference clone = new TypeReference(name, this.TextRange);
			clone.arrayRanks = (arrayRanks != null ? (int[])arrayRanks.Clone() : null);
			clone.pointerLevel = pointerLevel;
			clone.isGenericParameter = isGenericParameter;
			clone.hasGenericParameterDefaultConstructorConstraint = hasGenericParameterDefaultConstructorConstraint;
			clone.hasGenericParameterNotNullableValueTypeConstraint = hasGenericParameterNotNullableValueTypeConstraint;
			clone.hasGenericParameterReferenceTypeConstraint = hasGenericParameterReferenceTypeConstraint;
			foreach (IAstNode node in this.GenericTypeArguments) {
				TypeReference typeArgument = node as TypeReference;
				clone.GenericTypeArguments.Add(typeArgument != null ? typeArgument.Clone() : node);
			}
			foreach (IAstNode node in this.GenericTypeParameterConstraints) {
				TypeReference constraint = node as TypeReference;
				clone.GenericTypeParameterConstraints.Add(constraint != null ? constraint.Clone() : node);
			}
			return clone;
		}

		/// <summary>
		/// Gets the full name: the name, with a <c>`</c> and the number of type arguments for generic types, and the array and pointer suffixes.
		/// </summary>
		public string FullName {
			get { return (name != null ? this.NameWithArity + this.Suffix : null); }
		}

		/// <summary>
		/// Gets the generic type arguments.
		/// </summary>
		public IAstNodeList GenericTypeArguments {
			get { return new AstNodeListWrapper(this, GenericTypeArgumentContextID); }
		}

		/// <summary>
		/// Gets the type constraints of a type parameter.
		/// </summary>
		public IAstNodeList GenericTypeParameterConstraints {
			get { return new AstNodeListWrapper(this, GenericTypeParameterConstraintContextID); }
		}

		/// <summary>
		/// Returns the text that represents the node for display purposes: the type as written in the language.
		/// </summary>
		/// <param name="language">The <see cref="DotNetLanguage"/> in which to display.</param>
		/// <param name="detailLevel">The <see cref="DisplayTextDetailLevel"/>.</param>
		/// <returns>The text that represents the node.</returns>
		public override string GetDisplayText(DotNetLanguage language, DisplayTextDetailLevel detailLevel) {
			System.Text.StringBuilder builder = new System.Text.StringBuilder(name ?? string.Empty);
			if (this.GenericTypeArguments.Count > 0) {
				builder.Append(language == DotNetLanguage.VB ? "(Of " : "<");
				int index = 0;
				foreach (IAstNode node in this.GenericTypeArguments) {
					if (index++ > 0)
						builder.Append(", ");
					AstNode typeArgument = node as AstNode;
					if (typeArgument != null)
						builder.Append(typeArgument.GetDisplayText(language, detailLevel));
				}
				builder.Append(language == DotNetLanguage.VB ? ")" : ">");
			}
			builder.Append(this.GetSuffix(language));
			return builder.ToString();
		}

		/// <summary>
		/// Gets or sets whether a type parameter has the <c>new()</c> constraint.
		/// </summary>
		public bool HasGenericParameterDefaultConstructorConstraint {
			get { return hasGenericParameterDefaultConstructorConstraint; }
			set { hasGenericParameterDefaultConstructorConstraint = value; }
		}

		/// <summary>
		/// Gets or sets whether a type parameter has the <c>struct</c> constraint.
		/// </summary>
		public bool HasGenericParameterNotNullableValueTypeConstraint {
			get { return hasGenericParameterNotNullableValueTypeConstraint; }
			set { hasGenericParameterNotNullableValueTypeConstraint = value; }
		}

		/// <summary>
		/// Gets or sets whether a type parameter has the <c>class</c> constraint.
		/// </summary>
		public bool HasGenericParameterReferenceTypeConstraint {
			get { return hasGenericParameterReferenceTypeConstraint; }
			set { hasGenericParameterReferenceTypeConstraint = value; }
		}

		/// <summary>
		/// Gets or sets whether the type reference stands for a type parameter.
		/// </summary>
		public bool IsGenericParameter {
			get { return isGenericParameter; }
			set { isGenericParameter = value; }
		}

		/// <summary>
		/// Gets whether the type reference has type arguments.
		/// </summary>
		public bool IsGenericType {
			get { return (this.GenericTypeArguments.Count > 0); }
		}

		/// <summary>
		/// Gets whether the type reference is an open generic type (all of its type arguments are type parameters).
		/// </summary>
		public bool IsGenericTypeDefinition {
			get {
				IAstNodeList typeArguments = this.GenericTypeArguments;
				if (typeArguments.Count == 0)
					return false;
				foreach (IAstNode node in typeArguments) {
					TypeReference typeArgument = node as TypeReference;
					if ((typeArgument == null) || (!typeArgument.IsGenericParameter))
						return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Gets or sets the type name as written.
		/// </summary>
		public string Name {
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Gets the namespace part of the name (the text before the last dot).
		/// </summary>
		public string Namespace {
			get {
				if (name == null)
					return null;
				int index = name.LastIndexOf('.');
				return (index > 0 ? name.Substring(0, index) : string.Empty);
			}
		}

		/// <summary>
		/// Gets the syntax node type.
		/// </summary>
		public override DotNetNodeType NodeType {
			get { return DotNetNodeType.TypeReference; }
		}

		/// <summary>
		/// Gets or sets the pointer level (the number of <c>*</c>).
		/// </summary>
		public int PointerLevel {
			get { return pointerLevel; }
			set { pointerLevel = value; }
		}

		/// <summary>
		/// Gets the name as written (without type arguments, array or pointer suffixes).
		/// </summary>
		public string RawFullName {
			get { return name; }
		}

		// Returns the name with a ` and the number of type arguments for generic types
		private string NameWithArity {
			get {
				if (name == null)
					return null;
				int count = this.GenericTypeArguments.Count;
				if ((count > 0) && (name.IndexOf('`') == -1))
					return name + "`" + count;
				return name;
			}
		}

		/// <summary>
		/// Resolves the referenced type with the usings, aliases and containing type of the place where the reference stands.
		/// </summary>
		/// <param name="projectResolver">The <see cref="DotNetProjectResolver"/> to search.</param>
		/// <returns>The type, or <c>null</c> if it is not found (type parameters are not resolved).</returns>
		public IDomType Resolve(DotNetProjectResolver projectResolver) {
			return (projectResolver != null ? projectResolver.ResolveTypeReferenceName(this) : null);
		}

		// Returns the array and pointer suffix of the type
		private string Suffix {
			get { return this.GetSuffix(DotNetLanguage.CSharp); }
		}

		private string GetSuffix(DotNetLanguage language) {
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			for (int level = 0; level < pointerLevel; level++)
				builder.Append('*');
			if (arrayRanks != null) {
				foreach (int rank in arrayRanks) {
					builder.Append(language == DotNetLanguage.VB ? '(' : '[');
					builder.Append(',', Math.Max(0, rank - 1));
					builder.Append(language == DotNetLanguage.VB ? ')' : ']');
				}
			}
			return builder.ToString();
		}
	}
}
