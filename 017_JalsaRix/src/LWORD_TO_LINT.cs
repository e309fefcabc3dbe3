using System;
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("LINT", IsInline = true)]
  public static class LWORD_TO_LINT
  {
    public static Int64 __Process
    (
      [NameVisible(false), VAR_INPUT("LWORD")] 
      UInt64 IN)
    {
      return (Int64)IN;
    }

    public static bool __Process_ENO(
      out 
      Int64 OUT,
      [VAR_INPUT("LWORD"), NameVisible(false)] 
      UInt64 IN)
    {
      OUT = (Int64)IN;
      // Values above 9223372036854775807 clear ENO; OUT still gets the bits, e.g.
      // 0x8000000000000000 gives Int64.MinValue.
      return (IN <= 9223372036854775807);
    }
  }
}
