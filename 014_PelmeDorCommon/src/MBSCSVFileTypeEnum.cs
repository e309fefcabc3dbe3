/*
 * Holds the two CSV file type names as string constants.
 */
namespace PelmeDor.Common
{
    public sealed class MBSCSVFileTypeEnum
    {
        public const string MCGSPro = nameof(MCGSPro);
        public const string Modbus = nameof(Modbus);
    }
}
