/*
 * Each test builds its own App around a KotoliForm, writes memo files under the App's root folder,
 * then drives the tree by selecting nodes, clicking named menu items or buttons and pressing keys.
 * Nodes are addressed by folder names and memo names without their extension, so "sub", "m" is the
 * file sub/m.txt. Results are checked against the file system, the tree nodes, the editor document
 * and the list of messages the App collects.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Kotoli.Tests
{
	/// <summary>The memo folder tree: start, Option dialog, listing, and the file and folder jobs.</summary>
	public class MemoTreeTests
	{
		[Fact]
		public void StartShowsTheMemoFolderWithFoldersFirstThenMemosSorted()
		{
			using( App app = new App() )
			{
				app.Write( "b.txt", "" );
				app.Write( "A.txt", "" );
				app.Write( "notes.md", "" );
				app.Write( "zeta/x.txt", "" );
				app.Write( "alpha/y.txt", "" );

				Assert.Equal( app.Root, app.Form.MemoRootPath );
				Assert.Empty( app.Messages );
				// The root's children are read only after it is expanded and pending window
				// messages are pumped.
				app.Node().Expand();
				app.Pump();
				// Folders come first, alpha before zeta, then memos with their extension dropped;
				// notes.md is written but does not appear in the listing.
				Assert.Equal( new[] { "alpha", "zeta", "A", "b" }, app.Node().Nodes.Cast<TreeNode>().Select( n => n.Text ) );
			}
		}

		[Fact]
		public void StartWithoutMemoFolderWarnsAndOptionDialogSetsOnlyAnExistingFolder()
		{
			// With no ini file and writeIni false, the app starts without any memo folder set.
			File.Delete( App.IniPath );
			using( App app = new App( writeIni: false ) )
			{
				Assert.Equal( new[] { KotoliForm.MemoRootNotFoundMessage }, app.Messages );
				Assert.Null( app.Form.MemoRootPath );

				// A folder that does not exist is refused, so the root stays null and the
				// not-found warning is shown again.
				app.Answer( f => { ((ConfigForm)f).MemoFolderPath = Path.Combine( app.Root, "missing" ); f.DialogResult = DialogResult.OK; } );
				app.Click( "miToolOption" );
				Assert.Null( app.Form.MemoRootPath );
				Assert.Equal( KotoliForm.MemoRootNotFoundMessage, app.Messages.Last() );

				app.Answer( f => { ((ConfigForm)f).MemoFolderPath = app.Root; f.DialogResult = DialogResult.OK; } );
				app.Click( "miToolOption" );
				Assert.Equal( app.Root, app.Form.MemoRootPath );
				// An accepted folder is stored both on the form and in the logic's config.
				Assert.Equal( app.Root, app.Logic._config.memoFolderPath );
			}
		}

		[Fact]
		public void SelectingAMemoOpensItAndAMissingOneIsReported()
		{
			using( App app = new App() )
			{
				app.Write( "sub/m.txt", "first\nsecond" );
				// Write returns the full path, which is kept so the file can be deleted behind the
				// tree's back.
				string gone = app.Write( "sub/gone.txt", "" );
				app.Select( "sub", "m" );
				Assert.Equal( "first\nsecond", app.Editor.Document.Text );
				Assert.False( app.Editor.Document.IsDirty );
				Assert.Empty( app.Messages );

				File.Delete( gone );
				app.Select( "sub", "gone" );
				app.Pump();
				// The vanished memo gives exactly one message, and the previously opened text
				// stays in the editor.
				Assert.Single( app.Messages );
				Assert.Equal( "first\nsecond", app.Editor.Document.Text );
			}
		}

		[Fact]
		public void NewMemoIsCreatedInTheSelectedMemosFolderAndOpened()
		{
			using( App app = new App() )
			{
				app.Write( "sub/m.txt", "old" );
				app.Select( "sub", "m" );
				// Ctrl+N in the tree creates a new memo next to the selected one, in sub.
				app.Press( app.Tree, Keys.Control | Keys.N );

				// The new memo is found as the only file in sub other than m.txt.
				string created = Directory.GetFiles( Path.Combine( app.Root, "sub" ) ).Single( p => !p.EndsWith( "m.txt" ) );
				Assert.EndsWith( ".txt", created );
				Assert.Equal( created, app.Form.SelectedNodePath );
				Assert.Equal( "", app.Editor.Document.Text );
			}
		}

		[Fact]
		public void NewFolderIsNamedByTheUserThroughRenameAndBadNamesAreRefused()
		{
			using( App app = new App() )
			{
				app.Write( "sub/m.txt", "" );
				// Select with no names selects the memo folder itself, so "New Folder" is made
				// directly under the root.
				app.Select();
				app.Click( "miFileNewFolder" );
				string created = Path.Combine( app.Root, "New Folder" );
				Assert.True( Directory.Exists( created ) );
				Assert.Equal( created, app.Form.SelectedNodePath );

				app.Select( "sub", "m" );
				app.Press( app.Tree, Keys.F2 );	//	a memo is not renamed
				Assert.False( app.Tree.SelectedNode.IsEditing );
				app.Select( "sub" );
				// An empty name is refused with a message, and the folder keeps its name.
				app.Rename( "" );
				Assert.Equal( new[] { KotoliForm.InvalidDirectoryNameMessage }, app.Messages );
				app.Rename( "renamed" );
				Assert.True( File.Exists( Path.Combine( app.Root, "renamed", "m.txt" ) ) );
				Assert.Equal( Path.Combine( app.Root, "renamed" ), app.Form.SelectedNodePath );
				// The renamed folder's child nodes carry the new path in their Tag.
				Assert.Equal( Path.Combine( app.Root, "renamed", "m.txt" ), app.Node( "renamed", "m" ).Tag );
			}
		}

		[Fact]
		public void RenamingTheOpenMemosFolderKeepsSavingToIt()
		{
			using( App app = new App() )
			{
				app.Write( "sub/m.txt", "" );
				app.Select( "sub", "m" );
				// The memo stays open in the editor while its folder is selected and renamed.
				app.Select( "sub" );
				app.Rename( "renamed" );
				app.Editor.Document.Text = "saved";
				app.Click( "miFileSave" );
				Assert.Equal( "saved", File.ReadAllText( Path.Combine( app.Root, "renamed", "m.txt" ) ) );
			}
		}

		[Fact]
		public void DeleteAsksFirstAndTheMemoFolderIsRefused()
		{
			using( App app = new App() )
			{
				app.Write( "sub/m.txt", "text" );
				app.Select( "sub", "m" );
				app.Select( "sub" );
				// Answering No to the delete question leaves the folder in place.
				app.Answer( DialogResult.No );
				app.Press( app.Tree, Keys.Delete );
				Assert.True( Directory.Exists( Path.Combine( app.Root, "sub" ) ) );

				app.Answer( DialogResult.Yes );
				app.Click( "bvDeleteNode" );
				Assert.False( Directory.Exists( Path.Combine( app.Root, "sub" ) ) );
				Assert.Equal( app.Root, app.Form.SelectedNodePath );
				Assert.Equal( "", app.Editor.Document.Text );	//	the open memo went with it

				// The memo folder itself cannot be deleted.
				app.Press( app.Tree, Keys.Delete );
				Assert.True( Directory.Exists( app.Root ) );
				Assert.Equal( KotoliForm.MemoFolderCannotDeleteMessage, app.Messages.Last() );
				// Three messages: the two delete questions and the refusal.
				Assert.Equal( 3, app.Messages.Count );
			}
		}

		[Fact]
		public void CopyAndCutMemosAndFoldersIntoAnotherFolder()
		{
			using( App app = new App() )
			{
				app.Write( "sub/m.txt", "m" );
				app.Write( "sub/deep/d.txt", "d" );
				app.Write( "other/o.txt", "o" );
				app.Select( "sub" );
				// Ctrl+C copies the whole folder, including its deep subfolder.
				app.Press( app.Tree, Keys.Control | Keys.C );
				app.Select( "other" );	//	collapsed
				app.Click( "bvPaste" );
				Assert.Equal( "d", File.ReadAllText( Path.Combine( app.Root, "other", "sub", "deep", "d.txt" ) ) );
				// The pasted copy becomes the selected node, even though the target folder was
				// collapsed.
				Assert.Equal( Path.Combine( app.Root, "other", "sub" ), app.Form.SelectedNodePath );

				app.Select( "sub" );
				app.Click( "bvCopy" );
				app.Select( "sub", "deep" );	//	a folder is not copied into itself
				app.Click( "bvPaste" );
				Assert.False( Directory.Exists( Path.Combine( app.Root, "sub", "deep", "sub" ) ) );
				// Pasting sub into sub/deep creates nothing, and the refusal is the only message
				// so far.
				Assert.Equal( new[] { KotoliForm.InvalidSelectionMessage }, app.Messages );

				app.Select( "sub", "m" );
				app.Click( "bvCut" );
				app.Select();
				// A cut memo pasted at the root is moved, not copied.
				app.Press( app.Tree, Keys.Control | Keys.V );
				Assert.False( File.Exists( Path.Combine( app.Root, "sub", "m.txt" ) ) );
				Assert.Equal( Path.Combine( app.Root, "m.txt" ), app.Form.SelectedNodePath );
				// The moved memo stays open, and its old node is gone from the tree.
				Assert.Equal( "m", app.Editor.Document.Text );
				Assert.Null( app.Node( "sub", "m" ) );
			}
		}
	}
}
