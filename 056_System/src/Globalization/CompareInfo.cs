/*
 * Wraps a culture and compares two strings by passing them to that culture's Compare with offset
 * zero and string-sort options.
 */
namespace System.Globalization {
    public class CompareInfo 
    {
        private CultureInfo m_Culture;

        internal CompareInfo(CultureInfo culture)
        {
            m_Culture = culture;
        }
       public virtual int Compare(String string1, String string2)
        {
            return m_Culture.Compare(string1, 0, string2, 0, CompareOptions.StringSort);
       }

    }
}
