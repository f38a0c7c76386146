// Stand-in for Sgry.Azuki.Document, written from the calls of Kotoli: the text of an AzukiControl.
using System;
using System.Text.RegularExpressions;
using Sgry.Azuki.Windows;

namespace Sgry.Azuki
{
	public class Document
	{
		readonly AzukiControl _control;
		CharClass[] _charClasses = new CharClass[0];

		internal Document( AzukiControl control )
		{
			_control = control;
		}

		/// <summary>Replacing the whole text also forgets the undo history.</summary>
		public string Text
		{
			get { return _control.Text; }
			set
			{
				_control.Text = value;
				_control.ClearHistory();
			}
		}

		public bool IsDirty { get; set; }

		public int CaretIndex
		{
			get
			{
				int begin, end;
				GetSelection( out begin, out end );
				return end;
			}
		}

		public void GetSelection( out int begin, out int end )
		{
			begin = _control.SelectionStart;
			end = Math.Min( begin + _control.SelectionLength, _control.TextLength );	// Mono's SelectAll over-counts line breaks
		}

		public string GetTextInRange( int begin, int end )
		{
			return Text.Substring( begin, end - begin );
		}

		/// <summary>Puts the text in place of the selection.</summary>
		public void Replace( string text )
		{
			_control.SelectedText = text;
		}

		/// <summary>Finds the first match that lies in [begin, end).</summary>
		public SearchResult FindNext( string text, int begin, int end, bool useRegex )
		{
			string range = Text.Substring( 0, end );
			if( useRegex )
			{
				Match match = new Regex( text ).Match( range, begin );
				return match.Success ? new SearchResult( match.Index, match.Index + match.Length ) : null;
			}
			int index = range.IndexOf( text, begin, StringComparison.Ordinal );
			return (index < 0) ? null : new SearchResult( index, index + text.Length );
		}

		/// <summary>Finds the last match that lies in [begin, end).</summary>
		public SearchResult FindPrev( string text, int begin, int end, bool useRegex )
		{
			string range = Text.Substring( begin, end - begin );
			if( useRegex )
			{
				Match match = new Regex( text, RegexOptions.RightToLeft ).Match( range );
				return match.Success ? new SearchResult( begin + match.Index, begin + match.Index + match.Length ) : null;
			}
			int index = range.LastIndexOf( text, StringComparison.Ordinal );
			return (index < 0) ? null : new SearchResult( begin + index, begin + index + text.Length );
		}

		public CharClass GetCharClass( int index )
		{
			return _charClasses[index];
		}

		public void SetCharClass( int index, CharClass klass )
		{
			_charClasses[index] = klass;
		}

		internal void ResetCharClasses( int length )
		{
			_charClasses = new CharClass[length];
		}
	}
}
