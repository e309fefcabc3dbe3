/*
 * Parses the string IN as a REAL through FWUtils.StringToValue, which writes the float result into
 * a zero-initialised local passed by address.
 */
using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
	/*******************************************************************************
          STRING_TO_REAL
         ******************************************************************************/
	[FUNCTION("REAL")]
  public class STRING_TO_REAL
  {
    //------------------- C-Method
    unsafe static public float __Process([VAR_INPUT("STRING", true)]ref IecStringEx IN)
    {
      float retVal = 0;
      FWUtils.StringToValue(&retVal, FWUtils.IecType.REAL, ref IN);
      return retVal;
    }

    unsafe static public bool __Process_ENO(out float OUT, [VAR_INPUT("STRING", true)]ref IecStringEx IN) 
    {
      float temp = 0.0f;
      bool noErr;
      FWUtils.StringToValue(out noErr, &temp, FWUtils.IecType.REAL, ref IN);
      // If the parse fails, OUT is set to 0 regardless of what StringToValue left in temp, so
      // ENO=FALSE always pairs with 0.0.
      if (noErr)
        OUT = temp;
      else
        OUT = 0;
      return noErr;
    }
  }
}
