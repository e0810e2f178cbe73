/*
 * Wraps one reflected type definition from a referenced assembly as a DOM type that belongs to a
 * ReflectionProjectContent. Its generic arguments, kind, documentation and member list are each
 * worked out on first use and then cached in fields. Base type, interfaces and generic arguments
 * become ReflectionTypeReference objects, while the declaring type goes back through the project
 * content, which keeps one ReflectionDomType per type. Name-based member lookups filter the cached
 * member list through ReflectionDomMember.IsMatch.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using Code.Resolution;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom.Implementation {

	/// <summary>
	/// Represents a type (non-constructed) of a referenced assembly.
	/// </summary>
	public class ReflectionDomType : DomTypeInfo {

		/// <summary>
		/// DeclaredOnly leaves out inherited members, so the list holds only what this type
		/// declares, static or instance, at any accessibility, before GetMembers filters it.
		/// </summary>
		private const BindingFlags DeclaredMembers = BindingFlags.DeclaredOnly | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		/// <summary>
		/// HasAttribute compares this string with the full name of each attribute's declaring type.
		/// </summary>
		private const string StandardModuleAttributeName = "Microsoft.VisualBasic.CompilerServices.StandardModuleAttribute";

		private ReflectionProjectContent projectContent;
		private Type type;
		/// <summary>
		/// Stays null until GenericTypeArguments is first read on a generic type.
		/// </summary>
		private IDomTypeReference[] genericTypeArguments;
		/// <summary>
		/// Filled once by the parameterless GetMembers and reused by every later lookup.
		/// </summary>
		private IDomMember[] members;
		private DomDocumentationProvider documentationProvider;
		/// <summary>
		/// Nullable so that null means the kind has not yet been worked out.
		/// </summary>
		private DomTypeType? kind;

		/// <summary>Initializes a new instance of the <see cref="ReflectionDomType"/> class.</summary>
		/// <param name="projectContent">The project content of the assembly.</param>
		/// <param name="type">The type (a definition when generic).</param>
		internal ReflectionDomType(ReflectionProjectContent projectContent, Type type) {
			this.projectContent = projectContent;
			this.type = type;
		}

		/// <summary>Gets the reflected type.</summary>
		public Type ReflectedType {
			get { return type; }
		}

		#region IDomTypeReference

		/// <inheritdoc/>
		public override string Name {
			get { return type.Name; }
		}

		/// <inheritdoc/>
		public override string FullName {
			get { return ReflectionTypeReference.GetCoreFullName(type); }
		}

		/// <inheritdoc/>
		public override string RawFullName {
			get { return this.FullName; }
		}

		/// <inheritdoc/>
		public override string Namespace {
			get { return type.Namespace; }
		}

		/// <inheritdoc/>
		public override ICollection GenericTypeArguments {
			get {
				// A non-generic type gives null, not an empty collection.
				if (!type.IsGenericType)
					return null;
				if (genericTypeArguments == null) {
					Type[] parameters = type.GetGenericArguments();
					IDomTypeReference[] references = new IDomTypeReference[parameters.Length];
					for (int index = 0; index < parameters.Length; index++)
						references[index] = new ReflectionTypeReference(parameters[index]);
					genericTypeArguments = references;
				}
				return genericTypeArguments;
			}
		}

		/// <inheritdoc/>
		public override bool IsGenericType {
			get { return type.IsGenericType; }
		}

		/// <inheritdoc/>
		public override bool IsGenericParameter {
			get { return false; }
		}

		/// <inheritdoc/>
		public override bool IsGenericTypeDefinition {
			get { return type.IsGenericTypeDefinition; }
		}

		/// <inheritdoc/>
		public override int[] ArrayRanks {
			get { return null; }
		}

		/// <inheritdoc/>
		public override int PointerLevel {
			get { return 0; }
		}

		/// <inheritdoc/>
		public override IDomType Resolve(DotNetProjectResolver projectResolver) {
			return this;
		}

		#endregion

		#region IDomType

		/// <inheritdoc/>
		public override IDomTypeReference BaseType {
			get { return (type.BaseType != null ? new ReflectionTypeReference(type.BaseType) : null); }
		}

		/// <inheritdoc/>
		public override IDomTypeReference DeclaringType {
			// GetDomType returns null when the declaring type belongs to another assembly.
			get { return (type.DeclaringType != null ? projectContent.GetDomType(type.DeclaringType) : null); }
		}

		/// <inheritdoc/>
		public override DomTypeType Type {
			get {
				if (kind == null) {
					// The order matters: enums are value types, so IsEnum must come before
					// IsValueType. The delegate test leaves out MulticastDelegate itself, which
					// falls through to Class. For example, System.Action is a Delegate and
					// System.Int32 is a Structure.
					if (type.IsEnum)
						kind = DomTypeType.Enumeration;
					else if (type.IsInterface)
						kind = DomTypeType.Interface;
					else if (typeof(MulticastDelegate).IsAssignableFrom(type) && (type != typeof(MulticastDelegate)))
						kind = DomTypeType.Delegate;
					else if (type.IsValueType)
						kind = DomTypeType.Structure;
					else if (ReflectionProjectContent.HasAttribute(type, StandardModuleAttributeName))
						kind = DomTypeType.StandardModule;
					else
						kind = DomTypeType.Class;
				}
				return kind.Value;
			}
		}

		/// <inheritdoc/>
		public override int ImageIndex {
			get { return ImageIndexResolver.GetReflectionImageIndex(this.Type, GetModifiers(type)); }
		}

		/// <inheritdoc/>
		public override bool IsEditorBrowsableNever {
			get { return ReflectionProjectContent.IsEditorBrowsableNever(type); }
		}

		/// <inheritdoc/>
		public override bool IsExtension {
			get { return type.IsDefined(typeof(ExtensionAttribute), false); }
		}

		/// <inheritdoc/>
		public override IProjectContent ProjectContent {
			get { return projectContent; }
		}

		/// <inheritdoc/>
		public override DomDocumentationProvider DocumentationProvider {
			get {
				if (documentationProvider == null)
					documentationProvider = projectContent.GetDocumentation(DomDocumentationProvider.GetTypeDocId(this)) ?? new DomDocumentationProvider(string.Empty);
				return documentationProvider;
			}
		}

		/// <inheritdoc/>
		public override IDomTypeReference[] GetInterfaces() {
			Type[] interfaces = type.GetInterfaces();
			IDomTypeReference[] references = new IDomTypeReference[interfaces.Length];
			for (int index = 0; index < interfaces.Length; index++)
				references[index] = new ReflectionTypeReference(interfaces[index]);
			return references;
		}

		/// <inheritdoc/>
		public override IDomMember GetMember(IDomType[] contextTypes, string name, DomBindingFlags flags) {
			IDomMember[] found = this.GetMembers(contextTypes, name, flags);
			// Returns the first match in the order reflection listed the members.
			return (found.Length > 0 ? found[0] : null);
		}

		/// <inheritdoc/>
		public override IDomMember[] GetMembers(IDomType[] contextTypes, string name, DomBindingFlags flags) {
			ArrayList result = new ArrayList();
			// Every entry in the cached list was built as a ReflectionDomMember in the
			// parameterless GetMembers below.
			foreach (ReflectionDomMember member in this.GetMembers()) {
				if (member.IsMatch(this, contextTypes, name, flags))
					result.Add(member);
			}
			return (IDomMember[])result.ToArray(typeof(IDomMember));
		}

		/// <inheritdoc/>
		public override IDomMember[] GetMembers() {
			if (members == null) {
				ArrayList list = new ArrayList();
				foreach (MemberInfo memberInfo in type.GetMembers(DeclaredMembers)) {
					// Methods and fields with special names are skipped, such as property and
					// event accessors and an enum's value__ field. Nested types and other member
					// kinds reach the default case and are dropped.
					switch (memberInfo.MemberType) {
						case MemberTypes.Method:
							if (((MethodInfo)memberInfo).IsSpecialName)
								continue;
							break;
						case MemberTypes.Field:
							if (((FieldInfo)memberInfo).IsSpecialName)
								continue;
							break;
						case MemberTypes.Constructor:
						case MemberTypes.Property:
						case MemberTypes.Event:
							break;
						default:
							continue;
					}
					ReflectionDomMember member = new ReflectionDomMember(projectContent, this, memberInfo);
					// Only members that are visible outside the assembly are kept.
					if (member.IsVisibleOutsideAssembly)
						list.Add(member);
				}
				members = (IDomMember[])list.ToArray(typeof(IDomMember));
			}
			return members;
		}

		#endregion

		/// <summary>Gets the access modifiers of a type.</summary>
		internal static Modifiers GetModifiers(Type type) {
			// The first test that matches wins, so a nested protected-internal type is caught
			// before the plain family test.
			if (type.IsPublic || type.IsNestedPublic)
				return Modifiers.Public;
			if (type.IsNestedFamORAssem)
				return Modifiers.Family | Modifiers.Assembly;
			if (type.IsNestedFamily)
				return Modifiers.Family;
			if (type.IsNestedPrivate)
				return Modifiers.Private;
			// Reached by top-level non-public types and by nested internal or
			// protected-and-internal types.
			return Modifiers.Assembly;
		}

		/// <summary>Returns the full name.</summary>
		public override string ToString() {
			return this.FullName;
		}
	}
}
