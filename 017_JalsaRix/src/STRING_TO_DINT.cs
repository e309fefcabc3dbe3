/*
 * Parses the string IN as a DINT through FWUtils.StringToValue, which writes the result into a
 * zero-initialised local passed by address.
 */
using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
	/*******************************************************************************
          STRING_TO_DINT
         ******************************************************************************/
	[FUNCTION("DINT")]
  public class STRING_TO_DINT
  {
    //------------------- C-Method
    unsafe static public int __Process([VAR_INPUT("STRING", true)]ref IecStringEx IN)
    {
      int retVal = 0;
      FWUtils.StringToValue(&retVal, FWUtils.IecType.DINT, ref IN);
      return retVal;
    }

    unsafe static public bool __Process_ENO(out int OUT, [VAR_INPUT("STRING", true)]ref IecStringEx IN) 
    {
      int temp = 0;
      bool noErr;
      FWUtils.StringToValue(out noErr, &temp, FWUtils.IecType.DINT, ref IN);
      // OUT takes temp whether or not noErr is set, so the returned flag has to be read together
      // with it.
      OUT = temp;
      return noErr;
    }
  }
}
