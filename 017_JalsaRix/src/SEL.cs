using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
	/*******************************************************************************
          SEL
         ******************************************************************************/ 
  [FUNCTION("ANY")]
  public class SEL
  {    
    // now as C-Block because of supporting STRING output
    unsafe static public bool __Process_ENO(ref IecStringEx SEL, [VAR_INPUT("BOOL")]bool G, [VAR_INPUT("ANY", true)]ref IecStringEx  IN0, [VAR_INPUT("ANY", true)]ref IecStringEx IN1) 
    {
      // redirecting the function to the old SEL
      return SEL_STRING.__Process_ENO(ref SEL, G, ref IN0, ref IN1);
    }

  }
}
