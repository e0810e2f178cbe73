using System;

namespace QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom {

	/// <summary>
	/// Specifies which members and types a look-up returns.
	/// </summary>
	[Flags]
	public enum DomBindingFlags {
		/// <summary>No flags.</summary>
		None = 0x0,
		/// <summary>No filter.</summary>
		Default = 0x0,
		/// <summary>Static members are included.</summary>
		Static = 0x1,
		/// <summary>Instance members are included.</summary>
		Instance = 0x2,
		/// <summary>Public members are included.</summary>
		Public = 0x4,
		/// <summary>Members of every access level that the context may reach are included.</summary>
		AllAccessTypes = 0x8,
		/// <summary>Names are compared without case.</summary>
		IgnoreCase = 0x10,
		/// <summary>Only members declared by the type itself are included.</summary>
		DeclaredOnly = 0x20,
		/// <summary>Nested types are excluded.</summary>
		ExcludeNestedTypes = 0x40,
		/// <summary>Members marked as never browsable in the editor are excluded.</summary>
		ExcludeEditorBrowsableNever = 0x80,
		/// <summary>Members marked as never browsable in the editor are excluded.</summary>
		ExcludeEditorNeverBrowsable = ExcludeEditorBrowsableNever,
		/// <summary>Only extension methods are included.</summary>
		ExtensionMethod = 0x100,
		/// <summary>Only indexers are included.</summary>
		OnlyIndexers = 0x200,
		/// <summary>Indexers are excluded.</summary>
		ExcludeIndexers = 0x400,
		/// <summary>The context type is in the family of the target type (protected members are included).</summary>
		ContextIsTargetFamily = 0x800,
	}
}
