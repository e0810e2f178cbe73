using System;
using System.Windows.Forms;
using QuaneniaSoftware.SyntaxEditor;
using QuaneniaSoftware.SyntaxEditor.Addons.VB;
namespace App.DotNetParsing
{
	/// <summary> 
	/// Defines editor utility methods
	/// </summary>
	internal class TabStopHelper
	{
		/// <summary>
		/// Gets whether the token is a right tab trigger
		/// </summary>
		/// <param name="id">The token id to check</param>
		/// <returns>True if token is a right tab trigger</returns>
		private static bool IsRightTab(int id)
		{
			if(id <= 85)
			{
				switch(id)
				{
					case 49:
					case 50:
					case 83:
					case 84:
					case 85:
						return true;
					default:
						return false;
				}
			}
			return id == 93 || id == 120 || id == 132;
		}

		/// <summary>
		/// Gets whether the token is a left tab trigger
		/// </summary>
		/// <param name="id">The token id to check</param>
		/// <returns>True if token is a left tab trigger</returns>
		private static bool IsLeftTab(int id)
		{
			switch(id)
			{
				case 38:
				case 49:
				case 50:
				case 59:
				case 80:
				case 83:
				case 84:
				case 87:
				case 90:
				case 93:
				case 94:
				case 96:
				case 97:
				case 104:
				case 111:
				case 124:
				case 129:
				case 140:
				case 151:
				case 154:
				case 158:
				case 162:
				case 163:
				case 172:
				case 173:
				case 174:
				case 179:
				case 186:
				case 190:
				case 192:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Adjusts the tab stop level of the line at the offset
		/// </summary>
		/// <param name="document">The document to reference for</param>
		/// <param name="offset">The current offset in the doc.</param>
		/// <param name="pattern">The pattern to compare to (if one exists at this point!)</param>
		internal static void AdjustTabStopLevel(Document document, int offset, string pattern)
		{
			if(offset <= 0)
				return;

			int i = document.Lines.IndexOf(offset);
			TextRange tr = new TextRange(document.Lines[i].StartOffset, offset);
			bool s = document.IsTextRangeReadOnly(tr);

			if(s)
				return;

			string str = document.GetSubstring(tr).Trim();

			if(str.Length == 0 || str == pattern)
			{
				int nextStop = CalculateTabStopLevel(document, offset - pattern.Length);

				if(document.Lines[i].TabStopLevel != nextStop)
					document.Lines[i].TabStopLevel = nextStop;
			}
		}


		/// <summary>
		/// Calculates the next/previous tab stop using data from the current document
		/// </summary>
		/// <param name="document">The document to examine</param>
		/// <param name="offset">The offset of the line to calculate for</param>
		/// <returns>The calculated tab stop level</returns>
		internal static int CalculateTabStopLevel(Document document, int offset)
		{
			TextStream stream = document.GetTextStream(offset);
			int currentBackIndex = stream.DocumentLineIndex;

			if(currentBackIndex <= 0)
				return 0;

			if(!stream.IsAtTokenStart)
				stream.GoToCurrentTokenStart();

			int tabLevel = document.Lines[currentBackIndex - 1].TabStopLevel;
			bool closesBlock = IsRightTab(stream.Token.ID);

			// Look backward until we find a valid command start
			int lastToken = stream.Offset;
			while(stream.Offset > 0)
			{
				if(!stream.GoToPreviousTokenWithID(new int[] { 5, 207 }))
					stream.Offset = 0;
				else if(stream.PeekTokenReverse().ID == 198)
					continue; // the line is continued: its command starts on a line before

				int previousStop = stream.Offset;
				int commandOffset;
				bool rightHit, leftHit;
				if(GetXTabLevel(stream, lastToken, out commandOffset, out rightHit, out leftHit))
				{
					int lineLevel = document.Lines[document.Lines.IndexOf(commandOffset)].TabStopLevel;
					int trailAdj = leftHit?1:0;
					tabLevel = lineLevel + trailAdj;
					break;
				}

				stream.Offset = previousStop;
				lastToken = previousStop;
			}
			return Math.Max(0, tabLevel - (closesBlock?1:0));
		}

		/// <summary>
		/// Looks for the first command token before the given offset
		/// </summary>
		/// <param name="stream">The stream positioned before the command</param>
		/// <param name="limit">The offset at which to stop looking</param>
		/// <param name="backIndex">The offset of the found token</param>
		/// <param name="rightHit">Whether the found token is a right tab trigger</param>
		/// <param name="leftHit">Whether the found token is a left tab trigger</param>
		/// <returns>True on success; False if unable to find a command token</returns>
		private static bool GetXTabLevel(TextStream stream, int limit, out int backIndex, out bool rightHit, out bool leftHit)
		{
			backIndex = stream.Offset;
			rightHit = false;
			leftHit = false;

			if(stream.Offset > 0)
				stream.ReadToken();

			while(stream.Offset < limit)
			{
				int currID = stream.Token.ID;

				if(currID == 4 || currID == 198 || currID == 5)
				{
					stream.ReadToken();
					continue;
				}

				if(NativeTypes.IsKeyword(stream.Token.ID))
				{
					if(NativeTypes.IsModifier(stream.Token.ID))
					{
						stream.ReadToken();
						continue;
					}
					rightHit = IsRightTab(stream.Token.ID);
					leftHit = IsLeftTab(stream.Token.ID);
				}

				backIndex = stream.Offset;
				return true;
			}

			return false;
		}

	}
}
