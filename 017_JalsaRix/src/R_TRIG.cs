using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
	/*******************************************************************************
          R_TRIG
         ******************************************************************************/
  /// <summary>
  /// Flankenmelder steigend
  /// </summary>
  /// <remarks>
  ///  - Siehe auch F_TRIG
  ///  - Siehe R_TRIG
  ///  - Siehe Quickstarter
  ///  - Siehe Langreferenz R_TRIG
  ///  - Siehe Standard IEC 1131 (DIN EN 61131)
  /// </remarks>
  [FUNCTION_BLOCK]
    public class R_TRIG
  {
    //------------------- VAR - BLOCK
    /// <summary>
    /// Eingang
    /// </summary>
    [VAR_INPUT("BOOL")]
    public bool CLK;

    /// <summary>
    /// Ausgang, liefert TRUE einen Takt lang bei steigender Flanke am Eingang
    /// </summary>
    [VAR_OUTPUT("BOOL")]
    public bool Q;

    // to use local internal var with small starting letter

    //------------------- LOCAL - BLOCK 
    private bool bLastClk;

    //------------------- PROGRAM - BLOCK 
	  public void __Init()
	  {
	  }
    public void __Process()
    {
      // Q is TRUE for exactly one call, the one where CLK changes from FALSE to TRUE; it stays
      // FALSE while CLK remains high.
      Q = CLK & !bLastClk;
      // The last value must be stored after Q is computed, or Q would compare CLK with itself and
      // never become TRUE.
      bLastClk = CLK;
    }
  }
}
