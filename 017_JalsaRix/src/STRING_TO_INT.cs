/*
 * Parses the string IN as an INT through FWUtils.StringToValue, which writes the result into a
 * zero-initialised local passed by address.
 */
using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
	/*******************************************************************************
          STRING_TO_INT
         ******************************************************************************/
	[FUNCTION("INT")]
  public class STRING_TO_INT
  {
    //------------------- C-Method
    unsafe static public short __Process([VAR_INPUT("STRING", true)]ref IecStringEx IN)
    {
      short retVal = 0;
      FWUtils.StringToValue(&retVal, FWUtils.IecType.INT, ref IN);
      return retVal;
    }

    unsafe static public bool __Process_ENO(out short OUT, [VAR_INPUT("STRING", true)]ref IecStringEx IN) 
    {
      bool noErr;
      short temp = 0;
      FWUtils.StringToValue(out noErr, &temp, FWUtils.IecType.INT, ref IN);
      // If the parse fails, OUT is set to 0 regardless of what temp holds, so ENO=FALSE always
      // pairs with 0.
      if (noErr)
        OUT = temp;
      else
        OUT = 0;
      return noErr;
    }
  }
}
