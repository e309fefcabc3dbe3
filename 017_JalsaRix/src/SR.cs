using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
	/*******************************************************************************
	  SR
	 ******************************************************************************/
	/// <summary>
	/// Bistabiles Kippglied (Q1=1 dominant) beim Eintreffen entgegengesetzter Impulse SET1 und RESET 
	/// </summary>
	/// <remarks>
	///  - Siehe auch RS
	///  - Siehe Quickstarter
	///  - Siehe Langreferenz SR1
	///  - Siehe Standard IEC 1131 (DIN EN 61131)
	/// </remarks>
  [FUNCTION_BLOCK]
  public class SR
	{
    //------------------- VAR
    [VAR_INPUT("BOOL")]
    public bool    SET1;
    [VAR_INPUT("BOOL")]
    public bool    RESET;
    [VAR_OUTPUT("BOOL")]
    public bool    Q1;			
	
	  private bool   bFlag;

    //------------------- PROGRAM - BLOCK
	  public void __Init()
	  {
	  }
    //------------------- IL-Method
	  public void __Process()
	  {
	    // Reset clears the held state first, then SET1 is ORed in last, so SET1 wins when both
	    // inputs are TRUE.
	    bFlag = (!RESET) & Q1;
      Q1 = SET1 | bFlag;
	  }
	}
}
