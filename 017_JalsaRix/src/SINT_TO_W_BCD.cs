/*
 * Converts a non-negative SINT into packed BCD in a WORD, with four bits per decimal digit. A
 * negative input returns ushort.MaxValue (0xFFFF), and __Process_ENO then returns false.
 */
using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
	/*******************************************************************************
          SINT_TO_W_BCD
         ******************************************************************************/
  [FUNCTION("WORD")]
  public class SINT_TO_W_BCD
  {
    //------------------- IL-Method
    static public ushort __Process([NameVisible(false), VAR_INPUT("SINT")]sbyte IN)
    { 
      ushort error = ushort.MaxValue;
      // check BCD range
      if (IN >= 0)
      {
	      error = 0;
	      ushort val = (ushort)IN;
	      short nibble = 0;
	      // The lowest digit comes first, so 99 gives 0x9 and then 0x99; a SINT has at most three
	      // digits, which fit in 12 of the 16 bits, and 0 skips the loop.
	      while(val != 0)
	      {
		      error |= (ushort)((val % 10) << nibble);
		      val /= 10;
		      nibble += 4;
	      }
	    }
	    return error;
	  }

    static public bool __Process_ENO(out ushort OUT, [NameVisible(false), VAR_INPUT("SINT")]sbyte IN)
    { 
      bool noErr = true;
      ushort error = ushort.MaxValue;
      // check BCD range
      if (IN >= 0)
      {
	      error = 0;
	      ushort val = (ushort)IN;
	      short nibble = 0;
	      while(val != 0)
	      {
		      error |= (ushort)((val % 10) << nibble);
		      val /= 10;
		      nibble += 4;
	      }
	    }
      else
      {
        noErr = false;
      }
      OUT =  error;
      return (noErr);
	  }
  }
}
