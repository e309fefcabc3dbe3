/*
 * String constants for the Import and Export variable operations.
 */
namespace PelmeDor.Common
{
    public sealed class MBSVariableTransactTypeEnum
    {
        public const string Import = nameof(Import);

        public const string Export = nameof(Export);
    }
}
