/*
 * Parses the string IN as a BYTE through FWUtils.StringToValue, which writes the result into a
 * zero-initialised local passed by address.
 */
using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
	/*******************************************************************************
          STRING_TO_BYTE
         ******************************************************************************/
	[FUNCTION("BYTE")]
  public class STRING_TO_BYTE
  {
    //------------------- C-Method
    unsafe static public byte __Process([VAR_INPUT("STRING", true)]ref IecStringEx IN)
    {
      byte retVal = 0;
      FWUtils.StringToValue(&retVal, FWUtils.IecType.BYTE, ref IN);
      return retVal;
    }

    unsafe static public bool __Process_ENO(out byte OUT, [VAR_INPUT("STRING", true)]ref IecStringEx IN) 
    {
      byte temp = 0;
      bool noErr;
      FWUtils.StringToValue(out noErr, &temp, FWUtils.IecType.BYTE, ref IN);
      // On a failed parse OUT is forced to 0 whatever temp holds, so ENO=FALSE always comes with
      // 0.
      if (noErr)
        OUT = temp;
      else
        OUT = 0;
      return noErr;
    }
	}
}
