/*
 * Each cycle, hands the 16-bit value in result to an UNPACK16 instance, runs that instance, and
 * copies its sixteen boolean outputs D0 through D15 into matching fields. The __Init, __RInit and
 * rctor methods only forward to the instance.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
	[System.Iec61131Lib.PROGRAM()]
	public class test
	{
		public bool D1;
		public bool D2;
		public bool D3;
		public bool D4;
		public bool D5;
		public bool D6;
		public bool D7;
		public bool D8;
		public bool D9;
		public bool D10;
		public bool D11;
		public bool D12;
		public bool D13;
		public bool D14;
		public bool D15;
		/// <summary>
		/// Only read in this class, so whatever sets result before __Process decides the input for
		/// the cycle.
		/// </summary>
		public UInt16 result;
		public bool D0;
		[System.Iec61131Lib.FUNCTION_BLOCK()]
		public UNPACK16 UNPACK16_1;
		public void __Init()
		{
			UNPACK16_1.__Init();
		}
		public void __RInit()
		{
			UNPACK16_1.__RInit();
		}
		public void rctor()
		{
			UNPACK16_1.rctor();
		}
		public void __Process()
		{
			// IN is assigned before __Process and the outputs are copied after it, so D0 through
			// D15 follow from this cycle's result.
			UNPACK16_1.IN = result;
			UNPACK16_1.__Process();
			D0 = UNPACK16_1.D0;
			D1 = UNPACK16_1.D1;
			D2 = UNPACK16_1.D2;
			D3 = UNPACK16_1.D3;
			D4 = UNPACK16_1.D4;
			D5 = UNPACK16_1.D5;
			D6 = UNPACK16_1.D6;
			D7 = UNPACK16_1.D7;
			D8 = UNPACK16_1.D8;
			D9 = UNPACK16_1.D9;
			D10 = UNPACK16_1.D10;
			D11 = UNPACK16_1.D11;
			D12 = UNPACK16_1.D12;
			D13 = UNPACK16_1.D13;
			D14 = UNPACK16_1.D14;
			D15 = UNPACK16_1.D15;
		}
	}
}
