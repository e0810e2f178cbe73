using System;

namespace Code.Resolution {

	/// <summary>
	/// Identifies the strings that <see cref="SR"/> provides.
	/// </summary>
	internal enum SRID {
		AcceptedTypeBooleanName,
		AcceptedTypeByteName,
		AcceptedTypeCharName,
		AcceptedTypeDateTimeName,
		AcceptedTypeDecimalName,
		AcceptedTypeDoubleName,
		AcceptedTypeInt16Name,
		AcceptedTypeInt32Name,
		AcceptedTypeInt64Name,
		AcceptedTypeSByteName,
		AcceptedTypeSingleName,
		AcceptedTypeStringName,
		AcceptedTypeUInt16Name,
		AcceptedTypeUInt32Name,
		AcceptedTypeULong64Name,
	}

	/// <summary>
	/// Provides the type names that expression resolution gives to literals and operators.
	/// </summary>
	internal static class SR {

		/// <summary>Gets the string with the specified ID.</summary>
		/// <param name="id">The string ID.</param>
		/// <returns>The string.</returns>
		internal static string GetString(SRID id) {
			switch (id) {
				case SRID.AcceptedTypeBooleanName: return typeof(bool).FullName;
				case SRID.AcceptedTypeByteName: return typeof(byte).FullName;
				case SRID.AcceptedTypeCharName: return typeof(char).FullName;
				case SRID.AcceptedTypeDateTimeName: return typeof(DateTime).FullName;
				case SRID.AcceptedTypeDecimalName: return typeof(decimal).FullName;
				case SRID.AcceptedTypeDoubleName: return typeof(double).FullName;
				case SRID.AcceptedTypeInt16Name: return typeof(short).FullName;
				case SRID.AcceptedTypeInt32Name: return typeof(int).FullName;
				case SRID.AcceptedTypeInt64Name: return typeof(long).FullName;
				case SRID.AcceptedTypeSByteName: return typeof(sbyte).FullName;
				case SRID.AcceptedTypeSingleName: return typeof(float).FullName;
				case SRID.AcceptedTypeStringName: return typeof(string).FullName;
				case SRID.AcceptedTypeUInt16Name: return typeof(ushort).FullName;
				case SRID.AcceptedTypeUInt32Name: return typeof(uint).FullName;
				case SRID.AcceptedTypeULong64Name: return typeof(ulong).FullName;
			}
			return null;
		}
	}
}
