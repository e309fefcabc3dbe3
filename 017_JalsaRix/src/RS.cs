using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
	/*******************************************************************************
	  RS
	 ******************************************************************************/
  /// <summary>
  /// Bistabiles Kippglied (Q1=0 dominant) beim Eintreffen entgegengesetzter Impulse SET und RESET 
  /// </summary>
  /// <remarks>
  ///  - Siehe Langreferenz SR
  /// </remarks>
  [FUNCTION_BLOCK]
  public class RS
  {
    //------------------- VAR
    [VAR_INPUT("BOOL")]
    public bool    SET;
    [VAR_INPUT("BOOL")]
    public bool    RESET1;
    [VAR_OUTPUT("BOOL")]
    public bool    Q1;			
                  
    private bool bFlag;

    //------------------- PROGRAM - BLOCK
	  public void __Init()
	  {
	  }
    //------------------- IL-Method
    public void __Process()
    {
      // Set or hold the latch first, then apply the reset last, so RESET1 wins when both inputs
      // are TRUE.
      bFlag = SET | Q1;
      // The previous Q1 serves as the stored state, so Q1 stays TRUE after SET falls until RESET1
      // rises.
      Q1 = (!RESET1) & bFlag;
    }
  }
}
