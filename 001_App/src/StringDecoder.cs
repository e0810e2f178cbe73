/// <summary>
/// Gives the strings that the code passes through it. The strings are kept as they are written:
/// both methods return their argument unchanged.
/// </summary>
internal static class StringDecoder
{
	/// <summary>
	/// Returns the specified string unchanged.
	/// </summary>
	/// <param name="value">The string.</param>
	/// <returns>The same string.</returns>
	public static string ep(string value)
	{
		return value;
	}

	/// <summary>
	/// Returns the specified string unchanged.
	/// </summary>
	/// <param name="value">The string.</param>
	/// <returns>The same string.</returns>
	public static string Decode(string value)
	{
		return value;
	}
}
