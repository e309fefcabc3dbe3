/*
 * Exposes a static GetMemPtr that returns a null untyped pointer.
 */
using System.Iec61131Lib;
using Eclr;

namespace LansaTor
{
    /// <summary>
    /// AT_M3's second argument evaluates to 10240.
    /// </summary>
    [NativeAttribute]
    [AT_M3(0, 10 * 1024)]
    public class SharedMemory
    {
        public unsafe static void* GetMemPtr()
        {
            return null;
        }
    }
}
