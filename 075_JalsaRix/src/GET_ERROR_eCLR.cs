using System;
using System.Iec61131Lib;
using Eclr;

namespace JalsaRix
{
	/// <summary>
	/// Reads one entry of the controller error log on a rising edge of EXECUTE. A falling edge
	/// clears all outputs.
	/// </summary>
	[FUNCTION_BLOCK]
	public class GET_ERROR_eCLR
	{
		[VAR_INPUT("BOOL")]
		public bool EXECUTE;                   // Execute command
		[VAR_INPUT("UINT")]
		public ushort ERRORNUMBER;               // Error number (1 to size of the table)
		[VAR_OUTPUT("BOOL")]
		public bool DONE;                      // Task has finished
		[VAR_OUTPUT("BOOL")]
		public bool FOUND;                      // The searched error was found
		[VAR_OUTPUT("UDINT")]
		public uint TIMESTAMP;                // Time stamp when the error occurred
		[VAR_OUTPUT("BOOL")]
		public bool SYSTEMERROR;                 // True if this is a system error
		[VAR_OUTPUT("UINT")]
		public ushort ERRORLEVEL;               // Error level
		[VAR_OUTPUT("UINT")]
		public ushort LOGLEVEL;               // Which log level enabled this log
		[VAR_OUTPUT("UINT")]
		public ushort ERRORCODE;						// Error code
		[VAR_OUTPUT("UINT")]
		public ushort INFOTYPE;              // Type of the additional information

		bool bLastExecute;     // Detect rising edge
		ushort uErrorFound;
		ErrorMessage zLocErrMsg;

		public GET_ERROR_eCLR()
		{
		}

		public void __Init()
		{
		}


		public void __Process()
		{
			if (EXECUTE != bLastExecute)
			{
				bLastExecute = EXECUTE;
				if (EXECUTE == true)
				{
					uErrorFound = 0;
					// ERRORNUMBER is 1-based and the log index is 0-based. A value of 0 is
					// rejected and gives FOUND false.
					if (ERRORNUMBER > 0)
					{ // Is input correct
						uErrorFound = (ushort)ErrorLog.GetError(ERRORNUMBER - 1, ref zLocErrMsg);
					}
					if (uErrorFound != 0)
					{
						FOUND = true;
						// SYSTEMERROR is only ever set true here. It is cleared only on the
						// falling edge of EXECUTE.
						if ((zLocErrMsg.uErrorNumber & 0x80000000) != 0) {
							SYSTEMERROR = true;
						}
						TIMESTAMP = zLocErrMsg.uErrorTimeStamp;
						// Bits 29-30 give the level. Example: 0x40000000 gives 2.
						ERRORLEVEL = (ushort)(((zLocErrMsg.uErrorNumber & 0x60000000) >> 29));
						// Bits 16-23 give the log level, and bits 0-15 give the code.
						LOGLEVEL = (ushort)(((zLocErrMsg.uErrorNumber & 0xFF0000) >> 16));
						ERRORCODE = (ushort)(zLocErrMsg.uErrorNumber & 0xFFFF);
						INFOTYPE = zLocErrMsg.wErrorInfoType;
					}
					// Last Command execute is done
					DONE = true;
				} // EXECUTE == true
				else
				{
					FOUND = false;
					SYSTEMERROR = false;
					TIMESTAMP = 0;
					ERRORLEVEL = 0;
					LOGLEVEL = 0;
					ERRORCODE = 0;
					INFOTYPE = 0;
					DONE = false;
				}
			}
		}
	}
}
