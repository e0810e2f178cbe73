/*
 * Wraps the reflection metadata of a referenced assembly's members and parameters as DOM members
 * and parameters. ReflectionDomMember maps the MemberInfo kind to a member kind, a return type and
 * parameters. It takes the access level and static state of a property or event from one of its
 * accessors. IsMatch applies the name, static or instance, access and filter flags in turn for
 * look-ups. Parameters and documentation are read on first access and kept in fields with read
 * flags, so a null result is also remembered. ReflectionDomParameter wraps a ParameterInfo and
 * splits by-reference parameters from output parameters.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using Code.Resolution;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom.Implementation {

	/// <summary>
	/// Represents a member of a type of a referenced assembly.
	/// </summary>
	public class ReflectionDomMember : IDomMember {

		private ReflectionProjectContent projectContent;
		private ReflectionDomType declaringType;
		private MemberInfo memberInfo;
		private IDomParameter[] parameters;
		/// <summary>
		/// Set once Parameters has run, so a null array (fields, events, plain properties) is not
		/// looked up again.
		/// </summary>
		private bool parametersRead;
		private DomDocumentationProvider documentationProvider;
		/// <summary>
		/// Set once the documentation has been asked for, so a member without documentation does
		/// not query the project content each time.
		/// </summary>
		private bool documentationRead;

		/// <summary>Initializes a new instance of the <see cref="ReflectionDomMember"/> class.</summary>
		internal ReflectionDomMember(ReflectionProjectContent projectContent, ReflectionDomType declaringType, MemberInfo memberInfo) {
			this.projectContent = projectContent;
			this.declaringType = declaringType;
			this.memberInfo = memberInfo;
		}

		/// <summary>Gets the reflected member.</summary>
		public MemberInfo MemberInfo {
			get { return memberInfo; }
		}

		/// <summary>Gets the accessor (or the method itself) whose attributes give the member's access and static state.</summary>
		private MethodBase AccessMethod {
			get {
				// A property uses its getter, or its setter when it has no getter, so a write-only
				// property still has an access level; an event uses its add accessor. Fields and
				// any other kind give null, which AccessModifiers and IsStatic handle separately.
				switch (memberInfo.MemberType) {
					case MemberTypes.Property: {
						PropertyInfo property = (PropertyInfo)memberInfo;
						return (property.GetGetMethod(true) ?? property.GetSetMethod(true));
					}
					case MemberTypes.Event:
						return ((EventInfo)memberInfo).GetAddMethod(true);
					case MemberTypes.Method:
					case MemberTypes.Constructor:
						return (MethodBase)memberInfo;
				}
				return null;
			}
		}

		/// <summary>Gets the access modifiers of the member.</summary>
		internal Modifiers AccessModifiers {
			get {
				FieldInfo fieldInfo = memberInfo as FieldInfo;
				if (fieldInfo != null) {
					if (fieldInfo.IsPublic) return Modifiers.Public;
					// Protected internal yields both Family and Assembly. Any level that is not
					// public, protected internal, protected or private (internal, or private
					// protected) falls through to Assembly.
					if (fieldInfo.IsFamilyOrAssembly) return Modifiers.Family | Modifiers.Assembly;
					if (fieldInfo.IsFamily) return Modifiers.Family;
					if (fieldInfo.IsPrivate) return Modifiers.Private;
					return Modifiers.Assembly;
				}
				MethodBase method = this.AccessMethod;
				// A member for which no accessor is found counts as private.
				if (method == null) return Modifiers.Private;
				if (method.IsPublic) return Modifiers.Public;
				if (method.IsFamilyOrAssembly) return Modifiers.Family | Modifiers.Assembly;
				if (method.IsFamily) return Modifiers.Family;
				if (method.IsPrivate) return Modifiers.Private;
				return Modifiers.Assembly;
			}
		}

		/// <summary>Gets whether code of another assembly may see the member (public or protected).</summary>
		internal bool IsVisibleOutsideAssembly {
			get {
				Modifiers modifiers = this.AccessModifiers;
				// Protected internal counts too, since its modifiers include Family.
				return ((modifiers & (Modifiers.Public | Modifiers.Family)) != 0);
			}
		}

		/// <summary>Gets whether the member is an indexer (a property with index parameters).</summary>
		internal bool IsIndexer {
			get {
				PropertyInfo property = memberInfo as PropertyInfo;
				return ((property != null) && (property.GetIndexParameters().Length > 0));
			}
		}

		/// <summary>
		/// Returns whether the member meets the binding flags and name, seen from the context type hierarchy.
		/// </summary>
		internal bool IsMatch(ReflectionDomType owner, IDomType[] contextTypes, string name, DomBindingFlags flags) {
			if (name != null) {
				// Reflection names every constructor .ctor, so a constructor also matches when the
				// name equals the owner's name passed through StripGenericArity; a constructor of
				// List`1 is then found by the name List.
				bool ignoreCase = ((flags & DomBindingFlags.IgnoreCase) == DomBindingFlags.IgnoreCase);
				bool isConstructor = (memberInfo.MemberType == MemberTypes.Constructor);
				if ((string.Compare(this.Name, name, ignoreCase) != 0) &&
					!(isConstructor && (string.Compare(DotNetProjectResolver.StripGenericArity(owner.Name), name, ignoreCase) == 0)))
					return false;
			}
			bool wantsStatic = ((flags & DomBindingFlags.Static) == DomBindingFlags.Static);
			bool wantsInstance = ((flags & DomBindingFlags.Instance) == DomBindingFlags.Instance);
			// Static and Instance filter only when exactly one of them is set; with both or
			// neither, every member passes this step. With Static alone, an instance member is
			// rejected.
			if (wantsStatic != wantsInstance) {
				if (this.IsStatic ? !wantsStatic : !wantsInstance)
					return false;
			}
			Modifiers access = this.AccessModifiers;
			// A non-public member, private and internal included, passes only when AllAccessTypes
			// is set and the context is in the family. That holds when ContextIsTargetFamily is
			// set or when the owner's full name appears in the context hierarchy.
			if ((access & Modifiers.Public) != Modifiers.Public) {
				// Protected members only from the family of the type
				bool isFamily = ((flags & DomBindingFlags.ContextIsTargetFamily) == DomBindingFlags.ContextIsTargetFamily);
				if (!isFamily && (contextTypes != null)) {
					foreach (IDomType contextType in contextTypes) {
						if ((contextType != null) && (contextType.FullName == owner.FullName)) {
							isFamily = true;
							break;
						}
					}
				}
				if (!isFamily || ((flags & DomBindingFlags.AllAccessTypes) != DomBindingFlags.AllAccessTypes))
					return false;
			}
			// Each of the remaining flags rejects on its own. OnlyIndexers and ExcludeIndexers
			// together reject every member.
			if (((flags & DomBindingFlags.ExcludeEditorBrowsableNever) == DomBindingFlags.ExcludeEditorBrowsableNever) && this.IsEditorBrowsableNever)
				return false;
			if (((flags & DomBindingFlags.ExtensionMethod) == DomBindingFlags.ExtensionMethod) && !this.IsExtension)
				return false;
			if (((flags & DomBindingFlags.OnlyIndexers) == DomBindingFlags.OnlyIndexers) && !this.IsIndexer)
				return false;
			if (((flags & DomBindingFlags.ExcludeIndexers) == DomBindingFlags.ExcludeIndexers) && this.IsIndexer)
				return false;
			return true;
		}

		#region IDomMember

		/// <inheritdoc/>
		public string Name {
			get { return memberInfo.Name; }
		}

		/// <inheritdoc/>
		public DomMemberType MemberType {
			get {
				// A literal (const) field is a Constant and a static constructor is a
				// ClassConstructor. Any kind not listed, methods included, is reported as Method.
				switch (memberInfo.MemberType) {
					case MemberTypes.Field:
						return (((FieldInfo)memberInfo).IsLiteral ? DomMemberType.Constant : DomMemberType.Field);
					case MemberTypes.Property:
						return DomMemberType.Property;
					case MemberTypes.Event:
						return DomMemberType.Event;
					case MemberTypes.Constructor:
						return (((ConstructorInfo)memberInfo).IsStatic ? DomMemberType.ClassConstructor : DomMemberType.Constructor);
				}
				return DomMemberType.Method;
			}
		}

		/// <inheritdoc/>
		public IDomTypeReference DeclaringType {
			get { return declaringType; }
		}

		/// <summary>Gets the return type; the declaring type for a constructor.</summary>
		public IDomTypeReference ReturnType {
			get {
				switch (memberInfo.MemberType) {
					case MemberTypes.Field:
						return new ReflectionTypeReference(((FieldInfo)memberInfo).FieldType);
					case MemberTypes.Property:
						return new ReflectionTypeReference(((PropertyInfo)memberInfo).PropertyType);
					case MemberTypes.Event:
						return new ReflectionTypeReference(((EventInfo)memberInfo).EventHandlerType);
					case MemberTypes.Method:
						return new ReflectionTypeReference(((MethodInfo)memberInfo).ReturnType);
					case MemberTypes.Constructor:
						return new ReflectionTypeReference(declaringType.ReflectedType);
				}
				return null;
			}
		}

		/// <summary>Gets the parameters (the index parameters of an indexer); <c>null</c> for fields, events and plain properties.</summary>
		public IDomParameter[] Parameters {
			get {
				// Methods and constructors give their parameters and indexers give their index
				// parameters; all other kinds leave the array null.
				if (!parametersRead) {
					ParameterInfo[] infos = null;
					MethodBase method = memberInfo as MethodBase;
					if (method != null)
						infos = method.GetParameters();
					else if (this.IsIndexer)
						infos = ((PropertyInfo)memberInfo).GetIndexParameters();
					// A member with no parameters gets an empty array, not null, so null means the
					// member kind has no parameter list.
					if (infos != null) {
						parameters = new IDomParameter[infos.Length];
						for (int index = 0; index < infos.Length; index++)
							parameters[index] = new ReflectionDomParameter(infos[index]);
					}
					parametersRead = true;
				}
				return parameters;
			}
		}

		/// <inheritdoc/>
		public ICollection GenericTypeArguments {
			get {
				MethodInfo method = memberInfo as MethodInfo;
				// Non-generic methods and every non-method give null. GetGenericArguments gives
				// the type parameters of a definition or the bound types of a constructed method,
				// each wrapped as a reference.
				if ((method == null) || !method.IsGenericMethod)
					return null;
				Type[] arguments = method.GetGenericArguments();
				IDomTypeReference[] references = new IDomTypeReference[arguments.Length];
				for (int index = 0; index < arguments.Length; index++)
					references[index] = new ReflectionTypeReference(arguments[index]);
				return references;
			}
		}

		/// <inheritdoc/>
		public bool IsGenericMethod {
			get { return ((memberInfo is MethodInfo) && ((MethodInfo)memberInfo).IsGenericMethod); }
		}

		/// <inheritdoc/>
		public bool IsGenericMethodDefinition {
			get { return ((memberInfo is MethodInfo) && ((MethodInfo)memberInfo).IsGenericMethodDefinition); }
		}

		/// <inheritdoc/>
		public bool IsStatic {
			get {
				FieldInfo fieldInfo = memberInfo as FieldInfo;
				if (fieldInfo != null)
					return fieldInfo.IsStatic;
				MethodBase method = this.AccessMethod;
				return ((method != null) && method.IsStatic);
			}
		}

		/// <inheritdoc/>
		public bool IsExtension {
			// Only methods can be extensions; the attribute is checked on the method itself and
			// not on inherited declarations.
			get { return ((memberInfo is MethodInfo) && memberInfo.IsDefined(typeof(ExtensionAttribute), false)); }
		}

		/// <inheritdoc/>
		public bool IsEditorBrowsableNever {
			get { return ReflectionProjectContent.IsEditorBrowsableNever(memberInfo); }
		}

		/// <inheritdoc/>
		public int ImageIndex {
			get { return ImageIndexResolver.GetReflectionImageIndex(this.MemberType, this.AccessModifiers, this.IsExtension); }
		}

		/// <summary>Gets the documentation from the metadata cache of the assembly, or <c>null</c>.</summary>
		public DomDocumentationProvider DocumentationProvider {
			get {
				if (!documentationRead) {
					// The documentation id is built from this member, and the result is cached
					// even when the project content returns null.
					documentationProvider = projectContent.GetDocumentation(DomDocumentationProvider.BuildMemberDocId(this));
					documentationRead = true;
				}
				return documentationProvider;
			}
		}

		#endregion

		/// <summary>Returns the member name.</summary>
		public override string ToString() {
			return declaringType.FullName + "." + this.Name;
		}
	}

	/// <summary>
	/// Represents a parameter of a member of a referenced assembly.
	/// </summary>
	public class ReflectionDomParameter : IDomParameter {

		private ParameterInfo parameterInfo;

		/// <summary>Initializes a new instance of the <see cref="ReflectionDomParameter"/> class.</summary>
		internal ReflectionDomParameter(ParameterInfo parameterInfo) {
			this.parameterInfo = parameterInfo;
		}

		/// <inheritdoc/>
		public string Name {
			get { return parameterInfo.Name; }
		}

		/// <inheritdoc/>
		public IDomTypeReference ParameterType {
			get { return new ReflectionTypeReference(parameterInfo.ParameterType); }
		}

		/// <inheritdoc/>
		public bool IsByReference {
			// Reflection gives both ref and out parameters a by-reference type, so IsOut tells
			// them apart. For out int, IsOutput is true and IsByReference is false.
			get { return (parameterInfo.ParameterType.IsByRef && !parameterInfo.IsOut); }
		}

		/// <inheritdoc/>
		public bool IsOutput {
			get { return (parameterInfo.ParameterType.IsByRef && parameterInfo.IsOut); }
		}
	}
}
