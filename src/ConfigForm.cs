/*
 * A fixed-size modal dialog for choosing one folder path, either typed in or picked with the
 * browse button. The caller sets MemoFolderPath before ShowDialog and reads it back after an OK
 * result. OK and Cancel end the dialog through their DialogResult values, so Enter and Escape work
 * as well.
 */
using System;
using System.Windows.Forms;

namespace Kotoli
{
	/// <summary>
	/// Option dialog: the memo folder
	/// </summary>
	internal class ConfigForm : Form
	{
		readonly TextBox	_memoFolderBox = new TextBox();

		public ConfigForm()
		{
			Label label = new Label();
			Button browse = new Button();
			Button ok = new Button();
			Button cancel = new Button();

			label.Text = "Memo folder:";
			label.SetBounds( 8, 12, 80, 20 );
			_memoFolderBox.SetBounds( 90, 10, 200, 20 );
			browse.Text = "...";
			browse.SetBounds( 296, 8, 32, 24 );
			browse.Click += new EventHandler( this.browse_Click );
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds( 172, 44, 75, 24 );
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds( 253, 44, 75, 24 );

			Controls.AddRange( new Control[] { label, _memoFolderBox, browse, ok, cancel } );
			AcceptButton = ok;
			CancelButton = cancel;
			ClientSize = new System.Drawing.Size( 336, 76 );
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Option";
		}

		/// <summary>
		/// This is only the box's text, and nothing here checks that the folder exists.
		/// </summary>
		public string	MemoFolderPath
		{
			get { return _memoFolderBox.Text; }
			set { _memoFolderBox.Text = value; }
		}

		private void	browse_Click( object sender, EventArgs e )
		{
			using( FolderBrowserDialog dialog = new FolderBrowserDialog() )
			{
				// The picker opens at the typed path, and cancelling it leaves the box unchanged.
				dialog.SelectedPath = MemoFolderPath;
				if( dialog.ShowDialog( this ) == DialogResult.OK )
					MemoFolderPath = dialog.SelectedPath;
			}
		}
	}
}
