namespace Sgry.Azuki.Highlighter
{
	/// <summary>
	/// marks each line whose first non-blank characters are "//" as a comment
	/// </summary>
	internal class MemoHighlighter : IHighlighter
	{
		public void	Highlight( Document doc )
		{
			string text = doc.Text;
			int lineHead = 0;
			while( lineHead < text.Length )
			{
				int lineEnd = text.IndexOf( '\n', lineHead );
				if( lineEnd < 0 )
					lineEnd = text.Length;

				string line = text.Substring( lineHead, lineEnd - lineHead );
				CharClass klass = line.TrimStart().StartsWith( "//" ) ? CharClass.LcCommentFg : CharClass.Normal;
				for( int i = lineHead; i < lineEnd; i++ )
					doc.SetCharClass( i, klass );

				lineHead = lineEnd + 1;
			}
		}
	}
}
