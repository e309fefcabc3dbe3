/*
 * Parses the string IN as a DWORD through FWUtils.StringToValue, which writes the result into a
 * zero-initialised local passed by address.
 */
using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
	/*******************************************************************************
          STRING_TO_DWORD
         ******************************************************************************/
	[FUNCTION("DWORD")]
  public class STRING_TO_DWORD
  {
    //------------------- C-Method
    unsafe static public uint __Process([VAR_INPUT("STRING", true)]ref IecStringEx IN)
    {
      uint retVal = 0;
      FWUtils.StringToValue(&retVal, FWUtils.IecType.DWORD, ref IN);
      return retVal;
    }

    unsafe static public bool __Process_ENO(out uint OUT, [VAR_INPUT("STRING", true)]ref IecStringEx IN) 
    {
      uint temp = 0;
      bool noErr;
      FWUtils.StringToValue(out noErr, &temp, FWUtils.IecType.DWORD, ref IN);
      // OUT takes temp whether or not noErr is set, so the returned flag tells whether the value
      // is a parsed one.
      OUT = temp;
      return noErr;
    }
  }
}
