using QuaneniaSoftware.SyntaxEditor.Addons.VB;

namespace App.DotNetParsing
{
	/// <summary>
	/// The Visual Basic token IDs under the name the parser's signature rules use; the IDs are those of <see cref="VBTokenID"/>.
	/// </summary>
	internal class SyntaxTokenId : VBTokenID
	{
	}
}
