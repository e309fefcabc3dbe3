/*
 * String constants for ModBus transfer direction, CSV file format, I/O access type and register
 * kind. Each value is a string, so it can be compared directly with string fields.
 */
namespace PelmeDor.Common
{
    public sealed class ModBusVariableTransactTypeEnum
    {
        public const string Import = "Import";
        public const string Export = "Export";
    }

    public sealed class ModBusCSVFileTypeEnum
    {
        public const string MCGSPro = "MCGSPro";
        public const string Modbus = "Modbus";
    }
    
    public class ModBusIOTypeEnum
    {
        public const string ReadOnly = "0";
        public const string WriteOnly = "1";
        public const string ALL = "2";
    }
    public class ModBusRegisterEnum
    {
        /// <summary>
        /// Register codes are "0", "1", "3" and "4"; no constant here uses "2".
        /// </summary>
        public const string CoilRegister = "0";
        public const string DiscreteInputRegister = "1";
        public const string ReadOnlyInputRegister = "3";
        public const string HoldingRegister = "4";
    }
}
