 
/*
 * Immutable record of a code page with its name and display name; equality and hash code use the
 * code page alone, and GetEncoding turns it back into the shared instance through
 * Encoding.GetEncoding.
 */
namespace System.Text {
	public sealed class EncodingInfo {

		internal EncodingInfo (int codePage, string name, string displayName)
		{
			m_codePage = codePage;
			m_encodingName = name;
			m_displayName = displayName;
		}

		public int CodePage { 
			get {
				return m_codePage;
			}
		}

		public string Name {
			get { 
				return m_encodingName;
			}
		}

		public string DisplayName {
			get {
				return m_displayName;
			}
		}

		public Encoding GetEncoding ()
		{
			return Encoding.GetEncoding (m_codePage);
		}

		public override bool Equals (object value)
		{
			EncodingInfo ei = value as EncodingInfo;

			if (ei == null)
				return false;

			return (this.CodePage == ei.CodePage);
		}

		public override int GetHashCode ()
		{
			// Matches Equals, which also compares only the code page.
			return CodePage;
		}

		private int m_codePage;
		private string m_encodingName, m_displayName;

		
	}
}
