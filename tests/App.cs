using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Keys = System.Windows.Forms.Keys;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

namespace Kotoli.Tests
{
	/// <summary>
	/// The program as Program.Main joins it, shown under Xvfb, with a memo folder of its own.
	/// Message boxes and dialogs are answered from a queue by a watcher thread, so none can hang a test.
	/// </summary>
	sealed class App : IDisposable
	{
		public static readonly string IniPath = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "Kotoli.ini" );
		public readonly string Root = Path.Combine( Path.GetTempPath(), "kotoli-" + Guid.NewGuid().ToString( "N" ) );
		public readonly List<string> Messages = new List<string>();
		public readonly KotoliLogic Logic;
		public readonly KotoliForm Form;
		readonly Queue<Action<Form>> _answers = new Queue<Action<Form>>();
		readonly Thread _watcher;
		volatile bool _done;
		/// <summary>Set when a message box was shown from a thread other than the window's.</summary>
		public volatile bool BoxOffUiThread;

		public App( bool writeIni = true )
		{
			Directory.CreateDirectory( Root );
			if( writeIni )
				File.WriteAllText( IniPath, "[Kotoli]\nMemoFolderPath=" + Root + "\n" );
			_watcher = new Thread( Watch ) { IsBackground = true };
			_watcher.Start();
			Logic = new KotoliLogic();
			Form = Logic.Form;
			Form.Show();
			Form.Activate();
			Pump();
		}

		public TreeView Tree { get { return Form.BrowserView; } }
		public Sgry.Azuki.Windows.AzukiControl Editor { get { return Form.Azuki; } }

		public T Field<T>( string name )
		{
			return (T)typeof(KotoliForm).GetField( name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance ).GetValue( Form );
		}

		public void Click( string menuItem )
		{
			Field<MenuItem>( menuItem ).PerformClick();
			Pump();
		}

		/// <summary>
		/// A key press as WinForms dispatches it: ProcessCmdKey from the control up to the form's menu,
		/// then, when nothing took it, KeyDown (the form previews it).
		/// </summary>
		public void Press( Control control, Keys keys )
		{
			Message msg = Message.Create( control.Handle, 0x100 /*WM_KEYDOWN*/, IntPtr.Zero, IntPtr.Zero );
			object[] args = { msg, keys };
			if( !(bool)Invoke( control, "ProcessCmdKey", args ) )
				Invoke( control, "OnKeyDown", new KeyEventArgs( keys ) );
			Pump();
		}

		static object Invoke( Control control, string method, params object[] args )
		{
			return typeof(Control).GetMethod( method, BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( control, args );
		}

		/// <summary>Answers the next message box or dialog.</summary>
		public void Answer( DialogResult result )
		{
			Answer( f => f.DialogResult = result );
		}

		public void Answer( Action<Form> answer )
		{
			lock( _answers )
				_answers.Enqueue( answer );
		}

		public void Pump( int milliseconds = 150 )
		{
			DateTime end = DateTime.Now.AddMilliseconds( milliseconds );
			while( DateTime.Now < end )
			{
				Application.DoEvents();
				Thread.Sleep( 10 );
			}
		}

		public TreeNode Node( params string[] names )
		{
			TreeNode node = Tree.Nodes[0];
			foreach( string name in names )
			{
				node.Expand();
				Pump( 20 );
				node = Find( node.Nodes, name );
			}
			return node;
		}

		static TreeNode Find( TreeNodeCollection nodes, string name )
		{
			foreach( TreeNode n in nodes )
				if( n.Text == name )
					return n;
			return null;
		}

		/// <summary>Ends a label edit of the selected node with the label as the user typed it.</summary>
		public void Rename( string label )
		{
			TreeNode node = Tree.SelectedNode;
			NodeLabelEditEventArgs args = new NodeLabelEditEventArgs( node, label );
			typeof(TreeView).GetMethod( "OnAfterLabelEdit", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( Tree, new object[] { args } );
			if( !args.CancelEdit )
				node.Text = label;
			Pump();
		}

		public void Select( params string[] names )
		{
			Tree.SelectedNode = Node( names );
			Pump();
		}

		public string Write( string relativePath, string text )
		{
			string path = Path.Combine( Root, relativePath );
			Directory.CreateDirectory( Path.GetDirectoryName( path ) );
			File.WriteAllText( path, text );
			return path;
		}

		void Watch()
		{
			while( !_done )
			{
				Thread.Sleep( 50 );
				foreach( Form f in Application.OpenForms )
				{
					if( f == Form || !f.Visible || !f.Modal )
						continue;
					FieldInfo text = f.GetType().GetField( "msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance );
					Action<Form> answer;
					lock( _answers )
						answer = (_answers.Count > 0) ? _answers.Dequeue() : ( x => x.DialogResult = DialogResult.Cancel );
					lock( Messages )
						Messages.Add( text != null ? (string)text.GetValue( f ) : f.Text );
					FieldInfo creator = typeof(Control).GetField( "creator_thread", BindingFlags.NonPublic | BindingFlags.Instance );
					if( creator.GetValue( f ) != creator.GetValue( Form ) )
						BoxOffUiThread = true;
					answer( f );
					break;
				}
			}
		}

		public void Dispose()
		{
			if( !Form.IsDisposed )
			{
				Editor.Document.IsDirty = false;
				Form.Close();
				Pump();
			}
			_done = true;
			_watcher.Join();
			File.Delete( IniPath );
			Directory.Delete( Root, true );
		}
	}
}
