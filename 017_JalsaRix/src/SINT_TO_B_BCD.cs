/*
 * Converts a SINT from 0 to 99 into a two-digit packed BCD byte, with one decimal digit per 4-bit
 * nibble. Input outside that range gives 0xFF, and __Process_ENO also returns false.
 */
using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
	/*******************************************************************************
          SINT_TO_B_BCD
         ******************************************************************************/
  [FUNCTION("BYTE")]
  public class SINT_TO_B_BCD
  {
    //------------------- IL-Method
    static public byte __Process([VAR_INPUT("SINT"),NameVisible(false)]sbyte IN)
    {
	  byte error = 0xff;
	  // BCD range and 99
	  if ((IN >= 0) && (IN <= 99))
	  {
	    error = 0;
	    byte val = (byte)IN;
	    sbyte nibble = 0;
	    // Each pass puts the lowest decimal digit into the next nibble, so 47 gives 0x07 and then
	    // 0x47; IN=0 skips the loop and returns 0.
	    while (val != 0)
	    {
		    error = (byte)(error | ((val % 10) << nibble));
		    val /= 10;
		    nibble += 4;
	    }
	  }
      return error;
	}

    static public bool __Process_ENO(out byte OUT, [VAR_INPUT("SINT"),NameVisible(false)]sbyte IN)
    {
      bool noErr = true;
      byte error = 0xff;
      // check BCD range and 99
      if ((IN >= 0) && (IN <= 99))
      {
        error = 0;
        byte val = (byte)IN;
        sbyte nibble = 0;
        while(val != 0)
        {
          error = (byte)(error | ((val % 10) << nibble));
          val /= 10;
          nibble += 4;
        }
      }
      else
      {
        noErr = false;
      }
      OUT = error;
      return noErr;
    }
  }
}
