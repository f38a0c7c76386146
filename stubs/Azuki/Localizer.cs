// Stand-in for Sgry.Localizer, written from the calls of Kotoli: replaces UI texts with those of
// "<name>.<two-letter UI language>.ini" in the program's folder ("key=value" lines, "\n" for a line break).
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Sgry
{
	public class Localizer
	{
		readonly Ini _ini = new Ini();

		public void LoadResourceFile( string name )
		{
			string path = Path.Combine( AppDomain.CurrentDomain.BaseDirectory,
				name + "." + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName + ".ini" );
			if( File.Exists( path ) )
				_ini.Load( path, Encoding.UTF8 );
		}

		public bool TryGetString( string key, MenuItem item )
		{
			string text = item.Text;
			bool found = TryGetString( key, ref text );
			item.Text = text;
			return found;
		}

		public bool TryGetString( string key, Control control )
		{
			string text = control.Text;
			bool found = TryGetString( key, ref text );
			control.Text = text;
			return found;
		}

		public bool TryGetString( string key, ref string text )
		{
			string value = _ini.Get( "", key, null );
			if( value == null )
				return false;
			text = value.Replace( "\\n", "\n" );
			return true;
		}
	}
}
