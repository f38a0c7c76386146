/*
 * Drives the view menu and editor shortcuts, then checks the tree's dock and visibility, the Azuki
 * editor's view settings and the logic's config. Other tests check that settings survive an exit
 * and a fresh KotoliLogic, that the menu and labels are Japanese under a ja-JP UI culture, and
 * that About shows one message.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Sgry.Azuki;
using Xunit;

namespace Kotoli.Tests
{
	/// <summary>The view switches, settings, Japanese texts, About and Exit.</summary>
	public class WindowTests
	{
		[Fact]
		public void ViewMenuAndKeysSwitchWrapLayoutScreenLineNumbersAndRuler()
		{
			using( App app = new App() )
			{
				// Turning word wrap on also switches the editor to the wrapped proportional view.
				app.Click( "miWordWrap" );
				Assert.Equal( ViewType.WrappedProportional, app.Editor.ViewType );
				Assert.True( app.Editor.WordWrap );
				app.Click( "miWordWrap" );
				Assert.False( app.Editor.WordWrap );

				app.Click( "miToggleLayout" );
				Assert.Equal( DockStyle.Top, app.Tree.Dock );
				app.Click( "miViewAutoLayout" );
				Assert.True( app.Field<MenuItem>( "miViewAutoLayout" ).Checked );
				// With auto layout on, a wide and short window makes the layout dock the tree to
				// the left once messages are pumped.
				app.Form.Size = new System.Drawing.Size( 600, 300 );
				app.Pump();
				Assert.Equal( DockStyle.Left, app.Tree.Dock );
				// Toggling the layout by hand docks the tree back to the top and turns auto layout
				// off in the config.
				app.Click( "miToggleLayout" );		//	ends auto layout
				Assert.Equal( DockStyle.Top, app.Tree.Dock );
				Assert.False( app.Logic._config.AutoLayout );

				app.Click( "miToggleScreen" );
				Assert.False( app.Tree.Visible );
				// Ctrl+T in the editor shows the hidden tree again.
				app.Press( app.Editor, Keys.Control | Keys.T );
				Assert.True( app.Tree.Visible );

				app.Press( app.Editor, Keys.Control | Keys.L );
				Assert.True( app.Editor.ShowsLineNumber );
				app.Press( app.Editor, Keys.Control | Keys.H );
				Assert.True( app.Editor.ShowsHRuler );

				app.Click( "miToggleScreen" );
				// Ctrl+M brings back the hidden tree and gives it the focus.
				app.Press( app.Editor, Keys.Control | Keys.M );
				Assert.True( app.Tree.Visible );
				Assert.True( app.Tree.Focused );
			}
		}

		[Fact]
		public void SettingsAreKeptAcrossARestart()
		{
			using( App app = new App() )
			{
				app.Click( "miWordWrap" );
				app.Click( "miViewAutoLayout" );
				// Exit disposes the form, and the settings must be in the ini for the next start.
				app.Click( "miFileExit" );
				Assert.True( app.Form.IsDisposed );

				// A fresh KotoliLogic reads the same ini, so the root, word wrap and auto layout
				// come back.
				KotoliForm restarted = new KotoliLogic().Form;
				restarted.Show();
				app.Pump();
				Assert.Equal( app.Root, restarted.MemoRootPath );
				Assert.True( restarted.miWordWrap.Checked );
				Assert.Equal( ViewType.WrappedProportional, restarted.Azuki.ViewType );
				Assert.True( restarted.miViewAutoLayout.Checked );
				restarted.Close();
				app.Pump();
			}
		}

		[Fact]
		public void JapaneseUserInterfaceShowsJapaneseTexts()
		{
			CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
			// The UI culture is switched for this test only and restored in finally, so the other
			// tests keep theirs.
			Thread.CurrentThread.CurrentUICulture = new CultureInfo( "ja-JP" );
			try
			{
				using( App app = new App() )
				{
					Assert.Equal( "ファイル(&F)", app.Form.Menu.MenuItems[0].Text );
					Assert.Equal( "検索:", app.Field<Label>( "FindLabel" ).Text );
					Assert.StartsWith( "メモ", KotoliForm.SaveDialogMessage );
					// The Japanese save message spans more than one line.
					Assert.Contains( "\n", KotoliForm.SaveDialogMessage );
				}
			}
			finally
			{
				Thread.CurrentThread.CurrentUICulture = culture;
			}
		}

		[Fact]
		public void AboutShowsBothVersions()
		{
			using( App app = new App() )
			{
				app.Click( "miHelpAbout" );
				app.Pump( 300 );
				// About gives exactly one message, with the Kotoli and Azuki versions on separate
				// lines.
				Assert.Equal( "Kotoli Version 1.0.0 (0)\n_with Azuki Version 1.0.0", app.Messages.Single() );
			}
		}
	}
}
