/*
 * Exposes a read-only flag, initially true, through a virtual IsReadOnly property.
 */
namespace System.Globalization
{
    public class TextInfo
    {
        internal bool m_bIsReadOnly = true;

        public TextInfo() {

        }

        public virtual bool IsReadOnly {
            get {
                return m_bIsReadOnly;
            }
        }
    }
}
