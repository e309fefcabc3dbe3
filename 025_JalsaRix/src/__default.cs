using Eclr.Pcos;

namespace JalsaRix
{
	/// <summary>
	/// Dummy class from which to instantiate.
	/// </summary>
	[System.Iec61131Lib.TASK()]
	public class __default
	{
		/// <summary>
		/// The connection to PcosLib
		/// </summary>
		public static Eclr.Pcos.Task __EclrObj;

		#region *** User-defined TASK declarations ***

		#endregion


		#region *** User-defined GLOBALS declarations ***

		#endregion


		#region *** User-defined PROGRAM declarations ***

		/// <summary>
		/// Each program is a static field, shared by every instance of this task class.
		/// </summary>
		[System.Iec61131Lib.PROGRAM()]
		public static test test;
		[System.Iec61131Lib.PROGRAM()]
		public static README_Logic readnr;
		#endregion
		
		
		/// <summary>
		/// Initalise all system eLCR code and ctor all declared variables.
		/// </summary>
		public void __Init()
		{
			// Every runtime entry point calls test before readnr; keep the two programs in the
			// same order in all four methods so each phase sees them in a matching sequence.
			test.__Init();
			readnr.__Init();
		}
	
		
		/// <summary>
		/// Un initalise all system eLCR code and reset all declared variables.
		/// </summary>
		public void __RInit()
		{
			test.__RInit();
			readnr.__RInit();
		}


		/// <summary>
		/// Initalise all eLCR code and ctor all declared variables.
		/// </summary>
		public void rctor()
		{
			test.rctor();
			readnr.rctor();
		}
		

		#region *** User-defined PROGRAM code body ***
	
		/// <summary>
		/// Process all eLCR code once.
		/// </summary>
		public void __Process()
		{
			// One call runs one cycle of each program, test first, so readnr sees any values test
			// changed in the same cycle.
			test.__Process();
			readnr.__Process();

			
			
		}
		
		#endregion
	}
}
