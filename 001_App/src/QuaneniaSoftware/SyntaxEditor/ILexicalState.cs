using System;

namespace QuaneniaSoftware.SyntaxEditor
{
	/// <summary>
	/// A state of a lexer (e.g. code, or the inside of a documentation comment). A token keeps the state it was read in.
	/// </summary>
	public interface ILexicalState
	{
		/// <summary>
		/// Gets the ID of the state; 0 is the default state of a language.
		/// </summary>
		int ID { get; }
	}

	/// <summary>
	/// A lexical state identified by its ID.
	/// </summary>
	public class LexicalState : ILexicalState
	{
		private int id;

		/// <summary>
		/// Initializes a lexical state.
		/// </summary>
		/// <param name="id">The ID of the state.</param>
		public LexicalState(int id)
		{
			this.id = id;
		}

		/// <summary>
		/// Gets the ID of the state.
		/// </summary>
		public int ID
		{
			get { return this.id; }
		}
	}
}
