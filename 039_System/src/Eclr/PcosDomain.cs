/*
 * Entry points between the runtime and the PLC domain. Start runs the resource and then schedules
 * it repeatedly, sleeping one millisecond between calls, so it does not return. The remaining
 * members have empty bodies or return fixed values: GetHandle gives 0 and the Pdd read, write and
 * symbol calls give 1.
 */
using System;
using System.Linq;
using System.Iec61131Lib;


namespace Eclr
{
    namespace Pcos
    {
        [Native()]
        public static class PcosDomain
        {
            public static void Start ()
            {
                Resource.Run();
                // The loop has no exit condition, and Stop's empty body has no effect on it.
                while (true)
                {
                    Resource.Schedule();
                    System.Threading.Thread.Sleep(1);
                }
            }
            public static void Stop ()
            {
            }
            [Managed()]
            public unsafe static void Abort (UInt16 ev)
            {
                // Widens the UInt16 event code to Int32 and passes a null frame pointer to Abort2.
                Abort2(ev, null);
            }
            unsafe static void Abort2(Int32 ev, void* pFrame)
            {
            }

            public static void Restart(UInt16 mode)
            {
                
            }
            public static void PreCycle ()
            {
            }
            public static void PostCycle ()
            {
            }
            public static UInt16 GetHandle()
            {
                return 0;
            }

            public static unsafe Int16 PddWrite(Byte* pSym, void * pVal, Int32 len, UInt16 type)
            {
                return 1;
            }

            /// <summary>
            /// Reads data from the parameter using the passed PDD symbol
            /// </summary>
            public static unsafe Int16 PddRead(Byte* pSym, void * pVal, Int32 len, UInt16 type)
            {
                return 1;
            }
            /// <summary>
            /// Get the Symbol Name of the parameter
            /// </summary>
            public static unsafe Int16 PddGetSym(void* pVal, UIntPtr rtthndl, IecStringHead* pSym)
            {
                return 1;
            }

            public static void ProcessBegin(Object plcTask)
            {
            }

         
        }

        
    }
}
