/*
 * Converts a non-negative SINT into packed BCD in a DWORD, with four bits per decimal digit. A
 * negative input gives 0xFFFFFFFF, and __Process_ENO also returns false.
 */
using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
	/*******************************************************************************
          SINT_TO_D_BCD
         ******************************************************************************/
  [FUNCTION("DWORD")]
  public class SINT_TO_D_BCD
  {
    //------------------- IL-Method
    static public uint __Process([VAR_INPUT("SINT"),NameVisible(false)]sbyte IN)
    {
	  uint error = 0xffffffff;
	  // check BCD range
	  if (IN >= 0)
	  {
	    error = 0;
	    uint val = (uint)IN;
	    int nibble = 0;
	    // Digits fill the nibbles from the lowest up: 127 becomes 0x7, then 0x27, then 0x127, the
	    // largest result a SINT can produce.
	    while (val != 0)
	    {
		    error |= (val % 10) << nibble;
		    val /= 10;
		    nibble += 4;
	    }
	  }
      return error;
	}

    static public bool __Process_ENO(out uint OUT, [VAR_INPUT("SINT"),NameVisible(false)]sbyte IN)
    {
      bool noErr = true;
      uint error = 0xffffffff;
	  // check BCD range
	  if (IN >= 0)
	  {
	    error = 0;
	    uint val = (uint)IN;
	    int nibble = 0;
	    while(val != 0)
	    {
		    error |= (val % 10) << nibble;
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
