/*
 * Defines the 128-byte task record that the PLC_TASK pointers view. Ten shorts and seventeen ints,
 * nine of them named unused, fill 88 bytes, and the 40-byte name follows. The record's ctor and
 * rctor both pass the call on to the name, which caps its string at 35 either way.
 */
namespace JalsaRix
{
	using Eclr;
	using Eclr.Pcos;
	using System.Runtime.InteropServices;
	
	  /// <summary>
	  /// The explicit 40-byte size fixes the name's share of the record, whatever size the string
	  /// type itself has.
	  /// </summary>
	  [StructLayout(LayoutKind.Explicit, Size=40)]
		public struct Task_Name_eCLR
		{
		      [FieldOffset(0)]
		      public System.Iec61131Lib.IecStringEx s;
		      
		      public void ctor()
		    {
		     s.maximumLength = 35;
		    }
		      
		      public void rctor()
		    {
		     s.maximumLength = 35;
		    }
		}      
		
		public struct Task_Info_eCLR
		{
		    public short TaskStack;
		    public short TaskPrio;
		    public int TaskPeriod_us;
		    public int TaskWatchdog_us;
		    public short TaskPeriod;
		    public short TaskWatchdog;
		    public int MinDuration_us;
		    public int MaxDuration_us;
		    public int CurDuration_us;
		    public int MinDelay_us;
		    public int MaxDelay_us;
		    public int CurDelay_us;
		    public short MinDuration;
		    public short MaxDuration;
		    public short CurDuration;
		    public short MinDelay;
		    public short MaxDelay;
		    public short CurDelay;
		    public int unused_1;
		    public int unused_2;
		    public int unused_3;
		    public int unused_4;
		    public int unused_5;
		    public int unused_6;
		    public int unused_7;
		    public int unused_8;
		    public int unused_9;
		    public Task_Name_eCLR TaskName;
		    
		    public void ctor()
	         {
	         	TaskName.ctor();
	         }
			public void rctor()
	         {
	         	TaskName.rctor();
	         }
		}
}
