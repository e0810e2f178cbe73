using System;

namespace QuaneniaSoftware.ComponentModel
{
	/// <summary>
	/// Marks a member whose string literals are not to be localized.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
	public sealed class NonLocalizableAttribute : Attribute
	{
	}
}
