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
			if(id <= VBTokenID.End)
			{
				switch(id)
				{
					case VBTokenID.Case:
					case VBTokenID.Catch:
					case VBTokenID.Else:
					case VBTokenID.ElseIf:
					case VBTokenID.End:
						return true;
					default:
						return false;
				}
			}
			return id == VBTokenID.Finally || id == VBTokenID.Loop || id == VBTokenID.Next;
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
				case VBTokenID.AddHandler:
				case VBTokenID.Case:
				case VBTokenID.Catch:
				case VBTokenID.Class:
				case VBTokenID.Do:
				case VBTokenID.Else:
				case VBTokenID.ElseIf:
				case VBTokenID.Enum:
				case VBTokenID.Event:
				case VBTokenID.Finally:
				case VBTokenID.For:
				case VBTokenID.Function:
				case VBTokenID.Get:
				case VBTokenID.If:
				case VBTokenID.Interface:
				case VBTokenID.Module:
				case VBTokenID.Namespace:
				case VBTokenID.Operator:
				case VBTokenID.Property:
				case VBTokenID.RaiseEvent:
				case VBTokenID.RemoveHandler:
				case VBTokenID.Select:
				case VBTokenID.Set:
				case VBTokenID.Structure:
				case VBTokenID.Sub:
				case VBTokenID.SyncLock:
				case VBTokenID.Try:
				case VBTokenID.Using:
				case VBTokenID.While:
				case VBTokenID.With:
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
			bool isReadOnly = document.IsTextRangeReadOnly(tr);

			if(isReadOnly)
				return;

			string lineText = document.GetSubstring(tr).Trim();

			if(lineText.Length == 0 || lineText == pattern)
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
				if(!stream.GoToPreviousTokenWithID(new int[] { VBTokenID.LineTerminator, VBTokenID.Colon }))
					stream.Offset = 0;
				else if(stream.PeekTokenReverse().ID == VBTokenID.LineContinuation)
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

				if(currID == VBTokenID.Whitespace || currID == VBTokenID.LineContinuation || currID == VBTokenID.LineTerminator)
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
