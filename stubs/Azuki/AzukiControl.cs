// Stand-in for Sgry.Azuki.Windows.AzukiControl, written from the calls of Kotoli: a multiline TextBox
// with key bindings, an undo history of its own, auto-indent and a highlighter run on each change.
// It is no renderer: the drawing switches below are only kept (but for the scroll bar), and no colours are drawn.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Sgry.Azuki.Highlighter;

namespace Sgry.Azuki.Windows
{
	public class AzukiControl : TextBox, IUserInterface
	{
		readonly Dictionary<Keys, ActionProc> _keyBinds = new Dictionary<Keys, ActionProc>();
		readonly Stack<string> _undoHistory = new Stack<string>();
		readonly Stack<string> _redoHistory = new Stack<string>();
		string _lastText = "";
		bool _isRestoring;

		public AzukiControl()
		{
			Multiline = true;
			AcceptsReturn = true;
			AcceptsTab = true;
			WordWrap = false;
			HideSelection = false;
			ShowsHScrollBar = true;
			Document = new Document( this );
			ColorScheme = new ColorScheme();
			SetKeyBind( Keys.Z | Keys.Control, delegate { Undo(); } );
			SetKeyBind( Keys.Y | Keys.Control, delegate { Redo(); } );
		}

		public Document Document { get; private set; }
		public ColorScheme ColorScheme { get; set; }
		public IHighlighter Highlighter { get; set; }
		public AutoIndentHook AutoIndentHook { get; set; }

		public bool ShowsLineNumber { get; set; }
		public bool ShowsHRuler { get; set; }
		public bool ShowsDirtBar { get; set; }
		public bool HighlightsCurrentLine { get; set; }
		public int ViewWidth { get; set; }

		public Version Version
		{
			get { return typeof(AzukiControl).Assembly.GetName().Version; }
		}

		public bool ShowsHScrollBar
		{
			get { return ScrollBars == ScrollBars.Both; }
			set { ScrollBars = value ? ScrollBars.Both : ScrollBars.Vertical; }
		}

		public ViewType ViewType
		{
			get { return WordWrap ? ViewType.WrappedProportional : ViewType.Proportional; }
			set { WordWrap = (value == ViewType.WrappedProportional); }
		}

		public void SetKeyBind( Keys keyData, ActionProc action )
		{
			_keyBinds[keyData] = action;
		}

		public void SetSelection( int begin, int end )
		{
			Select( Math.Min( begin, end ), Math.Abs( end - begin ) );
		}

		public new void Undo()
		{
			if( 0 < _undoHistory.Count )
				Restore( _undoHistory.Pop(), _redoHistory );
		}

		public void Redo()
		{
			if( 0 < _redoHistory.Count )
				Restore( _redoHistory.Pop(), _undoHistory );
		}

		void Restore( string text, Stack<string> otherHistory )
		{
			string current = Text;
			int changed = 0;
			while( changed < text.Length && changed < current.Length && text[changed] == current[changed] )
				changed++;
			otherHistory.Push( current );
			_isRestoring = true;
			Text = text;
			_isRestoring = false;
			Select( changed, 0 );
		}

		internal void ClearHistory()
		{
			_undoHistory.Clear();
			_redoHistory.Clear();
		}

		protected override void OnTextChanged( EventArgs e )
		{
			if( !_isRestoring )
			{
				_undoHistory.Push( _lastText );
				_redoHistory.Clear();
			}
			_lastText = Text;
			Document.IsDirty = true;
			Document.ResetCharClasses( _lastText.Length );
			if( Highlighter != null )
				Highlighter.Highlight( Document );
			base.OnTextChanged( e );
		}

		protected override bool ProcessCmdKey( ref Message msg, Keys keyData )
		{
			ActionProc action;
			if( _keyBinds.TryGetValue( keyData, out action ) )
			{
				action( this );
				return true;
			}
			if( keyData == Keys.Return && AcceptsReturn && AutoIndentHook != null && AutoIndentHook( this, '\n' ) )
				return true;
			return base.ProcessCmdKey( ref msg, keyData );
		}
	}
}
