// Stand-in for the small types of the Azuki editor library, written from the calls of Kotoli.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Sgry.Azuki
{
	/// <summary>What key bindings and hooks get: the control that runs them.</summary>
	public interface IUserInterface
	{
		Document Document { get; }
	}

	public delegate void ActionProc( IUserInterface ui );

	/// <summary>Returns true when it has handled the typed character itself.</summary>
	public delegate bool AutoIndentHook( IUserInterface ui, char ch );

	public static class AutoIndentHooks
	{
		/// <summary>On a line break, starts the new line with the leading blanks of the current one.</summary>
		public static readonly AutoIndentHook GenericHook = delegate( IUserInterface ui, char ch )
		{
			if( ch != '\n' )
				return false;
			Document doc = ui.Document;
			int begin, end;
			doc.GetSelection( out begin, out end );
			string text = doc.Text;
			int lineHead = (begin == 0) ? 0 : text.LastIndexOf( '\n', begin - 1 ) + 1;
			int indentEnd = lineHead;
			while( indentEnd < begin && (text[indentEnd] == ' ' || text[indentEnd] == '\t') )
				indentEnd++;
			doc.Replace( Environment.NewLine + text.Substring( lineHead, indentEnd - lineHead ) );
			return true;
		};
	}

	public enum CharClass
	{
		Normal,
		LcCommentFg
	}

	public enum ViewType
	{
		Proportional,
		WrappedProportional
	}

	/// <summary>Colours kept per class; the stand-in draws none of them.</summary>
	public class ColorScheme
	{
		readonly Dictionary<CharClass, Color[]> _colors = new Dictionary<CharClass, Color[]>();

		public Color BackColor { get; set; } = Color.White;

		public void SetColor( CharClass klass, Color fore, Color back )
		{
			_colors[klass] = new Color[] { fore, back };
		}
	}

	public class SearchResult
	{
		public SearchResult( int begin, int end )
		{
			Begin = begin;
			End = end;
		}

		public int Begin { get; private set; }
		public int End { get; private set; }
	}
}

namespace Sgry.Azuki.Highlighter
{
	/// <summary>Sets the class of each character of the document; run on each change of its text.</summary>
	public interface IHighlighter
	{
		void Highlight( Document doc );
	}
}
