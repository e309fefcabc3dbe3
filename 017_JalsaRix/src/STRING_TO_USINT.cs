/*
 * Parses the string IN as a USINT through FWUtils.StringToValue, which writes the result into a
 * zero-initialised local passed by address.
 */
using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
	/*******************************************************************************
          STRING_TO_USINT
         ******************************************************************************/
	[FUNCTION("USINT")]
  public class STRING_TO_USINT
  {
    //------------------- C-Method
    unsafe static public byte __Process([VAR_INPUT("STRING", true)]ref IecStringEx IN)
    {
      byte retVal = 0;
      FWUtils.StringToValue(&retVal, FWUtils.IecType.USINT, ref IN);
      return retVal;
    }

    unsafe static public bool __Process_ENO(out byte OUT, [VAR_INPUT("STRING", true)]ref IecStringEx IN) 
    {
      bool noErr;
      byte temp = 0;
      FWUtils.StringToValue(out noErr, &temp, FWUtils.IecType.USINT, ref IN);
      // If the parse fails, OUT is set to 0 regardless of what StringToValue left in temp, so
      // ENO=FALSE always pairs with 0.
      if (noErr)
        OUT = temp;
      else
        OUT = 0;
      return noErr;
    }
  }
}
