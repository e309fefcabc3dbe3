/*
 * Parses the string IN as a UDINT through FWUtils.StringToValue, which writes the result into a
 * zero-initialised local passed by address.
 */
using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
	/*******************************************************************************
          STRING_TO_UDINT
         ******************************************************************************/
	[FUNCTION("UDINT")]
  public class STRING_TO_UDINT
  {
    //------------------- C-Method
    unsafe static public uint __Process([VAR_INPUT("STRING", true)]ref IecStringEx IN)
    {
      uint retVal = 0;
      FWUtils.StringToValue(&retVal, FWUtils.IecType.UDINT, ref IN);
      return retVal;
    }

    unsafe static public bool __Process_ENO(out uint OUT, [VAR_INPUT("STRING", true)]ref IecStringEx IN) 
    {
      bool noErr;
      uint temp = 0;
      FWUtils.StringToValue(out noErr,  &temp, FWUtils.IecType.UDINT, ref IN);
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
