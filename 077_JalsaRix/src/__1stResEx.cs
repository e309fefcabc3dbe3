/*
 * Binds the PLC's resource-global status variables to raw memory. __DataAreas.ctor first collects
 * a base pointer for each memory block from the GetMemPtr methods. ResGlobalVars.ctor then derives
 * a typed pointer for each variable by adding a byte offset to one of two of those bases. The AT
 * attributes record each variable's absolute M1 address, while the ctor works relative to the
 * start of its block. __DataAreas.ctor must run before ResGlobalVars.ctor, because the latter
 * reads its bases from the former's fields.
 */
using Eclr;
using System.Iec61131Lib;
using Eclr.Pcos;
using ReadOnlyAttribute = Eclr.Pcos.ReadOnlyAttribute;
#pragma warning disable 1591, 169, 649
namespace JalsaRix {
   [AT_M1(0x1388, 128)] public unsafe class __TInfo0 {public static TInfo TI; public static void* GetMemPtr() {return null;}}
   [AT_M1(0x1408, 128)] public unsafe class __TInfo1 {public static TInfo TI; public static void* GetMemPtr() {return null;}}
   /// <summary>
   /// Each attribute names a different 128-byte M1 block, all attached to this one class.
   /// </summary>
   [AT_M1(0x2308, 128)] [AT_M1(0x1508, 128)] [AT_M1(0x1588, 128)] [AT_M1(0x1608, 128)] [AT_M1(0x1688, 128)] [AT_M1(0x1708, 128)] [AT_M1(0x1788, 128)] [AT_M1(0x1808, 128)] [AT_M1(0x1888, 128)] [AT_M1(0x1908, 128)] [AT_M1(0x1988, 128)] [AT_M1(0x1A08, 128)] [AT_M1(0x1A88, 128)] [AT_M1(0x1B08, 128)] [AT_M1(0x1B88, 128)] [AT_M1(0x1C08, 128)] [AT_M1(0x1C88, 128)] [AT_M1(0x1D08, 128)] [AT_M1(0x1D88, 128)] [AT_M1(0x1E08, 128)] [AT_M1(0x1E88, 128)] [AT_M1(0x1F08, 128)] [AT_M1(0x1F88, 128)] [AT_M1(0x2008, 128)] [AT_M1(0x2088, 128)] [AT_M1(0x2108, 128)] [AT_M1(0x2188, 128)] [AT_M1(0x2208, 128)] [AT_M1(0x2288, 128)] [AT_M1(0x1488, 128)] public unsafe class __TInfoDummy {public static TInfo TI; public static void* GetMemPtr() {return null;}}
   public unsafe class __DataAreas {
      public static void* M1_00000000_00000010;
      public static void* M1_000007d0_00000040;
      public static void* M1_00000bb8_00000080;
      public static void* M1_00001388_00000080;
      public static void* M1_00001408_00000080;
      public static void* M1_00001488_00000080;
      public static void* M2_00000000_00000004;
      /// <summary>
      /// Assigns every area field once; the three __TInfo classes shown return null from GetMemPtr,
      /// so the fields taken from them hold null.
      /// </summary>
      public unsafe static void ctor() {
         M1_00000000_00000010 = M1_1.GetMemPtr();
         M1_000007d0_00000040 = M1_2.GetMemPtr();
         M1_00000bb8_00000080 = M1_3.GetMemPtr();
         M1_00001388_00000080 = __TInfo0.GetMemPtr();
         M1_00001408_00000080 = __TInfo1.GetMemPtr();
         M1_00001488_00000080 = __TInfoDummy.GetMemPtr();
         M2_00000000_00000004 = M2_1.GetMemPtr();
      }
   }
   [System.Iec61131Lib.ResGlobalVars] public unsafe class ResGlobalVars {
      [AT(LocationPrefix.M1, "DINT", 0)] [ReadOnly] public static int* PLC_SYS_TICK_CNT;
      [AT(LocationPrefix.M1, "INT", 4)] [ReadOnly] public static short* PLC_TASK_DEFINED;
      [AT(LocationPrefix.M1, "BOOL", 0x7E0, 0)] [ReadOnly] public static bool* PLCMODE_ON;
      [AT(LocationPrefix.M1, "BOOL", 0x7E1, 0)] [ReadOnly] public static bool* PLCMODE_LOADING;
      [AT(LocationPrefix.M1, "BOOL", 6, 0)] [ReadOnly] public static bool* PLCMODE_STOP;
      [AT(LocationPrefix.M1, "BOOL", 7, 0)] [ReadOnly] public static bool* PLCMODE_RUN;
      [AT(LocationPrefix.M1, "BOOL", 8, 0)] [ReadOnly] public static bool* PLCMODE_HALT;
      [AT(LocationPrefix.M1, "DINT", 0x7D0)] [ReadOnly] public static int* PLC_TICKS_PER_SEC;
      [AT(LocationPrefix.M1, "DINT", 0x7D4)] [ReadOnly] public static int* PLC_MAX_ERRORS;
      [AT(LocationPrefix.M1, "DINT", 0x7D8)] [ReadOnly] public static int* PLC_ERRORS;
      [AT(LocationPrefix.M1, "INT", 0x7DC)] [ReadOnly] public static short* PLC_TASK_AVAILABLE;
      [AT(LocationPrefix.M1, "INT", 0x7DE)] [ReadOnly] public static short* PLC_SYSTASK_AVAILABLE;
      [AT(LocationPrefix.M1, "BOOL", 0x7E2, 0)] [ReadOnly] public static bool* PLCDEBUG_FORCE;
      [AT(LocationPrefix.M1, "BOOL", 0x7E3, 0)] [ReadOnly] public static bool* PLCDEBUG_BPSET;
      [AT(LocationPrefix.M1, "BOOL", 0x7E4, 0)] [ReadOnly] public static bool* PLCDEBUG_POWERFLOW;
      /// <summary>
      /// The sysArea offsets equal the AT offsets (PLC_TASK_DEFINED at 4 is sysArea + 4). The
      /// resArea offsets are the AT offset minus 0x7D0: PLCMODE_ON at 0x7E0 becomes 0x7E0 - 0x7D0 =
      /// 16.
      /// </summary>
      public static void ctor() {
         // If __DataAreas.ctor has not run yet, both bases are null and every pointer below is
         // computed from null.
         byte* sysArea = (byte*)__DataAreas.M1_00000000_00000010;
         byte* resArea = (byte*)__DataAreas.M1_000007d0_00000040;
         PLC_SYS_TICK_CNT = (int*)sysArea;
         PLC_TASK_DEFINED = (short*)(sysArea + 4);
         // Each BOOL takes one byte, so the five flags from PLCMODE_ON to PLCDEBUG_POWERFLOW sit
         // at consecutive bytes 16 to 20, directly after the two INTs.
         PLCMODE_ON = (bool*)(resArea + 16);
         PLCMODE_LOADING = (bool*)(resArea + 17);
         PLCMODE_STOP = (bool*)(sysArea + 6);
         PLCMODE_RUN = (bool*)(sysArea + 7);
         PLCMODE_HALT = (bool*)(sysArea + 8);
         // The three DINTs take four bytes each, at 0, 4 and 8. The INTs at 12 and 14 take two
         // bytes each, so the block has no gaps up to byte 20.
         PLC_TICKS_PER_SEC = (int*)resArea;
         PLC_MAX_ERRORS = (int*)(resArea + 4);
         PLC_ERRORS = (int*)(resArea + 8);
         PLC_TASK_AVAILABLE = (short*)(resArea + 12);
         PLC_SYSTASK_AVAILABLE = (short*)(resArea + 14);
         PLCDEBUG_FORCE = (bool*)(resArea + 18);
         PLCDEBUG_BPSET = (bool*)(resArea + 19);
         PLCDEBUG_POWERFLOW = (bool*)(resArea + 20);
      }
      /// <summary>
      /// Has no body; calling it, __RInit or rctor leaves the pointers and the memory they address
      /// unchanged.
      /// </summary>
      public static void __Init() {
      }
      public static void __RInit() {
      }
      public static void rctor() {
      }
   }
   public unsafe struct __Misc {
      public static byte* StringConstStart;
   }
}
