/*
 * Rounds a double to SByte half away from zero, so -127.6 becomes -128.1 and truncates to -128.
 * ENO requires the unrounded input to lie in -128 to 127 inclusive.
 */
using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("SINT", IsInline = true)]
  public static class LREAL_TO_SINT
  {
    public static SByte __Process
      (
      [NameVisible(false), VAR_INPUT("LREAL")] 
      Double IN)
    {
      return (SByte)(IN > (Double)0.0 ?
                               IN + 0.5 : IN - 0.5);
    }

    public static bool __Process_ENO(out 
                              SByte OUT,
                              [NameVisible(false), VAR_INPUT("LREAL")]
                              Double IN)
    {
      OUT = (SByte)(IN > (Double)0.0 ?
                              IN + 0.5 : IN - 0.5);
      return ((IN >= -128.0) && (IN <= 127.0));
    }
  }
}
