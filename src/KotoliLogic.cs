/*
 * Keeps the settings and the memo files behind the main window. It builds the form, handing it
 * itself, and loads and saves settings through the form's Ini object. It reads, writes, creates,
 * deletes and renames memos and folders on disk, then mirrors each change in the form's tree and
 * editor. The path of the open memo is the state they share: opening sets it, saving writes to it,
 * and deleting or renaming a folder holding it clears or rewrites it. An I/O or access error is
 * shown as an error alert and ends the method before it changes any state.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Kotoli
{
	/// <summary>
	/// settings kept in Kotoli.ini
	/// </summary>
	internal class KotoliConfig
	{
		public bool		WordWrap = false;
		public bool		AutoLayout = false;
		/// <summary>
		/// Stays null when the ini has no MemoFolderPath entry.
		/// </summary>
		public string	memoFolderPath = null;
	}

	/// <summary>
	/// memo files and settings behind the main window
	/// </summary>
	internal class KotoliLogic
	{
		const string	IniSection = "Kotoli";
		/// <summary>
		/// UTF-8 without a byte order mark, used both to read and to write memos.
		/// </summary>
		static readonly Encoding	MemoEncoding = new UTF8Encoding( false );

		public KotoliConfig	_config = new KotoliConfig();
		readonly KotoliForm	_form;
		string	_memoPath = null;

		public KotoliLogic()
		{
			// The form gets this object in its constructor, so the form and the logic refer to
			// each other.
			_form = new KotoliForm( this );
		}

		public KotoliForm	Form
		{
			get { return _form; }
		}

		static string	IniPath
		{
			get { return Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "Kotoli.ini" ); }
		}

		public void	LoadConfig()
		{
			// With no ini file, every Get below returns its default: both switches off and no memo
			// folder, which ends in the missing-folder warning.
			if( File.Exists( IniPath ) )
				_form._ini.Load( IniPath, Encoding.UTF8 );

			// Only the exact text "True" (bool.TrueString) turns a switch on, so "true" or "1"
			// read as off. This matches what SaveConfig writes.
			_config.WordWrap = _form._ini.Get( IniSection, "WordWrap", "False" ) == bool.TrueString;
			_config.AutoLayout = _form._ini.Get( IniSection, "AutoLayout", "False" ) == bool.TrueString;
			_config.memoFolderPath = _form._ini.Get( IniSection, "MemoFolderPath", null );
			_form.miWordWrap.Checked = _config.WordWrap;
			_form.miViewAutoLayout.Checked = _config.AutoLayout;

			// A saved folder that has since vanished stays in _config but is not shown, and a
			// warning appears instead.
			if( _config.memoFolderPath != null && Directory.Exists( _config.memoFolderPath ) )
				_form.MemoRootPath = _config.memoFolderPath;
			else
				_form.AlertWarning( KotoliForm.MemoRootNotFoundMessage );
		}

		public void	SaveConfig()
		{
			// bool.ToString gives "True" or "False", the forms LoadConfig reads back.
			_form._ini.Set( IniSection, "WordWrap", _config.WordWrap.ToString() );
			_form._ini.Set( IniSection, "AutoLayout", _config.AutoLayout.ToString() );
			_form._ini.Set( IniSection, "MemoFolderPath", _config.memoFolderPath );
			_form._ini.Save( IniPath, Encoding.UTF8 );
		}

		public void	ShowConfigForm()
		{
			using( ConfigForm dialog = new ConfigForm() )
			{
				dialog.MemoFolderPath = _config.memoFolderPath;
				// Cancel changes nothing. A path that is not an existing folder, the empty one
				// included, is refused with a warning and the old folder stays.
				if( dialog.ShowDialog( _form ) != DialogResult.OK )
					return;
				if( !Directory.Exists( dialog.MemoFolderPath ) )
				{
					_form.AlertWarning( KotoliForm.MemoRootNotFoundMessage );
					return;
				}
				// The new folder reaches Kotoli.ini only when SaveConfig runs.
				_config.memoFolderPath = dialog.MemoFolderPath;
				_form.MemoRootPath = dialog.MemoFolderPath;
			}
		}

		public void	OpenMemo( string path )
		{
			try
			{
				// IsDirty is cleared after the text is set, so a freshly opened memo counts as
				// unchanged. _memoPath is set last, so a failed read keeps the previous memo path.
				_form.Azuki.Document.Text = File.ReadAllText( path, MemoEncoding );
				_form.Azuki.Document.IsDirty = false;
				_memoPath = path;
			}
			catch( Exception ex ) when ( ex is IOException || ex is UnauthorizedAccessException )
			{
				_form.AlertError( "{0}", ex.Message );
			}
		}

		public void	SaveMemo()
		{
			if( _memoPath == null )
			{	//	no memo is open: keep the text in a new one
				// If no tree node is selected, CreateMemo returns and the text stays unsaved.
				CreateMemo( _form.Azuki.Document.Text );
				return;
			}
			try
			{
				// If the write fails, IsDirty stays set, so the change still counts as unsaved.
				File.WriteAllText( _memoPath, _form.Azuki.Document.Text, MemoEncoding );
				_form.Azuki.Document.IsDirty = false;
			}
			catch( Exception ex ) when ( ex is IOException || ex is UnauthorizedAccessException )
			{
				_form.AlertError( "{0}", ex.Message );
			}
		}

		public void	CreateMemo()
		{
			CreateMemo( "" );
		}

		/// <summary>
		/// create a memo holding the text in the selected folder and select it, which opens it
		/// </summary>
		void	CreateMemo( string text )
		{
			string folder = SelectedFolder();
			if( folder == null )
				return;

			// The name is the current time to the second, as yyyyMMdd-HHmmss. A second memo in the
			// same second gets " (2)" from UniquePath.
			string path = UniquePath( folder, DateTime.Now.ToString( "yyyyMMdd-HHmmss" ), ".txt" );
			try
			{
				File.WriteAllText( path, text, MemoEncoding );
			}
			catch( Exception ex ) when ( ex is IOException || ex is UnauthorizedAccessException )
			{
				_form.AlertError( "{0}", ex.Message );
				return;
			}
			_form.SelectedNodePath = path;
		}

		public void	CreateNewFolder()
		{
			string folder = SelectedFolder();
			if( folder == null )
				return;

			string path = UniquePath( folder, "New Folder", "" );
			try
			{
				Directory.CreateDirectory( path );
			}
			catch( Exception ex ) when ( ex is IOException || ex is UnauthorizedAccessException )
			{
				_form.AlertError( "{0}", ex.Message );
				return;
			}
			_form.SelectedNodePath = path;
			// This relies on setting SelectedNodePath having selected the new node; label editing
			// then starts on it.
			_form.BrowserView.SelectedNode.BeginEdit();
		}

		public void	DeleteNode( string path )
		{
			// The root is refused only when path equals MemoRootPath exactly.
			if( path == _form.MemoRootPath )
			{
				_form.AlertWarning( KotoliForm.MemoFolderCannotDeleteMessage );
				return;
			}

			// Path and the selected node are taken to be the same item: the prompt and the tree
			// removal use the node, while the disk delete uses path. No is the default answer.
			TreeNode node = _form.BrowserView.SelectedNode;
			DialogResult answer = _form.ShowMessageBox( string.Format( KotoliForm.ConfirmDeleteMessage, node.Text ),
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 );
			if( answer != DialogResult.Yes )
				return;

			try
			{
				// A folder is deleted with everything in it.
				if( Directory.Exists( path ) )
					Directory.Delete( path, true );
				else
					File.Delete( path );
			}
			catch( Exception ex ) when ( ex is IOException || ex is UnauthorizedAccessException )
			{
				_form.AlertError( "{0}", ex.Message );
				return;
			}

			// Parent is read before Remove, because a removed node has no parent; the parent then
			// becomes the selection.
			TreeNode parent = node.Parent;
			node.Remove();
			_form.BrowserView.SelectedNode = parent;

			// This catches both the open memo itself and any folder that contains it.
			if( _memoPath != null && IsSameOrInside( _memoPath, path ) )
			{	//	the open memo is gone
				_memoPath = null;
				_form.Azuki.Document.Text = "";
				_form.Azuki.Document.IsDirty = false;
			}
		}

		public void	RenameFolder( string path, string newName )
		{
			// Only the last part of the path changes. For example, root\a with newName b becomes
			// root\b. An unchanged name does nothing.
			string newPath = Path.Combine( Path.GetDirectoryName( path ), newName );
			if( newPath == path )
				return;
			try
			{
				Directory.Move( path, newPath );
			}
			catch( Exception ex ) when ( ex is IOException || ex is UnauthorizedAccessException || ex is ArgumentException )
			{
				_form.AlertError( "{0}", ex.Message );
				return;
			}

			TreeNode node = _form.BrowserView.SelectedNode;
			// The node's Tag holds its full path, so the tag is pointed at the new one.
			node.Tag = newPath;
			node.Collapse();	//	its children are listed anew, with the new paths, on the next expand
			// The old folder prefix is cut off by its length and the new one is put in front. For
			// example, memo root\a\m.txt, with folder root\a moved to root\b, becomes
			// root\b\m.txt.
			if( _memoPath != null && IsSameOrInside( _memoPath, path ) )
				_memoPath = newPath + _memoPath.Substring( path.Length );
		}

		public void	InsertDate()
		{
			// Puts the current date and time, in the current culture's default format, in place of
			// the selection.
			_form.Azuki.Document.Replace( DateTime.Now.ToString() );
		}

		/// <summary>
		/// the selected folder, or the selected memo's folder
		/// </summary>
		string	SelectedFolder()
		{
			string path = _form.SelectedNodePath;
			// A null path (nothing selected) passes through as null. Any path that is not an
			// existing folder is treated as a memo, and its parent folder is used.
			return (path == null || Directory.Exists( path )) ? path : Path.GetDirectoryName( path );
		}

		static string	UniquePath( string folder, string name, string extension )
		{
			// Tries name+extension, then "name (2)", "name (3)" and so on, skipping names taken by
			// a file or a folder. With "New Folder" and "New Folder (2)" present, the result is
			// "New Folder (3)".
			string path = Path.Combine( folder, name + extension );
			for( int i = 2; File.Exists( path ) || Directory.Exists( path ); i++ )
				path = Path.Combine( folder, name + " (" + i + ")" + extension );
			return path;
		}

		internal static bool	IsSameOrInside( string path, string folder )
		{
			// The appended separator keeps a sibling with the same prefix out: root\ab\m.txt is
			// not inside root\a, but root\a\m.txt is.
			return path == folder || path.StartsWith( folder + Path.DirectorySeparatorChar );
		}
	}
}
