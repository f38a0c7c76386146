// Stand-in for Sgry.Ini, written from the calls of Kotoli: reads and writes INI text
// ("[section]" and "name=value" lines). Entries before the first section belong to section "".
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Sgry
{
	public class Ini
	{
		readonly Dictionary<string, Dictionary<string, string>> _sections = new Dictionary<string, Dictionary<string, string>>();

		public void Load( string filePath, Encoding encoding )
		{
			_sections.Clear();
			string section = "";
			foreach( string rawLine in File.ReadAllLines( filePath, encoding ) )
			{
				string line = rawLine.Trim();
				int eq = line.IndexOf( '=' );
				if( line.StartsWith( "[" ) && line.EndsWith( "]" ) )
					section = line.Substring( 1, line.Length - 2 ).Trim();
				else if( 0 < eq )
					Set( section, line.Substring( 0, eq ).Trim(), line.Substring( eq + 1 ).Trim() );
			}
		}

		public void Save( string filePath, Encoding encoding )
		{
			StringBuilder text = new StringBuilder();
			foreach( KeyValuePair<string, Dictionary<string, string>> section in _sections )
			{
				if( section.Key != "" )
					text.Append( "[" ).Append( section.Key ).Append( "]" ).AppendLine();
				foreach( KeyValuePair<string, string> entry in section.Value )
					text.Append( entry.Key ).Append( "=" ).Append( entry.Value ).AppendLine();
			}
			File.WriteAllText( filePath, text.ToString(), encoding );
		}

		public string Get( string section, string name, string defaultValue )
		{
			Dictionary<string, string> entries;
			string value;
			if( _sections.TryGetValue( section, out entries ) && entries.TryGetValue( name, out value ) )
				return value;
			return defaultValue;
		}

		public void Set( string section, string name, string value )
		{
			if( !_sections.ContainsKey( section ) )
				_sections[section] = new Dictionary<string, string>();
			_sections[section][name] = value ?? "";
		}
	}
}
