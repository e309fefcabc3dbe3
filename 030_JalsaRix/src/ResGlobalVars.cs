/*
 * Maps the resource's global variables onto memory that the runtime owns. Every field except
 * CYCLE_COUNT is a raw pointer into one of the data areas whose base addresses __DataAreas holds.
 * Each AT attribute records the field's IEC type and byte location, and ctor rebuilds that
 * location by taking an area base and adding a byte offset. __DataAreas.ctor has to run before
 * ctor here, because ctor only reads those bases. __Init gives the one plain field its start
 * value, and the PLC_TASK pointers view memory through the 128-byte Task_Info_eCLR layout.
 */
namespace JalsaRix
{
	using System;
	using Eclr;
	using Eclr.Pcos;
	using ReadOnlyAttribute = Eclr.Pcos.ReadOnlyAttribute;
	using System.Iec61131Lib;
	
	
	      	/// <summary>
	      	/// Holds static members only, so all callers share one set of values, and each pointer
	      	/// field stays null until ctor assigns it.
	      	/// </summary>
	      	[System.Iec61131Lib.ResGlobalVars()]
	      	public class ResGlobalVars
	      	{
			/// <summary>
			/// This is the only field that is not a pointer, and ctor never assigns it, so despite
			/// its AT attribute it is ordinary static storage that starts at 1 through __Init.
			/// </summary>
			[AT(LocationPrefix.IndirectWord, "INT", 0)]
			public static short CYCLE_COUNT;
			
			
			/// <summary>
			/// Reads and writes go through the pointer, as in *PLC_SYS_TICK_CNT. The size comments
			/// give each slot's width: a DINT spans 4 bytes, so PLC_TASK_DEFINED begins right after
			/// it at location 4.
			/// </summary>
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "DINT", 0)]
			public static unsafe int* PLC_SYS_TICK_CNT; // 4 Byte
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "INT", 4)]
			public static unsafe short* PLC_TASK_DEFINED; // 2 Byte
			
			
			/// <summary>
			/// For BOOL fields the AT attribute gives the byte and then the bit. Every BOOL here
			/// uses bit 0, and ctor points a bool* at that whole byte, so each flag has a byte of
			/// its own.
			/// </summary>
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "BOOL", 2016, 0)]
			public static unsafe bool* PLCMODE_ON; // bit 0 Byte 2016
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "BOOL", 2017, 0)]
			public static unsafe bool* PLCMODE_LOADING; // bit 0 Byte 2017
			
			
			[AT(LocationPrefix.Multi1, "BOOL", 6, 0)]
			[ReadOnly()]
			public static unsafe bool* PLCMODE_STOP; // bit 0 Byte 6
			
			
			[AT(LocationPrefix.Multi1, "BOOL", 7, 0)]
			[ReadOnly()]
			public static unsafe bool* PLCMODE_RUN; // bit 0 Byte 7
			
			
			[AT(LocationPrefix.Multi1, "BOOL", 8, 0)]
			[ReadOnly()]
			public static unsafe bool* PLCMODE_HALT; // bit 0 Byte 8
			
			
			/// <summary>
			/// This value appears twice, as a 2-byte INT at 2000 and a 4-byte DINT at 2036. These
			/// are separate slots, so writing one slot's memory leaves the other unchanged.
			/// </summary>
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "INT", 2000)]
			public static unsafe short* PLC_TICKS_PER_SEC; // 2 Byte
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "DINT", 2036)]
			public static unsafe int* PLC_TICKS_PER_SEC_DINT; // 4 Byte
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "DINT", 2004)]
			public static unsafe int* PLC_MAX_ERRORS; // 4 Byte
			
			
			[AT(LocationPrefix.Multi1, "DINT", 2008)]
			[ReadOnly()]
			public static unsafe int* PLC_ERRORS; // 4 Byte
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "INT", 2012)]
			public static unsafe short* PLC_TASK_AVAILABLE; // 2 Byte
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "BOOL", 2018, 0)]
			public static unsafe bool* PLCDEBUG_FORCE; // bit 0 Byte 2018
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "BOOL", 2019, 0)]
			public static unsafe bool* PLCDEBUG_BPSET; // bit 0 Byte 2019
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "BOOL", 2020, 0)]
			public static unsafe bool* PLCDEBUG_POWERFLOW; // bit 0 Byte 2020
			
			
			/// <summary>
			/// Sits in the separate Multi2 area at byte 0, and it is the only pointer field here
			/// without a ReadOnly attribute.
			/// </summary>
			[AT(LocationPrefix.Multi2, "BOOL", 0, 0)]
			public static unsafe bool* DISABLE_MS_CALCULATION; // bit 0 Byte 0
			
			
			/// <summary>
			/// The task AT locations step by 128 bytes from 5000 up to 8968 (5000 + 31 × 128). That
			/// step equals the size of Task_Info_eCLR.
			/// </summary>
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 5000)]
			public static unsafe Task_Info_eCLR* PLC_TASK_1;
			
			
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 5128)]
			[ReadOnly()]
			public static unsafe Task_Info_eCLR* PLC_TASK_2;
			
			
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 5256)]
			[ReadOnly()]
			public static unsafe Task_Info_eCLR* PLC_TASK_3;
			
			
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 5384)]
			[ReadOnly()]
			public static unsafe Task_Info_eCLR* PLC_TASK_4;
			
			
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 5512)]
			[ReadOnly()]
			public static unsafe Task_Info_eCLR* PLC_TASK_5;
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 5640)]
			public static unsafe Task_Info_eCLR* PLC_TASK_6;
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 5768)]
			public static unsafe Task_Info_eCLR* PLC_TASK_7;
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 5896)]
			public static unsafe Task_Info_eCLR* PLC_TASK_8;
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 6024)]
			public static unsafe Task_Info_eCLR* PLC_TASK_9;
			
			
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 6152)]
			[ReadOnly()]
			public static unsafe Task_Info_eCLR* PLC_TASK_10;
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 6280)]
			public static unsafe Task_Info_eCLR* PLC_TASK_11;
			
			
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 6408)]
			[ReadOnly()]
			public static unsafe Task_Info_eCLR* PLC_TASK_12;
			
			
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 6536)]
			[ReadOnly()]
			public static unsafe Task_Info_eCLR* PLC_TASK_13;
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 6664)]
			public static unsafe Task_Info_eCLR* PLC_TASK_14;
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 6792)]
			public static unsafe Task_Info_eCLR* PLC_TASK_15;
			
			
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 6920)]
			[ReadOnly()]
			public static unsafe Task_Info_eCLR* PLC_TASK_16;
			
			
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 7048)]
			[ReadOnly()]
			public static unsafe Task_Info_eCLR* PLC_TASK_17;
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 7176)]
			public static unsafe Task_Info_eCLR* PLC_TASK_18;
			
			
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 7304)]
			[ReadOnly()]
			public static unsafe Task_Info_eCLR* PLC_TASK_19;
			
			
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 7432)]
			[ReadOnly()]
			public static unsafe Task_Info_eCLR* PLC_TASK_20;
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 7560)]
			public static unsafe Task_Info_eCLR* PLC_TASK_21;
			
			
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 7688)]
			[ReadOnly()]
			public static unsafe Task_Info_eCLR* PLC_TASK_22;
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 7816)]
			public static unsafe Task_Info_eCLR* PLC_TASK_23;
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 7944)]
			public static unsafe Task_Info_eCLR* PLC_TASK_24;
			
			
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 8072)]
			[ReadOnly()]
			public static unsafe Task_Info_eCLR* PLC_TASK_25;
			
			
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 8200)]
			[ReadOnly()]
			public static unsafe Task_Info_eCLR* PLC_TASK_26;
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 8328)]
			public static unsafe Task_Info_eCLR* PLC_TASK_27;
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 8456)]
			public static unsafe Task_Info_eCLR* PLC_TASK_28;
			
			
			[ReadOnly()]
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 8584)]
			public static unsafe Task_Info_eCLR* PLC_TASK_29;
			
			
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 8712)]
			[ReadOnly()]
			public static unsafe Task_Info_eCLR* PLC_TASK_30;
			
			
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 8840)]
			[ReadOnly()]
			public static unsafe Task_Info_eCLR* PLC_TASK_31;
			
			
			[AT(LocationPrefix.Multi1, "Task_Info_eCLR", 8968)]
			[ReadOnly()]
			public static unsafe Task_Info_eCLR* PLC_TASK_32;
			
			/// <summary>
			/// Gets each pointer by casting an area base from __DataAreas to byte*, so that the
			/// added offset counts bytes rather than elements, and then casting the result to the
			/// field's type. The offset is the AT location minus the area's start: PLC_ERRORS at
			/// 2008 lies in the area that begins at 2000, which gives +8.
			/// </summary>
			public static unsafe void ctor()
			{
		            PLC_SYS_TICK_CNT = (int *) __DataAreas.M1_00000000_00000010;
		            PLC_TASK_DEFINED = (short *) ((byte *) __DataAreas.M1_00000000_00000010 + 4);
		            // PLCMODE_ON and PLCMODE_LOADING (AT bytes 2016 and 2017) come from the area
		            // that begins at 2000, hence +16 and +17. The STOP, RUN and HALT flags use
		            // bytes 6 to 8 of the first area.
		            PLCMODE_ON = (bool *) ((byte *) __DataAreas.M1_000007d0_00000040 + 16);
		            PLCMODE_LOADING = (bool *) ((byte *) __DataAreas.M1_000007d0_00000040 + 17);
		            PLCMODE_STOP = (bool *) ((byte *) __DataAreas.M1_00000000_00000010 + 6);
		            PLCMODE_RUN = (bool *) ((byte *) __DataAreas.M1_00000000_00000010 + 7);
		            PLCMODE_HALT = (bool *) ((byte *) __DataAreas.M1_00000000_00000010 + 8);
		            PLC_TICKS_PER_SEC = (short *) __DataAreas.M1_000007d0_00000040;
		            // 2036 - 2000 gives +36. In the same way, the next lines give +4, +8 and +12,
		            // and the three debug flags get +18 to +20.
		            PLC_TICKS_PER_SEC_DINT = (int *) ((byte *) __DataAreas.M1_000007d0_00000040 + 36);
		            PLC_MAX_ERRORS = (int *) ((byte *) __DataAreas.M1_000007d0_00000040 + 4);
		            PLC_ERRORS = (int *) ((byte *) __DataAreas.M1_000007d0_00000040 + 8);
		            PLC_TASK_AVAILABLE = (short *) ((byte *) __DataAreas.M1_000007d0_00000040 + 12);
		            PLCDEBUG_FORCE = (bool *) ((byte *) __DataAreas.M1_000007d0_00000040 + 18);
		            PLCDEBUG_BPSET = (bool *) ((byte *) __DataAreas.M1_000007d0_00000040 + 19);
		            PLCDEBUG_POWERFLOW = (bool *) ((byte *) __DataAreas.M1_000007d0_00000040 + 20);
		            DISABLE_MS_CALCULATION = (bool *) __DataAreas.M2_00000000_00000004;
		            // PLC_TASK_1 uses the area that __DataAreas fills from __TInfo0, which begins
		            // at 5000, so no offset is added.
		            PLC_TASK_1 = (Task_Info_eCLR *) __DataAreas.M1_00001388_00000080;
		            // PLC_TASK_2 uses the area that __DataAreas fills from __TInfoDummy, which
		            // includes 0x1408 (5128), the AT location declared for this field.
		            PLC_TASK_2 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_3 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_4 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_5 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_6 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_7 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_8 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_9 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_10 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_11 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_12 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_13 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_14 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_15 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_16 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_17 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_18 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_19 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_20 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_21 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_22 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_23 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_24 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_25 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_26 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_27 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_28 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_29 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_30 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_31 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
		            PLC_TASK_32 = (Task_Info_eCLR *) __DataAreas.M1_00001408_00000080;
			}
			
			/// <summary>
			/// Only plain fields get start values here, and CYCLE_COUNT is the only such field.
			/// Nothing is written through the pointers.
			/// </summary>
			public static void __Init()
			{
				CYCLE_COUNT = unchecked(1);
			}		
			
			public static void __RInit()
			{
			}
			
			
			   /// <summary>
			   /// Empty, unlike Task_Info_eCLR.rctor, which passes the call on to its name field.
			   /// </summary>
			   public static void rctor()
	         	{
	         	}
			
		}		
	
}
