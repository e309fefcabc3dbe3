/*
 * Copies IN1 into the output SEL_STRING when G is TRUE and IN0 when G is FALSE, and is marked
 * obsolete in favour of SEL. The private Sel copies only if the chosen input's current length fits
 * within the output's maximum length. On failure __Process logs the error and aborts the domain,
 * while __Process_ENO returns false.
 */
using System;
using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
  /*******************************************************************************
    SEL
   ******************************************************************************/ 
  [FUNCTION("STRING")]
  [Obsolete("Please use SEL instead.") ]
  public class SEL_STRING
  {
    //------------------- C- BLOCK 
    static public void __Process(ref IecStringEx SEL_STRING, [VAR_INPUT("BOOL")]bool G,	[VAR_INPUT("STRING", true)]ref IecStringEx IN0, [VAR_INPUT("STRING", true)]ref IecStringEx IN1) 
    {
      ushort errorQ, errorID;
      Sel(ref SEL_STRING,G,ref IN0, ref IN1, out errorID, out errorQ);
      if (errorID != 0) 
      {
        // Sel only ever reports output-too-short, so these fixed codes are the ones it set.
        ErrorLog.SetError((ushort)ErrorCodes.StrErrOutputTooShortQualifier, (ushort)ErrorCodes.StrErrOutputTooShortIdentifier, PcosDomain.GetHandle());
        PcosDomain.Abort((ushort)SystemEvents.ExcString);
      }
    }

    static public bool __Process_ENO(ref IecStringEx SEL_STRING, [VAR_INPUT("BOOL")]bool G,	[VAR_INPUT("STRING", true)]ref IecStringEx IN0, [VAR_INPUT("STRING", true)]ref IecStringEx IN1) 
    {
      ushort errorQ, errorID;
      Sel(ref SEL_STRING, G, ref IN0, ref IN1, out errorID, out errorQ);
      return (errorID == 0);
    }

    static private void Sel(ref IecStringEx SEL_STRING, bool G, ref IecStringEx IN0, ref IecStringEx IN1, out ushort errorID, out ushort errorQ)
    {
      errorID = 0;
      errorQ = 0;
      if (G) // SEL_STRING:=IN1
      {
        // Equal lengths fit: a 10-character IN1 copies into an output of maximum length 10, while
        // an 11-character one sets the error and leaves the output as it was.
        if (IN1.currentLength <= SEL_STRING.maximumLength)
        {
          IecStringEx.Copy(ref IN1, ref SEL_STRING);
        }
        else
        {
          errorID = (ushort)ErrorCodes.StrErrOutputTooShortIdentifier;
          errorQ = (ushort)ErrorCodes.StrErrOutputTooShortQualifier;
        }
      }
      else // SEL_STRING:=IN0
      {
        if (IN0.currentLength <= SEL_STRING.maximumLength)
        {
          IecStringEx.Copy(ref IN0, ref SEL_STRING);
        }
        else
        {
          errorID = (ushort)ErrorCodes.StrErrOutputTooShortIdentifier;
          errorQ = (ushort)ErrorCodes.StrErrOutputTooShortQualifier;
        }
      }
    }
  }
}
