/*
 * Parses the string IN as a UINT through FWUtils.StringToValue, which writes the result into a
 * zero-initialised local passed by address.
 */
using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
	/*******************************************************************************
          STRING_TO_UINT
         ******************************************************************************/
	[FUNCTION("UINT")]
  public class STRING_TO_UINT
  {
    //------------------- C-Method
    unsafe static public ushort __Process([VAR_INPUT("STRING", true)]ref IecStringEx IN)
    {
      ushort retVal = 0;
      FWUtils.StringToValue(&retVal, FWUtils.IecType.UINT, ref IN);
      return retVal;
    }

    unsafe static public bool __Process_ENO(out ushort OUT, [VAR_INPUT("STRING", true)]ref IecStringEx IN) 
    {
      ushort temp = 0;
      bool noErr;
      FWUtils.StringToValue(out noErr, &temp, FWUtils.IecType.UINT, ref IN);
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
