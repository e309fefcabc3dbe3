/*
 * Gives the German-in-Germany culture all of the German settings, differing only in the data
 * record fetched for CultureIndex.de_DE.
 */
namespace System.Globalization
{
    internal class CultureData_de_DE : CultureData_de
    {
        internal CultureData_de_DE(CultureInfo cultureInfo) : base(cultureInfo, CultureData.GetSupportedCultureInfo(CultureIndex.de_DE))
        {
        }

        internal static CultureData Create(CultureInfo cultureInfo)
        {
            return new CultureData_de_DE(cultureInfo);
        }
    }
}
