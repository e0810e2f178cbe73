using System;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Ast;
using QuaneniaSoftware.SyntaxEditor.Addons.DotNet.Dom;

namespace Code.Resolution {

	/// <summary>
	/// Gives the image index of a type or member from its kind and access: five images (public, internal,
	/// protected internal, protected, private) per kind.
	/// </summary>
	internal static class ImageIndexResolver {

		private const int ImagesPerKind = 5;
		private const int FirstMemberKind = 6;

		/// <summary>Gets the image index of a type.</summary>
		/// <param name="type">The kind of type.</param>
		/// <param name="modifiers">The modifiers (only the access ones are used).</param>
		public static int GetReflectionImageIndex(DomTypeType type, Modifiers modifiers) {
			int kind;
			switch (type) {
				case DomTypeType.Delegate: kind = 1; break;
				case DomTypeType.Enumeration: kind = 2; break;
				case DomTypeType.Interface: kind = 3; break;
				case DomTypeType.StandardModule: kind = 4; break;
				case DomTypeType.Structure: kind = 5; break;
				default: kind = 0; break;
			}
			return kind * ImagesPerKind + GetAccessOffset(modifiers);
		}

		/// <summary>Gets the image index of a member.</summary>
		/// <param name="memberType">The kind of member.</param>
		/// <param name="modifiers">The modifiers (only the access ones are used).</param>
		/// <param name="isExtension">Whether the member is an extension method.</param>
		public static int GetReflectionImageIndex(DomMemberType memberType, Modifiers modifiers, bool isExtension) {
			int kind;
			switch (memberType) {
				case DomMemberType.Constant: kind = 0; break;
				case DomMemberType.Field: kind = 1; break;
				case DomMemberType.Property: kind = 2; break;
				case DomMemberType.Event: kind = 3; break;
				default: kind = (isExtension ? 5 : 4); break;
			}
			return (FirstMemberKind + kind) * ImagesPerKind + GetAccessOffset(modifiers);
		}

		private static int GetAccessOffset(Modifiers modifiers) {
			bool isFamily = ((modifiers & Modifiers.Family) == Modifiers.Family);
			bool isAssembly = ((modifiers & Modifiers.Assembly) == Modifiers.Assembly);
			if ((modifiers & Modifiers.Public) == Modifiers.Public)
				return 0;
			if (isFamily && isAssembly)
				return 2;
			if (isAssembly)
				return 1;
			if (isFamily)
				return 3;
			if ((modifiers & Modifiers.Private) == Modifiers.Private)
				return 4;
			return 0;
		}
	}
}
