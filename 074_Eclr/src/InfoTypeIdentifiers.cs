/*
 * Explicit ushort values naming info types, where zero means no info is available.
 */
namespace Eclr
{
    [Managed]
    public enum InfoTypeIdentifiers : ushort
    {
        NoInfoAvailable = 0,
        InfoString = 257,
        TestInfoType1 = 258,
        Info2Strings = 259,
    }
}
