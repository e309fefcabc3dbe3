/*
 * Implements the string function RIGHT, which writes the last IN2 characters of IN1 into the
 * output string RIGHT. Every entry point checks the length against the output's maximum length and
 * the input's current length. All of them then share the private pointer-based Right, which copies
 * the tail and zero-terminates it. The ANY_INT entry points check IN2's type and set detailed
 * error codes: __Process logs them and aborts with ExcString, while __Process_ENO only returns
 * false. The DINT, UDINT and LINT overloads convert IN2 to short and apply the same checks without
 * error codes, and any failure leaves RIGHT empty.
 */
using System;
using Eclr.Pcos;
using Eclr;
using System.Iec61131Lib;
namespace JalsaRix
{
	/*******************************************************************************
          RIGHT
         ******************************************************************************/
  [FUNCTION("STRING")]
  public class RIGHT
  {
	
    //------------------- C- BLOCK 
    unsafe static public void __Process(ref IecStringEx RIGHT, [VAR_INPUT("STRING", true)]ref IecStringEx IN1, [VAR_INPUT("ANY_INT", true)]ref Any IN2) 
    {
	  ushort errorID = 0;
	  ushort errorQ = 0;
      // Right always assigns both codes, and errorID stays 0 only when the copy went through.
      Right(ref RIGHT, ref IN1, ref IN2, out errorID, out errorQ);
	  if (errorID != 0) 
      {
        ErrorLog.SetError(errorQ,errorID,PcosDomain.GetHandle());
        PcosDomain.Abort((ushort)SystemEvents.ExcString);
      }
	}
    unsafe static public bool __Process_ENO(ref IecStringEx RIGHT, [VAR_INPUT("STRING", true)]ref IecStringEx IN1, ref Any IN2) 
    {
	  ushort errorID = 0;
	  ushort errorQ = 0;
	  Right(ref RIGHT, ref IN1, ref IN2, out errorID, out errorQ);
	  return (errorID == 0);
	}

    /// <summary>
    /// The checks run in a fixed order (type, output capacity, input length, sign) and only the
    /// first failure sets the codes; for example IN1="ABCDE" with IN2=7 and an output of maximum
    /// length 10 passes the capacity test but fails as input too short.
    /// </summary>
    unsafe static private void Right(ref IecStringEx RIGHT,ref IecStringEx IN1,ref Any IN2, out ushort errorID, out ushort errorQ)
    {
      byte* outstr = RIGHT.GetIecString();
      errorID = 0;
      errorQ = 0;
      short VARlen;
      // CheckAnyIntLimited hands the length back as a short, and a false result from it is
      // reported as an invalid data type.
      if(!FWUtils.CheckAnyIntLimited(ref IN2, out VARlen))
      {
        errorQ = (ushort)ErrorCodes.StrErrInvDTypeQualifier;
        errorID = (ushort)ErrorCodes.StrErrInvDTypeIdentifier;
      }
      else
      {
        if(VARlen>RIGHT.maximumLength)
        {
          errorQ = (ushort)ErrorCodes.StrErrOutputTooShortQualifier;
          errorID = (ushort)ErrorCodes.StrErrOutputTooShortIdentifier;
        }
        else
        {
          if (VARlen > IN1.currentLength)
          {
            errorQ = (ushort)ErrorCodes.StrErrInputTooShortQualifier;
            errorID = (ushort)ErrorCodes.StrErrInputTooShortIdentifier;
          }
          else
          {
            if (VARlen < 0)
            {
              errorQ = (ushort)ErrorCodes.StrErrInvParQualifier;
              errorID = (ushort)ErrorCodes.StrErrInvParIdentifier;
            }
            else
            {
              byte* inStr = IN1.GetIecString();
              Right(inStr, outstr, VARlen, IN1.currentLength);
              RIGHT.currentLength = VARlen;
            }
          }
        }
      }
      // On any error the output is emptied, with length 0 and a terminator in its first byte.
      if(errorID != 0)
      {
        RIGHT.currentLength = 0;
        *outstr = 0;
      }
    }

    /// <summary>
    /// The source starts inStrLen - len bytes in; for "ABCDE" and len 2 it copies "DE" from offset
    /// 3 and puts the terminator at pOutStr[2].
    /// </summary>
    unsafe static private void Right(byte* pInStr, byte* pOutStr, short len, short inStrLen)
    {
      // When output and input are one buffer, source and destination overlap, so that case goes to
      // FWUtils.MemCopy rather than Helper.Copy.
      if (pOutStr != pInStr )
        Helper.Copy(pOutStr, pInStr + inStrLen - len, (uint)len);
      else
        FWUtils.MemCopy(pOutStr, pInStr + inStrLen - len, len);
      pOutStr[len] = 0;
    }

    unsafe static public bool __Process_ENO(ref IecStringEx RIGHT, [VAR_INPUT("STRING", true)]ref IecStringEx IN1, [VAR_INPUT("DINT", true)]Int32 IN2) 
    {
      byte* outstr = RIGHT.GetIecString() ;
      bool noErr = true;
      short VARlen = 0;
      FWUtils.CheckInt32Limited(IN2, out VARlen);
      // These are the three range checks of the ANY_INT path in one condition, and failure is
      // reported only through the returned Boolean.
      if (VARlen > RIGHT.maximumLength || VARlen > IN1.currentLength || (VARlen < 0) )
      {
        noErr = false;
      }
      else
      {
        byte* inStr= IN1.GetIecString();
        Right(inStr, outstr, VARlen, IN1.currentLength);
        RIGHT.currentLength = VARlen;
      }
      if (!noErr)
      {
        RIGHT.currentLength = 0 ;
        // currentLength was just set to 0, so this writes the terminator into the first byte.
        outstr[RIGHT.currentLength] = 0 ;
      }
      return (noErr);
    }

    /// <summary>
    /// Same as the DINT overload, but the UDINT value goes through CheckUInt32Limited.
    /// </summary>
    unsafe static public bool __Process_ENO(ref IecStringEx RIGHT, [VAR_INPUT("STRING", true)]ref IecStringEx IN1, [VAR_INPUT("UDINT", true)]UInt32 IN2) 
    {
      byte* outstr = RIGHT.GetIecString() ;
      bool noErr = true;
      short VARlen = 0;
      FWUtils.CheckUInt32Limited(IN2, out VARlen);
      if (VARlen > RIGHT.maximumLength || VARlen > IN1.currentLength || (VARlen < 0) )
      {
        noErr = false;
      }
      else
      {
        byte* inStr= IN1.GetIecString();
        Right(inStr, outstr, VARlen, IN1.currentLength);
        RIGHT.currentLength = VARlen;
      }
      if (!noErr)
      {
        RIGHT.currentLength = 0 ;
        outstr[RIGHT.currentLength] = 0 ;
      }
      return (noErr);
    }

    /// <summary>
    /// Same as the DINT overload, but the LINT value goes through CheckInt64Limited.
    /// </summary>
    unsafe static public bool __Process_ENO(ref IecStringEx RIGHT, [VAR_INPUT("STRING", true)]ref IecStringEx IN1, [VAR_INPUT("LINT", true)]Int64 IN2) 
    {
      byte* outstr = RIGHT.GetIecString() ;
      bool noErr = true;
      short VARlen = 0;
      FWUtils.CheckInt64Limited(IN2, out VARlen);
      if (VARlen > RIGHT.maximumLength || VARlen > IN1.currentLength || (VARlen < 0) )
      {
        noErr = false;
      }
      else
      {
        byte* inStr= IN1.GetIecString();
        Right(inStr, outstr, VARlen, IN1.currentLength);
        RIGHT.currentLength = VARlen;
      }
      if (!noErr)
      {
        RIGHT.currentLength = 0 ;
        outstr[RIGHT.currentLength] = 0 ;
      }
      return (noErr);
    }
  }
}
