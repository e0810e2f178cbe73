namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast {

	/// <summary>
	/// Specifies the modifiers of a declaration.
	/// </summary>
	[System.Flags]
	public enum Modifiers {

		/// <summary>No modifier.</summary>
		None = 0,

		/// <summary><c>public</c> / <c>Public</c>.</summary>
		Public = 0x1,

		/// <summary><c>internal</c> / <c>Friend</c>.</summary>
		Assembly = 0x2,

		/// <summary><c>protected</c> / <c>Protected</c>.</summary>
		Family = 0x4,

		/// <summary><c>private</c> / <c>Private</c>.</summary>
		Private = 0x8,

		/// <summary><c>abstract</c> / <c>MustInherit</c>, <c>MustOverride</c>.</summary>
		Abstract = 0x10,

		/// <summary><c>sealed</c> / <c>NotInheritable</c>, <c>NotOverridable</c>.</summary>
		Final = 0x20,

		/// <summary><c>static</c> / <c>Shared</c>.</summary>
		Static = 0x40,

		/// <summary><c>virtual</c> / <c>Overridable</c>.</summary>
		Virtual = 0x80,

		/// <summary><c>override</c> / <c>Overrides</c>.</summary>
		Override = 0x100,

		/// <summary><c>new</c> / <c>Shadows</c>.</summary>
		New = 0x200,

		/// <summary><c>readonly</c> / <c>ReadOnly</c>.</summary>
		ReadOnly = 0x400,

		/// <summary><c>volatile</c>.</summary>
		Volatile = 0x800,

		/// <summary><c>extern</c>.</summary>
		Extern = 0x1000,

		/// <summary><c>unsafe</c>.</summary>
		Unsafe = 0x2000,

		/// <summary><c>partial</c> / <c>Partial</c>.</summary>
		Partial = 0x4000,

		/// <summary><c>const</c> / <c>Const</c>.</summary>
		Const = 0x8000,

		/// <summary><c>Dim</c>.</summary>
		Dim = 0x10000,

		/// <summary><c>Default</c>.</summary>
		Default = 0x20000,

		/// <summary>A module that declares extension methods.</summary>
		ExtensionModule = 0x40000,

		/// <summary><c>Narrowing</c>.</summary>
		Narrowing = 0x80000,

		/// <summary><c>Widening</c>.</summary>
		Widening = 0x100000,

		/// <summary><c>Overloads</c>.</summary>
		Overloads = 0x200000,

		/// <summary><c>Optional</c>.</summary>
		Optional = 0x400000,

		/// <summary><c>WithEvents</c>.</summary>
		WithEvents = 0x800000,

		/// <summary><c>WriteOnly</c>.</summary>
		WriteOnly = 0x1000000,

		/// <summary><c>params</c> / <c>ParamArray</c>.</summary>
		ParameterArray = 0x2000000,

		/// <summary><c>ref</c> / <c>ByRef</c>.</summary>
		Ref = 0x4000000,

		/// <summary><c>out</c>.</summary>
		Out = 0x8000000,

		/// <summary>The access modifiers.</summary>
		AccessMask = Public | Assembly | Family | Private
	}
}
