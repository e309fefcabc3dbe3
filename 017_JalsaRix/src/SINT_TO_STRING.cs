/*
 * Formats a SINT into the output string through FWUtils.ValueToString, passing FORMAT along;
 * __Process_ENO returns the success flag that call reports.
 */
using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
	/*******************************************************************************
          SINT_TO_STRING
         ******************************************************************************/
  [FUNCTION("STRING")]
  public class SINT_TO_STRING
  {
    //------------------- C- BLOCK 
	  unsafe static public void __Process(ref IecStringEx SINT_TO_STRING,
                                        [VAR_INPUT("SINT")]sbyte IN, 
                                        [VAR_INPUT("STRING", true)]ref IecStringEx FORMAT) 
    {
      sbyte val = IN;
	    // The value is handed over by the address of a local sbyte, and IecType.SINT tells
	    // ValueToString which type sits at that address.
	    FWUtils.ValueToString(ref SINT_TO_STRING, FWUtils.IecType.SINT, ref FORMAT, &val);
	  }

    unsafe static public bool __Process_ENO(ref IecStringEx SINT_TO_STRING,[VAR_INPUT("SINT")]sbyte IN, [VAR_INPUT("STRING", true)]ref IecStringEx FORMAT) 
    {
      bool noErr;
      sbyte val = IN;
      FWUtils.ValueToString(out noErr, ref SINT_TO_STRING, FWUtils.IecType.SINT, ref FORMAT, &val);
      return noErr;
	  }
  }
}
