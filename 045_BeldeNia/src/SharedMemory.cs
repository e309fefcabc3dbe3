using System.Iec61131Lib;
namespace BeldeNia
{
    /// <summary>
    /// Для межзадачного обмена в исполнительном модуле
    /// </summary>
    /// <TargetSupport>Pelrebex.cs.Stm; Pelrebex.rv32.Xlnx</TargetSupport>
    [AT_M2(1000, 1000)]
    [Eclr.Native]
    public unsafe class SharedMemory
    {
        /// <summary>
        /// Вернуть указатель на общую память
        /// </summary>
        /// <returns>Указатель</returns>
        public static void* GetMemPtr()
        {
            // Under Eclr.Native the runtime supplies the pointer natively; callers check for null
            // before dereferencing.
            return null;
        }
    }
}
