/*
 * Implements IEC 61131-3 standard library blocks for the Eclr runtime: a falling-edge detector,
 * string comparisons, the INSERT and LEFT string functions, LEN, integer-to-BCD conversions and
 * INT-to-STRING formatting. Each function type has a static __Process entry, and several also have
 * an __Process_ENO variant that reports success as a bool instead of aborting. The function block
 * F_TRIG keeps state between __Process calls on the same instance. INSERT and LEFT send their
 * ANY_INT variants through one checking method that yields an error qualifier and identifier pair;
 * __Process logs the pair and aborts the domain, while __Process_ENO only returns false. String
 * results are written in place into the caller's IecStringEx buffer, with currentLength and a
 * terminating zero byte set together, and are reset to length zero when a check fails.
 */
namespace JalsaRix
{
    using System;
    using System.Runtime.CompilerServices;
    using Eclr;
    using System.Iec61131Lib;
    
    
    /// <summary>
    /// The state in bLastClk lives in each instance, so edges are detected only between successive
    /// __Process calls on the same instance.
    /// </summary>
    [System.Iec61131Lib.FUNCTION_BLOCK()]
    public class F_TRIG
    {
        
        [System.Iec61131Lib.VAR_INPUT("BOOL")]
        public bool CLK;
        
        [System.Iec61131Lib.VAR_OUTPUT("BOOL")]
        public bool Q;
        
        /// <summary>
        /// Holds the CLK value from the previous __Process call. It starts false, so the first call
        /// never sets Q, whatever CLK is.
        /// </summary>
        private bool bLastClk;
        
        public void __Init()
        {
        }
        
        public void __Process()
        {
            // Q is true only when CLK is false now and was true on the last call, so it lasts one
            // call after a falling edge. For example, the CLK sequence 1, 0, 0 gives Q 0, 1, 0.
            this.Q = !this.CLK & this.bLastClk;
            // This is stored after Q is computed. If the two lines were swapped, CLK would be
            // compared with itself and Q would stay false.
            this.bLastClk = this.CLK;
        }
    }
    
    /// <summary>
    /// Returns TRUE when FWUtils.StringCompare of IN1's buffer against IN2's buffer gives zero or a
    /// positive value. Only the sign of that result is used.
    /// </summary>
    [System.Iec61131Lib.FUNCTION("BOOL")]
    public class GE_STRING
    {
        
        public static unsafe bool __Process([System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN1, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN2)
        {
            bool result = false;
            if ((FWUtils.StringCompare(IN1.GetIecString(), IN2.GetIecString()) >= 0))
            {
                result = true;
            }
            return result;
        }
    }
    
    /// <summary>
    /// Same as GE_STRING, except that a zero comparison result gives FALSE.
    /// </summary>
    [System.Iec61131Lib.FUNCTION("BOOL")]
    public class GT_STRING
    {
        
        public static unsafe bool __Process([System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN1, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN2)
        {
            bool result = false;
            if ((FWUtils.StringCompare(IN1.GetIecString(), IN2.GetIecString()) > 0))
            {
                result = true;
            }
            return result;
        }
    }
    
    /// <summary>
    /// Builds IN1 with IN2 spliced in after IN1's first P characters and writes the result into the
    /// caller's output string INSERT. The ANY_INT entries share the checking Insert method. The
    /// DINT, UDINT and LINT __Process_ENO overloads repeat the same checks inline, without error
    /// codes.
    /// </summary>
    [System.Iec61131Lib.FUNCTION("STRING")]
    public class INSERT
    {
        
        /// <summary>
        /// Aborting entry point. When Insert reports an error, it records the qualifier and
        /// identifier against the current domain and then aborts the domain with the string
        /// exception event.
        /// </summary>
        public static void __Process(ref System.Iec61131Lib.IecStringEx INSERT, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN1, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN2, [System.Iec61131Lib.VAR_INPUT("ANY_INT", true)] ref System.Iec61131Lib.Any P)
        {
            ushort errorID = 0;
            ushort errorQ = 0;
            Insert(ref INSERT, ref IN1, ref IN2, ref P, out errorID, out errorQ);
            // Only errorID decides failure; errorQ just qualifies it for the error log.
            if ((errorID != 0))
            {
                Eclr.ErrorLog.SetError(errorQ, errorID, Eclr.Pcos.PcosDomain.GetHandle());
                Eclr.Pcos.PcosDomain.Abort((ushort)Eclr.Pcos.SystemEvents.ExcString);
            }
        }
        
        /// <summary>
        /// Non-aborting ANY_INT variant with the same checks as __Process. A failure only turns
        /// into a false return and leaves INSERT empty.
        /// </summary>
        public static bool __Process_ENO(ref System.Iec61131Lib.IecStringEx INSERT, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN1, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN2, [System.Iec61131Lib.VAR_INPUT("ANY_INT", true)] ref System.Iec61131Lib.Any P)
        {
            ushort errorID = 0;
            ushort errorQ = 0;
            Insert(ref INSERT, ref IN1, ref IN2, ref P, out errorID, out errorQ);
            // True exactly when Insert set no error identifier.
            return (errorID == 0);
        }
        
        /// <summary>
        /// Checks P, the total length, buffer aliasing and the position in a fixed order. It stops
        /// at the first failing check with that check's qualifier/identifier pair; otherwise it
        /// splices through the pointer overload. errorID and errorQ stay zero only on success.
        /// </summary>
        public static unsafe void Insert(ref System.Iec61131Lib.IecStringEx INSERT, ref System.Iec61131Lib.IecStringEx IN1, ref System.Iec61131Lib.IecStringEx IN2, ref System.Iec61131Lib.Any P, out ushort errorID, out ushort errorQ)
        {
            // B.5.4.2 Character string functions according to IEC 61131-3
            // F8 INSERT:   W#( STRING[n1],STRING[n2], ANY_INT) → STRING[n1+n2]
            byte* sIN2 = IN2.GetIecString();
            // Pointer to the output's characters. It is also compared with IN2's buffer below to
            // detect that both are the same variable.
            byte* sOUT = INSERT.GetIecString();
            errorID = 0;
            errorQ = 0;
            short len;
            short pos;
            // Any_INT für Position
            bool ok;
            // Reads P, whichever integer type it holds, into the short pos. A false result is
            // reported as the wrong data type error for P.
            ok = FWUtils.CheckAnyIntLimited(ref P, out pos);
            if ((ok == false))
            {
                // ErrorID 023: Wrong data type on "P" input
                errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrInvDTypeQualifier;
                errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrInvDTypeIdentifier;
            }
            else
            {
                // The output must hold both inputs whole. For example, IN1 of 4 and IN2 of 2
                // characters need an INSERT.maximumLength of at least 6. len is kept for the
                // terminator position and the new currentLength.
                ok = ((len = (short)(IN1.currentLength + IN2.currentLength)) <= INSERT.maximumLength);
                if ((ok == false))
                {
                    // ErrorID 018: Invalid length for string IN
                    errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrOutputTooShortQualifier;
                    errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrOutputTooShortIdentifier;
                }
                else
                {
                    // The output may share IN1's buffer but not IN2's. The splice writes IN1's
                    // prefix and tail into the output before copying IN2, which would overwrite
                    // IN2's characters before they are read.
                    ok = (sOUT != sIN2);
                    if ((ok == false))
                    {
                        // ErrorID 021:  Identical variables at inputs "INSERT" and "IN2"
                        errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrIdenticalQualifier;
                        errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrIdenticalIdentifier;
                    }
                    else
                    {
                        // pos counts how many characters of IN1 stay in front of IN2. It may equal
                        // IN1.currentLength, which appends IN2 at the end.
                        ok = (IN1.currentLength >= pos);
                        if ((ok == false))
                        {
                            // ErrorID 019: Position is past end of string "IN"
                            errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrInputTooShortQualifier;
                            errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrInputTooShortIdentifier;
                        }
                        else
                        {
                            // A pos of zero is rejected, so IN2 can never go before IN1's first
                            // character; the valid range is 1 to IN1.currentLength.
                            ok = ((pos > 0));
                            if ((ok == false))
                            {
                                // ErrorID 020:  Position is zero or negative
                                errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrInvParQualifier;
                                errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrInvParIdentifier;
                            }
                            else
                            {
                                // For example, IN1 "ABCD", IN2 "xy" and pos 2 give "ABxyCD" with
                                // len 6.
                                Insert(sOUT, IN1.GetIecString(), sIN2, pos, IN1.currentLength, IN2.currentLength, len);
                                // currentLength is updated only after the bytes and the terminator
                                // have been written.
                                INSERT.currentLength = len;
                            }
                        }
                    }
                }
            }
            // error occured and output was not initalized
            ok = (errorID == 0);
            // Every failed check ends up here. The output is reset to length zero with a zero
            // first byte, so it reads as an empty string.
            if ((ok == false))
            {
                // finishing
                INSERT.currentLength = 0; // empty string
                *sOUT = 0;
            }
        }
        
        /// <summary>
        /// Splices without any checks, relying on the caller's validation. It keeps IN1's first pos
        /// bytes, moves IN1's remaining len1-pos bytes to start at pos+len2, copies IN2's len2
        /// bytes into the gap at pos, and writes a zero at outStrLen. The tail is placed before IN2
        /// is copied because, when output and IN1 share a buffer, copying IN2 first would overwrite
        /// the tail. With "ABCD", "xy" and pos 2, "AB" stays, "CD" goes to offsets 4-5, "xy" to
        /// offsets 2-3, and the zero to offset 6.
        /// </summary>
        private static unsafe void Insert(byte* pOutStr, byte* pInStr1, byte* pInStr2, short pos, short len1, short len2, short outStrLen)
        {
            // copy first part till position        
            if ((pOutStr != pInStr1))
            {
                // With separate buffers the prefix is copied here. When the output is IN1's own
                // buffer, the prefix is already in place and only the tail is shifted, through
                // FWUtils.MemCopy.
                Eclr.Helper.Copy(pOutStr, pInStr1, ((uint)(pos)));
                // copy second part from position
                Eclr.Helper.Copy(((pOutStr + pos) 
                                + len2), ((pInStr1 + pos)), ((uint)((len1 - pos))));
            }
            else
            {
                // missing move utility(overlapped)
                FWUtils.MemCopy(((pOutStr + pos) 
                                + len2), ((pInStr1 + pos)), ((short)((len1 - pos))));
            }
            // the part from Input String 2       
            Eclr.Helper.Copy((pOutStr + pos), pInStr2, ((uint)(len2)));
            // setting the term. 0
            *((pOutStr + outStrLen)) = 0;
        }
        
        /// <summary>
        /// DINT-typed non-aborting overload. It narrows P to a short with
        /// FWUtils.CheckInt32Limited, applies the same length, aliasing and position checks as
        /// Insert in one expression, and reports failure only as false, with no error codes.
        /// </summary>
        public static unsafe bool __Process_ENO(ref System.Iec61131Lib.IecStringEx INSERT, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN1, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN2, [System.Iec61131Lib.VAR_INPUT("DINT", true)] int P)
        {
            // B.5.4.2 Character string functions according to IEC 61131-3
            // F8 INSERT:   W#( STRING[n1],STRING[n2], ANY_INT) → STRING[n1+n2]
            byte* sIN2 = IN2.GetIecString();
            byte* sOUT = INSERT.GetIecString();
            short len, pos;
            bool ok = true;
            // Any_INT für Position
            FWUtils.CheckInt32Limited(P, out pos);
            // len is assigned in the first operand, which && always evaluates, so it holds the
            // combined length whenever the splice runs. The later operands are skipped as soon as
            // one fails.
            ok = ((((((len = (short)(IN1.currentLength + IN2.currentLength)) <= INSERT.maximumLength) && (sOUT != sIN2)) 
                        && (IN1.currentLength >= pos)) 
                        && (pos > 0)));
            // ERROR not ok
            if ((ok == false))
            {
                ok = false;
            }
            else
            {
                Insert(sOUT, IN1.GetIecString(), sIN2, pos, IN1.currentLength, IN2.currentLength, len);
                INSERT.currentLength = len;
            }
            // error occured and output was not initalized
            if ((ok == false))
            {
                // finishing
                INSERT.currentLength = 0; // empty string
                *sOUT = 0;
            }
            // True means INSERT holds the spliced string; false means INSERT was emptied.
            return ok;
        }
        
        /// <summary>
        /// Same steps as the DINT overload, except that P is narrowed through
        /// FWUtils.CheckUInt32Limited.
        /// </summary>
        public static unsafe bool __Process_ENO(ref System.Iec61131Lib.IecStringEx INSERT, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN1, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN2, [System.Iec61131Lib.VAR_INPUT("UDINT", true)] uint P)
        {
            // B.5.4.2 Character string functions according to IEC 61131-3
            // F8 INSERT:   W#( STRING[n1],STRING[n2], ANY_INT) → STRING[n1+n2]
            byte* sIN2 = IN2.GetIecString();
            byte* sOUT = INSERT.GetIecString();
            short len, pos;
            bool ok = true;
            // Any_INT für Position
            FWUtils.CheckUInt32Limited(P, out pos);
            ok = ((((((len = (short)(IN1.currentLength + IN2.currentLength)) <= INSERT.maximumLength) && (sOUT != sIN2)) 
                        && (IN1.currentLength >= pos)) 
                        && (pos > 0)));
            // ERROR not ok
            if ((ok == false))
            {
                ok = false;
            }
            else
            {
                Insert(sOUT, IN1.GetIecString(), sIN2, pos, IN1.currentLength, IN2.currentLength, len);
                INSERT.currentLength = len;
            }
            // error occured and output was not initalized
            if ((ok == false))
            {
                // finishing
                INSERT.currentLength = 0; // empty string
                *sOUT = 0;
            }
            return ok;
        }
        
        /// <summary>
        /// Same steps as the DINT overload, except that P is narrowed through
        /// FWUtils.CheckInt64Limited.
        /// </summary>
        public static unsafe bool __Process_ENO(ref System.Iec61131Lib.IecStringEx INSERT, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN1, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN2, [System.Iec61131Lib.VAR_INPUT("LINT", true)] long P)
        {
            // B.5.4.2 Character string functions according to IEC 61131-3
            // F8 INSERT:   W#( STRING[n1],STRING[n2], ANY_INT) → STRING[n1+n2]
            byte* sIN2 = IN2.GetIecString();
            byte* sOUT = INSERT.GetIecString();
            short len, pos;
            bool ok = true;
            // Any_INT für Position
            FWUtils.CheckInt64Limited(P, out pos);
            ok = ((((((len = (short)(IN1.currentLength + IN2.currentLength)) <= INSERT.maximumLength) && (sOUT != sIN2)) 
                        && (IN1.currentLength >= pos)) 
                        && (pos > 0)));
            // ERROR not ok
            if ((ok == false))
            {
                ok = false;
            }
            else
            {
                Insert(sOUT, IN1.GetIecString(), sIN2, pos, IN1.currentLength, IN2.currentLength, len);
                INSERT.currentLength = len;
            }
            // error occured and output was not initalized
            if ((ok == false))
            {
                // finishing
                INSERT.currentLength = 0; // empty string
                *sOUT = 0;
            }
            return ok;
        }
    }
    
    /// <summary>
    /// Packs an INT from 0 to 99 into one byte as two BCD digits, with the tens in the high nibble
    /// and the units in the low nibble.
    /// </summary>
    [System.Iec61131Lib.FUNCTION("BYTE")]
    public class INT_TO_B_BCD
    {
        
        /// <summary>
        /// Input that is negative or above 99 returns 0xFF instead of a BCD value.
        /// </summary>
        public static byte __Process([System.Iec61131Lib.VAR_INPUT("INT"), System.Iec61131Lib.NameVisible(false)] short IN)
        {
            // 2#0000 0000 bis 2#1001 1001 = 0 bis 99
            // ( -1 ) als Fehlerwert bei Überlauf
            byte OUT = 0xFF;
            byte loW;
            sbyte i;
            // checked negative value
            if ((((IN < 0) 
                        || (IN > 99)) 
                        == false))
            {
                // An input of zero skips the loop below and returns 0.
                OUT = 0;
                loW = ((byte)(IN));
                i = 0;
                // Reihenfolge des Loops beachten
                while ((loW > 0))
                {
                    // Each pass ORs the current lowest decimal digit into the nibble at bit offset
                    // i. For 47, the 7 goes to bits 0-3 and then the 4 to bits 4-7, giving 0x47.
                    OUT = ((byte)((OUT 
                                    | (byte)((loW % 10) << i))));
                    // Drops the digit just stored. The loop ends when no digits remain, so unused
                    // high nibbles keep their starting value of zero.
                    loW = ((byte)((loW / 10)));
                    i = ((sbyte)((i + 4)));
                }
            }
            return OUT;
        }
        
        /// <summary>
        /// Same conversion, reported through the return value: false for input outside 0 to 99,
        /// with OUT left at 0xFF.
        /// </summary>
        public static bool __Process_ENO(out System.Byte OUT, [System.Iec61131Lib.VAR_INPUT("INT"), System.Iec61131Lib.NameVisible(false)] short IN)
        {
            // 2#0000 0000 bis 2#1001 1001 = 0 bis 99
            // ( -1 ) als Fehlerwert bei Überlauf
            OUT = 0xFF;
            byte loW;
            sbyte i;
            bool ok = true;
            // checked negative value
            if ((((IN < 0) 
                        || (IN > 99)) 
                        == false))
            {
                OUT = 0;
                loW = ((byte)(IN));
                i = 0;
                // Reihenfolge des Loops beachten
                while ((loW > 0))
                {
                    OUT = ((byte)((OUT 
                                    | (byte)((loW % 10) << i))));
                    loW = ((byte)((loW / 10)));
                    i = ((sbyte)((i + 4)));
                }
            }
            else
            {
                ok = false;
            }
            return ok;
        }
    }
    
    /// <summary>
    /// Packs a non-negative INT into a DWORD of up to five BCD digits. For example, 32767 becomes
    /// 0x00032767, which uses only the low 20 bits.
    /// </summary>
    [System.Iec61131Lib.FUNCTION("DWORD")]
    public class INT_TO_D_BCD
    {
        
        /// <summary>
        /// Every non-negative INT fits, so only a negative input fails; it returns uint.MaxValue.
        /// </summary>
        public static uint __Process([System.Iec61131Lib.NameVisible(false), System.Iec61131Lib.VAR_INPUT("INT")] short IN)
        {
            // 16#0000_0000 bis 16#0003_2767 = 0 bis 32767
            // ( -1 ) als Fehlerwert bei negativem Eingang
            uint OUT = uint.MaxValue;
            uint loW;
            int i;
            // checked negative value
            if ((IN >= 0))
            {
                OUT = 0;
                loW = ((uint)(IN));
                i = 0;
                // Reihenfolge des Loops beachten
                while ((loW > 0))
                {
                    // Uses the same digit loop as INT_TO_B_BCD on 32-bit values. For 1234, the
                    // digits 4, 3, 2 and 1 go into nibbles 0 to 3, giving 0x1234. i reaches at
                    // most 20 for five digits, so the sbyte cast keeps the shift amount intact.
                    OUT = (OUT 
                                    | ((loW % 10) << i));
                    loW = (loW / 10);
                    i = ((sbyte)((i + 4)));
                }
            }
            return OUT;
        }
        
        /// <summary>
        /// Returns false for negative input and leaves OUT at uint.MaxValue; otherwise it returns
        /// true with the BCD value in OUT.
        /// </summary>
        public static bool __Process_ENO(out System.UInt32 OUT, [System.Iec61131Lib.NameVisible(false), System.Iec61131Lib.VAR_INPUT("INT")] short IN)
        {
            // 16#0000_0000 bis 16#0003_2767 = 0 bis 32767
            // ( -1 ) als Fehlerwert bei negativem Eingang
            OUT = uint.MaxValue;
            uint loW;
            int i;
            bool ok = true;
            // checked negative value
            if ((IN >= 0))
            {
                OUT = 0;
                loW = ((uint)(IN));
                i = 0;
                // Reihenfolge des Loops beachten
                while ((loW > 0))
                {
                    OUT = (OUT 
                                    | ((loW % 10) << i));
                    loW = (loW / 10);
                    i = ((sbyte)((i + 4)));
                }
            }
            else
            {
                ok = false;
            }
            return ok;
        }
    }
    
    /// <summary>
    /// Formats an INT into the output string according to FORMAT. It passes a pointer to the value,
    /// together with the INT type tag, to FWUtils.ValueToString.
    /// </summary>
    [System.Iec61131Lib.FUNCTION("STRING")]
    public class INT_TO_STRING
    {
        
        public static unsafe void __Process(ref System.Iec61131Lib.IecStringEx INT_TO_STRING, [System.Iec61131Lib.VAR_INPUT("INT")] short IN, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx FORMAT)
        {
            // The pointer below refers to this local copy of IN, and the type tag tells
            // ValueToString how to read it.
            short value = IN;
            FWUtils.ValueToString(ref INT_TO_STRING, FWUtils.IecType.INT, ref FORMAT, &value);
        }
        
        /// <summary>
        /// Makes the same call through the ValueToString overload that reports success in ok, and
        /// ok becomes the return value.
        /// </summary>
        public static unsafe bool __Process_ENO(ref System.Iec61131Lib.IecStringEx INT_TO_STRING, [System.Iec61131Lib.VAR_INPUT("INT")] short IN, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx FORMAT)
        {
            bool ok;
            short value = IN;
            FWUtils.ValueToString(out ok, ref INT_TO_STRING, FWUtils.IecType.INT, ref FORMAT, &value);
            return ok;
        }
    }
    
    /// <summary>
    /// Packs an INT from 0 to 9999 into a WORD of four BCD digits; 9999 gives 0x9999. An input of
    /// 10000 or any negative input returns 0xFFFF.
    /// </summary>
    [System.Iec61131Lib.FUNCTION("WORD")]
    public class INT_TO_W_BCD
    {
        
        public static ushort __Process([System.Iec61131Lib.VAR_INPUT("INT"), System.Iec61131Lib.NameVisible(false)] short IN)
        {
            // 16#0000 bis 16#9999 = 0 bis 9999
            // ( -1 ) als Fehlerwert bei Überlauf
            ushort OUT = 0xFFFF;
            ushort loW;
            short i;
            // checked negative value
            if ((((IN < 0) 
                        || (IN > 9999)) 
                        == false))
            {
                OUT = 0;
                loW = ((ushort)(IN));
                i = 0;
                // Reihenfolge des Loops beachten
                while ((loW > 0))
                {
                    // The ushort casts are needed because C# computes the shift and the OR in int.
                    // Four digits fill all 16 bits, with the thousands digit in bits 12-15.
                    OUT = ((ushort)((OUT 
                                    | (ushort)((loW % 10) << i))));
                    loW = ((ushort)((loW / 10)));
                    i = ((short)((i + 4)));
                }
            }
            return OUT;
        }
        
        /// <summary>
        /// Returns false for input outside 0 to 9999 and leaves OUT at 0xFFFF.
        /// </summary>
        public static bool __Process_ENO(out System.UInt16 OUT, [System.Iec61131Lib.VAR_INPUT("INT"), System.Iec61131Lib.NameVisible(false)] short IN)
        {
            // 16#0000 bis 16#9999 = 0 bis 9999
            // ( -1 ) als Fehlerwert bei Überlauf
            OUT = 0xFFFF;
            ushort loW;
            short i;
            bool ok = true;
            // checked negative value
            if ((((IN < 0) 
                        || (IN > 9999)) 
                        == false))
            {
                OUT = 0;
                loW = ((ushort)(IN));
                i = 0;
                // Reihenfolge des Loops beachten
                while ((loW > 0))
                {
                    OUT = ((ushort)((OUT 
                                    | (ushort)((loW % 10) << i))));
                    loW = ((ushort)((loW / 10)));
                    i = ((short)((i + 4)));
                }
            }
            else
            {
                ok = false;
            }
            return ok;
        }
    }
    
    /// <summary>
    /// Copies the first IN2 characters of IN1 into the output string LEFT. As with INSERT, the
    /// ANY_INT entries share one checking method that produces error codes, while the DINT, UDINT
    /// and LINT __Process_ENO overloads check inline and return only a bool.
    /// </summary>
    [System.Iec61131Lib.FUNCTION("STRING")]
    public class LEFT
    {
        
        /// <summary>
        /// When Left reports an error, it logs the error pair for the current domain and aborts the
        /// domain with the string exception event.
        /// </summary>
        public static void __Process(ref System.Iec61131Lib.IecStringEx LEFT, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN1, [System.Iec61131Lib.VAR_INPUT("ANY_INT", true)] ref System.Iec61131Lib.Any IN2)
        {
            ushort errorID = 0;
            ushort errorQ = 0;
            Left(ref LEFT, ref IN1, ref IN2, out errorID, out errorQ);
            if ((errorID != 0))
            {
                Eclr.ErrorLog.SetError(errorQ, errorID, Eclr.Pcos.PcosDomain.GetHandle());
                Eclr.Pcos.PcosDomain.Abort((ushort)Eclr.Pcos.SystemEvents.ExcString);
            }
        }
        
        /// <summary>
        /// Reports an error only as a false return, with LEFT left empty.
        /// </summary>
        public static bool __Process_ENO(ref System.Iec61131Lib.IecStringEx LEFT, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN1, [System.Iec61131Lib.VAR_INPUT("ANY_INT", true)] ref System.Iec61131Lib.Any IN2)
        {
            ushort errorID = 0;
            ushort errorQ = 0;
            Left(ref LEFT, ref IN1, ref IN2, out errorID, out errorQ);
            return (errorID == 0);
        }
        
        /// <summary>
        /// First decodes IN2 by its runtime type into the short len, clamping wider types whose
        /// value is outside the INT range. It then checks len against the output capacity, IN1's
        /// length and zero, in that order, and copies only if all three pass.
        /// </summary>
        public static unsafe void Left(ref System.Iec61131Lib.IecStringEx LEFT, ref System.Iec61131Lib.IecStringEx IN1, ref System.Iec61131Lib.Any IN2, out ushort errorID, out ushort errorQ)
        {
            // B.5.4.2 Character string functions according to IEC 61131-3
            // F0 LEFT:     W#( STRING[n],ANY_INT) → STRING[n]
            byte* sOUT = LEFT.GetIecString();
            errorID = 0;
            errorQ = 0;
            short len = 0;
            // actual characters after process
            ushort type = Eclr.Helper.GetType(IN2.pRuntimeTypeHandle);
            byte* sIN1;
            bool ok = true;
            // Each branch reads the value through a pointer of the matching width. SINT, USINT and
            // INT values always fit a short and are taken unchanged.
            if ((type == (ushort)Eclr.Type.SINT))
            {
                // SINT
                len = *(((sbyte*)(IN2.pValue)));
            }
            else
            {
                if ((type == (ushort)Eclr.Type.USINT))
                {
                    // USINT
                    len = *(((byte*)(IN2.pValue)));
                }
                else
                {
                    if ((type == (ushort)Eclr.Type.INT))
                    {
                        // INT
                        len = *(((short*)(IN2.pValue)));
                    }
                    else
                    {
                        // Changed: conversion of UINT value to INT type
                        if ((type == (ushort)Eclr.Type.UINT))
                        {
                            // Values are clamped rather than wrapped. A UINT of 40000 becomes
                            // 32767 instead of -25536, so it is judged by the length checks as a
                            // large count rather than as a negative one.
                            if ((*(((ushort*)(IN2.pValue))) > 32767))
                            {
                                // UINT too big for INT range
                                len = 32767;
                            }
                            else
                            {
                                len = ((short)(*(((ushort*)(IN2.pValue)))));
                            }
                        }
                        else
                        {
                            // Changed: conversion of DINT value to INT type
                            if ((type == (ushort)Eclr.Type.DINT))
                            {
                                // DINT is clamped at both ends; values inside the INT range are
                                // taken unchanged.
                                if ((*(((int*)(IN2.pValue))) > 32767))
                                {
                                    // DINT too big for INT range
                                    len = 32767;
                                }
                                else
                                {
                                    if ((*(((int*)(IN2.pValue))) < -32768))
                                    {
                                        // DINT too small for INT range
                                        len = -32767;
                                    }
                                    else
                                    {
                                        len = ((short)(*(((int*)(IN2.pValue)))));
                                    }
                                }
                            }
                            else
                            {
                                if ((type == (ushort)Eclr.Type.UDINT))
                                {
                                    // Changed: conversion of UDINT value to INT type
                                    if ((*(((uint*)(IN2.pValue))) > 32767))
                                    {
                                        // UDINT too big for INT range
                                        len = 32767;
                                    }
                                    else
                                    {
                                        len = ((short)(*(((uint*)(IN2.pValue)))));
                                    }
                                }
                                else
                                {
                                    // Changed: conversion of LINT value to INT type
                                    if ((type == (ushort)Eclr.Type.LINT))
                                    {
                                        // LINT uses the same two-sided clamping as DINT.
                                        if ((*(((long*)(IN2.pValue))) > 32767L))
                                        {
                                            // LINT too big for INT range
                                            len = 32767;
                                        }
                                        else
                                        {
                                            if ((*(((long*)(IN2.pValue))) < -32768L))
                                            {
                                                // LINT too small for INT range
                                                len = -32767;
                                            }
                                            else
                                            {
                                                len = ((short)(*(((long*)(IN2.pValue)))));
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if ((type == (ushort)Eclr.Type.ULINT))
                                        {
                                            // Changed: conversion of ULINT value to INT type
                                            if ((*(((ulong*)(IN2.pValue))) > 32767L))
                                            {
                                                // ULINT too big for INT range
                                                len = 32767;
                                            }
                                            else
                                            {
                                                len = ((short)(*(((long*)(IN2.pValue)))));
                                            }
                                        }
                                        else
                                        {
                                            // Any type other than the eight integer types handled
                                            // above is reported as the wrong data type for IN2,
                                            // and len stays 0.
                                            errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrInvDTypeQualifier;
                                            errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrInvDTypeIdentifier;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // From here on, errorID is the only failure flag; a type error skips all of the length
            // checks.
            ok = (errorID == 0);
            if ((ok == true))
            {
                // is max length lower than actual length
                // ErrorID 18 Invalid length for string OUT
                ok = (len <= LEFT.maximumLength);
                if ((ok == false))
                {
                    errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrOutputTooShortQualifier;
                    errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrOutputTooShortIdentifier;
                }
                else
                {
                    // characters member does not exist
                    ok = (len <= IN1.currentLength);
                    if ((ok == false))
                    {
                        // ErrorID 019 (Number of characters is past end of string "IN1")
                        errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrInputTooShortQualifier;
                        errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrInputTooShortIdentifier;
                    }
                    else
                    {
                        // number of character < 0
                        ok = (len >= 0);
                        if ((ok == false))
                        {
                            // ErrorID 020 Number of characters is an invalid negative value
                            // needed, because if type ist a signed integral and n1 <= LEFT.maximumLength     the ok is true
                            errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrInvParQualifier;
                            errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrInvParIdentifier;
                        }
                        else
                        {
                            sIN1 = IN1.GetIecString();
                            // For example, "HELLO" with len 3 writes "HEL" followed by a
                            // terminating zero.
                            Left(sIN1, sOUT, len);
                            LEFT.currentLength = len;
                        }
                    }
                }
            }
            // setting OUT to an empty string         
            ok = (errorID == 0);
            // Any error leaves LEFT as an empty string with a zero first byte.
            if ((ok == false))
            {
                // finishing
                LEFT.currentLength = 0; // empty string
                *sOUT = 0;
            }
        }
        
        /// <summary>
        /// Copies len bytes and writes the terminator at offset len. When output and input are the
        /// same buffer, the prefix is already in place, so only the terminator is written, which
        /// shortens the string in place.
        /// </summary>
        private static unsafe void Left(byte* pInStr, byte* pOutStr, short len)
        {
            // ok copy
            if ((pOutStr != pInStr))
            {
                Eclr.Helper.Copy(pOutStr, pInStr, ((uint)(len)));
            }
            *((pOutStr + len)) = 0;
        }
        
        /// <summary>
        /// DINT overload. It checks IN2 against IN1's length, the output capacity and zero in IN2's
        /// own 32-bit type before narrowing, so no clamping is involved. On failure it sets LEFT's
        /// length to 0 and returns false before any copy.
        /// </summary>
        public static unsafe bool __Process_ENO(ref System.Iec61131Lib.IecStringEx LEFT, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN1, [System.Iec61131Lib.VAR_INPUT("DINT", true)] int IN2)
        {
            bool ok = true;
            if (((((IN2 <= IN1.currentLength) 
                        && (IN2 <= LEFT.maximumLength)) 
                        && (IN2 >= 0)) 
                        == false))
            {
                LEFT.currentLength = 0;
                ok = false;
                return ok;
            }
            else
            {
                // OK situation
                short len;
                FWUtils.CheckInt32Limited(IN2, out len);
                byte* sOUT = LEFT.GetIecString();
                byte* sIN1 = IN1.GetIecString();
                Left(sIN1, sOUT, len);
                LEFT.currentLength = len;
            }
            return ok;
        }
        
        /// <summary>
        /// UDINT overload with the same steps as the DINT one, narrowing through
        /// CheckUInt32Limited.
        /// </summary>
        public static unsafe bool __Process_ENO(ref System.Iec61131Lib.IecStringEx LEFT, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN1, [System.Iec61131Lib.VAR_INPUT("UDINT", true)] uint IN2)
        {
            bool ok = true;
            if (((((IN2 <= IN1.currentLength) 
                        && (IN2 <= LEFT.maximumLength)) 
                        && (IN2 >= 0)) 
                        == false))
            {
                LEFT.currentLength = 0;
                ok = false;
                return ok;
            }
            else
            {
                // OK situation
                short len;
                FWUtils.CheckUInt32Limited(IN2, out len);
                byte* sOUT = LEFT.GetIecString();
                byte* sIN1 = IN1.GetIecString();
                Left(sIN1, sOUT, len);
                LEFT.currentLength = len;
            }
            return ok;
        }
        
        /// <summary>
        /// LINT overload with the same steps as the DINT one, narrowing through CheckInt64Limited.
        /// </summary>
        public static unsafe bool __Process_ENO(ref System.Iec61131Lib.IecStringEx LEFT, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN1, [System.Iec61131Lib.VAR_INPUT("LINT", true)] long IN2)
        {
            bool ok = true;
            if (((((IN2 <= IN1.currentLength) 
                        && (IN2 <= LEFT.maximumLength)) 
                        && (IN2 >= 0)) 
                        == false))
            {
                LEFT.currentLength = 0;
                ok = false;
                return ok;
            }
            else
            {
                // OK situation
                short len;
                FWUtils.CheckInt64Limited(IN2, out len);
                byte* sOUT = LEFT.GetIecString();
                byte* sIN1 = IN1.GetIecString();
                Left(sIN1, sOUT, len);
                LEFT.currentLength = len;
            }
            return ok;
        }
    }
    
    /// <summary>
    /// Returns IN1's stored currentLength without scanning the buffer for the terminating zero, so
    /// the result is whatever length the string operations last set.
    /// </summary>
    [System.Iec61131Lib.FUNCTION("INT")]
    public class LEN
    {
        
        public static short __Process([System.Iec61131Lib.VAR_INPUT("STRING", true), System.Iec61131Lib.NameVisible(false)] ref System.Iec61131Lib.IecStringEx IN1)
        {
            return IN1.currentLength;
        }
    }
    
    /// <summary>
    /// TRUE when the comparison result is zero or negative. Equal strings therefore give TRUE here
    /// and in GE_STRING, but FALSE in GT_STRING.
    /// </summary>
    [System.Iec61131Lib.FUNCTION("BOOL")]
    public class LE_STRING
    {
        
        public static unsafe bool __Process([System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN1, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx IN2)
        {
            bool result = false;
            if ((FWUtils.StringCompare(IN1.GetIecString(), IN2.GetIecString()) <= 0))
            {
                result = true;
            }
            return result;
        }
    }
}
