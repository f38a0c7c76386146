/*
 * Drives the whole program through the App harness. Each test starts it on a fresh temporary memo
 * folder and opens or types a memo. It then presses keys, clicks menu items or queues answers to
 * message boxes, and checks the editor text, the selection or the file on disk. OpenMemo writes
 * m.txt and selects the tree node listed as "m", which opens it. Queued answers are used in order,
 * and a box with none queued gets Cancel.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Sgry.Azuki;
using Sgry.Azuki.Windows;
using Xunit;

namespace Kotoli.Tests
{
	/// <summary>The editor: save, the Save prompt, editing commands, find, Insert Date, highlighting.</summary>
	public class EditorTests
	{
		static App OpenMemo( string text )
		{
			App app = new App();
			app.Write( "m.txt", text );
			app.Select( "m" );
			return app;
		}

		[Fact]
		public void CtrlSAndFileSaveWriteTheMemo()
		{
			using( App app = OpenMemo( "old" ) )
			{
				// Setting the whole text marks the memo changed, and Save then writes that text.
				app.Editor.Document.Text = "by key";
				// Ctrl+S reaches Save through the key dispatch App.Press imitates: the editor
				// first, then the form's menu.
				app.Press( app.Editor, Keys.Control | Keys.S );
				Assert.Equal( "by key", File.ReadAllText( Path.Combine( app.Root, "m.txt" ) ) );
				Assert.False( app.Editor.Document.IsDirty );

				app.Editor.Document.Text = "by menu";
				app.Click( "miFileSave" );
				Assert.Equal( "by menu", File.ReadAllText( Path.Combine( app.Root, "m.txt" ) ) );
			}
		}

		[Fact]
		public void SavingWithNoMemoOpenKeepsTheTextInANewMemo()
		{
			using( App app = new App() )
			{
				// A fresh App has no memo open, so Save creates one in the selected folder. The
				// test expects that folder to be Root, and the new memo to be the only file in it.
				app.Editor.Document.Text = "unsaved";
				app.Press( app.Editor, Keys.Control | Keys.S );
				string created = Directory.GetFiles( app.Root ).Single();
				Assert.Equal( "unsaved", File.ReadAllText( created ) );
				// Creating a memo also selects it in the tree.
				Assert.Equal( created, app.Form.SelectedNodePath );
			}
		}

		[Fact]
		public void LeavingAChangedMemoForTheTreeAsksToSave()
		{
			using( App app = OpenMemo( "old" ) )
			{
				// Escape moves from the editor to the tree. With unsaved changes, that raises the
				// save prompt, and the queued Yes answers it.
				app.Editor.Focus();
				app.Editor.Document.Text = "changed";
				app.Answer( DialogResult.Yes );
				app.Press( app.Editor, Keys.Escape );
				// The longer pump gives the watcher thread time to find and answer the prompt.
				app.Pump( 600 );
				Assert.Equal( new[] { KotoliForm.SaveDialogMessage }, app.Messages );
				// The prompt must come from the window's own thread.
				Assert.False( app.BoxOffUiThread );
				Assert.Equal( "changed", File.ReadAllText( Path.Combine( app.Root, "m.txt" ) ) );
			}
		}

		[Fact]
		public void ClosingWithAChangedMemoAsksAndCancelKeepsTheWindow()
		{
			using( App app = OpenMemo( "old" ) )
			{
				app.Editor.Document.Text = "changed";
				// Cancel at the close prompt keeps the window open.
				app.Answer( DialogResult.Cancel );
				app.Form.Close();
				app.Pump();
				Assert.False( app.Form.IsDisposed );

				// The second close is answered No, so it closes without saving. The file keeps
				// "old", and exactly two prompts were seen.
				app.Answer( DialogResult.No );
				app.Click( "miFileExit" );
				Assert.True( app.Form.IsDisposed );
				Assert.Equal( "old", File.ReadAllText( Path.Combine( app.Root, "m.txt" ) ) );
				Assert.Equal( 2, app.Messages.Count );
			}
		}

		[Fact]
		public void UndoRedoCutCopyPasteAndSelectAllFromTheMenusAndContextMenu()
		{
			using( App app = OpenMemo( "" ) )
			{
				// Setting Text first starts the undo history empty. Each Replace after it is one
				// undo step.
				app.Editor.Document.Text = "";
				app.Editor.Focus();
				app.Editor.Document.Replace( "one" );
				app.Editor.Document.Replace( " two" );
				app.Click( "miEditUndo" );
				Assert.Equal( "one", app.Editor.Text );
				app.Click( "miEditRedo" );
				Assert.Equal( "one two", app.Editor.Text );
				app.Press( app.Editor, Keys.Control | Keys.Z );
				Assert.Equal( "one", app.Editor.Text );
				app.Press( app.Editor, Keys.Control | Keys.Y );
				Assert.Equal( "one two", app.Editor.Text );

				// Copies "one" (0 to 3) and pastes it at offset 7, the end: "one two" becomes "one
				// twoone".
				app.Editor.SetSelection( 0, 3 );
				app.Click( "cmCopy" );
				app.Editor.SetSelection( 7, 7 );
				app.Click( "miEditPaste" );
				Assert.Equal( "one twoone", app.Editor.Text );
				// Cutting " two" (3 to 7) leaves "oneone". Pasting it at 0 gives " twooneone", of
				// which the first seven characters are checked.
				app.Editor.SetSelection( 3, 7 );
				app.Click( "miEditCut" );
				app.Editor.SetSelection( 0, 0 );
				app.Click( "cmPaste" );
				Assert.Equal( " twoone", app.Editor.Text.Substring( 0, 7 ) );
				app.Click( "cmSelectall" );
				// Select All must select the whole text.
				Assert.Equal( app.Editor.Text, app.Field<AzukiControl>( "azukiControl" ).SelectedText );
			}
		}

		[Fact]
		public void FindNextAndPrevFromTheFindBoxKeysAndButtons()
		{
			using( App app = OpenMemo( "ab ab ab" ) )
			{
				AzukiControl findBox = app.Field<AzukiControl>( "FindBox" );
				// With "ab" selected, Ctrl+F opens the find panel seeded with the selection.
				app.Editor.SetSelection( 0, 2 );
				app.Press( app.Editor, Keys.Control | Keys.F );
				Assert.True( app.Field<Panel>( "SearchPanel" ).Visible );
				Assert.Equal( "ab", findBox.Text );		//	the selection is searched for

				// In "ab ab ab" the matches sit at 0, 3 and 6. Return goes from the selection
				// (0,2) to (3,5), and F3 goes on to (6,8). At the last match the selection stays
				// put.
				app.Press( findBox, Keys.Return );
				Assert.Equal( Tuple.Create( 3, 5 ), Selection( app ) );
				app.Press( findBox, Keys.F3 );
				Assert.Equal( Tuple.Create( 6, 8 ), Selection( app ) );
				app.Press( findBox, Keys.F3 );		//	no more: stays
				Assert.Equal( Tuple.Create( 6, 8 ), Selection( app ) );
				// Shift+Return and the Prev button search backwards, and Next searches forward
				// again.
				app.Press( findBox, Keys.Return | Keys.Shift );
				Assert.Equal( Tuple.Create( 3, 5 ), Selection( app ) );
				app.Field<Button>( "Prev" ).PerformClick();
				Assert.Equal( Tuple.Create( 0, 2 ), Selection( app ) );
				app.Field<Button>( "Next" ).PerformClick();
				Assert.Equal( Tuple.Create( 3, 5 ), Selection( app ) );

				// Escape in the find box hides the panel.
				app.Press( findBox, Keys.Escape );
				Assert.False( app.Field<Panel>( "SearchPanel" ).Visible );
			}
		}

		static Tuple<int, int> Selection( App app )
		{
			int begin, end;
			app.Editor.Document.GetSelection( out begin, out end );
			return Tuple.Create( begin, end );
		}

		[Fact]
		public void InsertDateReplacesTheSelectionByKeyAndMenus()
		{
			using( App app = OpenMemo( "[x]" ) )
			{
				// Selecting the x in "[x]" and inserting leaves just the date between the
				// brackets. It must parse as a time within a minute of now.
				app.Editor.SetSelection( 1, 2 );
				app.Press( app.Editor, Keys.Control | Keys.D1 );
				string text = app.Editor.Text;
				DateTime inserted = DateTime.Parse( text.Substring( 1, text.Length - 2 ) );
				Assert.True( Math.Abs( (DateTime.Now - inserted).TotalMinutes ) < 1 );

				// Each further insert puts another date at the caret. The expected length is three
				// dates of the first one's length plus the two brackets.
				app.Click( "miEditInsertdate" );
				app.Click( "cmInsertdate" );
				Assert.Equal( 3 * (text.Length - 2) + 2, app.Editor.Text.Length );
			}
		}

		[Fact]
		public void ReturnKeepsTheIndentAndCommentLinesAreHighlighted()
		{
			// In "text\n  // note" the first line is Normal. The indented "//" line is a comment
			// from index 5, its first blank, to the last character.
			using( App app = OpenMemo( "text\n  // note" ) )
			{
				Document doc = app.Editor.Document;
				Assert.Equal( CharClass.Normal, doc.GetCharClass( 0 ) );
				Assert.Equal( CharClass.LcCommentFg, doc.GetCharClass( 5 ) );
				Assert.Equal( CharClass.LcCommentFg, doc.GetCharClass( doc.Text.Length - 1 ) );

				app.Editor.SetSelection( doc.Text.Length, doc.Text.Length );
				// Return at the end carries the two-space indent over. The new line "  x // not"
				// does not start with "//", so its last character stays Normal.
				app.Press( app.Editor, Keys.Return );
				doc.Replace( "x // not" );
				Assert.Equal( "text\n  // note" + Environment.NewLine + "  x // not", doc.Text );
				Assert.Equal( CharClass.Normal, doc.GetCharClass( doc.Text.Length - 1 ) );
			}
		}
	}
}
