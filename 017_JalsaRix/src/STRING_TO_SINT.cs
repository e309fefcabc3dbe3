/*
 * Parses the string IN as a SINT through FWUtils.StringToValue, which writes the result into a
 * zero-initialised local passed by address.
 */
using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
	/*******************************************************************************
          STRING_TO_SINT
         ******************************************************************************/
	[FUNCTION("SINT")]
  public class STRING_TO_SINT
  {
    //------------------- C-Method
    unsafe static public sbyte __Process([VAR_INPUT("STRING", true)]ref IecStringEx IN)
    {
      sbyte retVal = 0;
      FWUtils.StringToValue(&retVal, FWUtils.IecType.SINT, ref IN);
      return retVal;
    }

    unsafe static public bool __Process_ENO(out sbyte OUT, [VAR_INPUT("STRING", true)]ref IecStringEx IN) 
    {
      bool noErr;
      sbyte temp = 0;
      FWUtils.StringToValue(out noErr, &temp, FWUtils.IecType.SINT, ref IN);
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
