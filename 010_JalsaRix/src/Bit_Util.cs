/*
 * Bit, byte and string helper functions for IEC 61131 types, each exposed as a stateless static
 * class whose FUNCTION and VAR_INPUT attributes declare the result and input data types. Every
 * class has a __Process method that returns the result directly, and most also have a
 * __Process_ENO variant that passes the result through an out or ref parameter and returns an
 * enable-out flag instead. The bit-setting, bit-clearing and bit-toggling ENO variants call
 * __Process first and then report only whether the bit number was in range, so the output is
 * written even when the flag is false. No state is shared between calls. For string inputs,
 * __Process logs an error through ErrorLog.SetError and calls PcosDomain.Abort when the input is
 * too short, while the ENO variant just returns false.
 */
using System;
using System.Iec61131Lib;
using Eclr;
using Pcos = Eclr.Pcos;
namespace JalsaRix
{
/// <summary>
/// Reports whether bit NO of a bit-string value is 1, counting from the least significant bit, with
/// overloads for untyped Any inputs and for fixed BYTE, WORD, DWORD, LWORD and LINT inputs.
/// </summary>
[FUNCTION("BOOL")]
public class BIT_TEST
{
    /// <summary>
    /// Chooses the read width from IN.nLength (1, 2 or 4 bytes) and widens the value to 32 bits.
    /// For example, a one-byte IN of 0x05 with NO = 2 gives (5 &gt;&gt; 2) &amp; 1 = 1, so the
    /// result is true.
    /// </summary>
    static unsafe public bool __Process(
        [VAR_INPUT(dataType="ANY_BIT",inlineAllowed=true)] ref Any IN, 
        [VAR_INPUT(dataType="SINT")] sbyte NO
        )
    {
        bool tmpReturn = false;

        byte BytesToShift = 0;
        UInt32 tmpIN = 0;
            // A negative NO leaves the bit width at 0, so the later NO < BytesToShift test fails
            // and the result stays false.
            if (NO < 0)
            {
                NO = 0;
                tmpIN = 0;
                BytesToShift = 0;
            }
            else if (IN.nLength == 1)
            {
                byte* pTmp = (byte*)IN.pValue;
                tmpIN = *pTmp; 
                BytesToShift = 8;
            }				
            else if (IN.nLength == 2)
            {
                UInt16* pTmp = (UInt16*)IN.pValue;
                tmpIN = *pTmp;
                BytesToShift = 16;
            }				
            else if (IN.nLength == 4)
            {
                UInt32* pTmp = (UInt32*)IN.pValue;
                tmpIN = *pTmp;
                BytesToShift = 32;
            }				

            // Any length other than 1, 2 or 4 also leaves the width at 0, so the result is false;
            // a NO at or past the width, such as 8 on a byte, is false as well.
            if (NO < BytesToShift)
            {
                tmpIN = (tmpIN >> NO) & 1;
                if (tmpIN != 0) tmpReturn = true;
            }

            return tmpReturn;
        }				
    
	/// <summary>
	/// Same test as __Process, but it reads only 8-byte values as a ulong; every other length
	/// returns false.
	/// </summary>
	static unsafe public bool __Process64(
		[VAR_INPUT(dataType="ANY_BIT",inlineAllowed=true)] ref Any IN, 
		[VAR_INPUT(dataType="SINT")] sbyte NO
		) 
	{
		bool tmpReturn = false;

		byte BytesToShift = 0;
		ulong tmpIN = 0;
		if (NO < 0)
			{
			NO = 0;
			tmpIN = 0;
			BytesToShift = 0;
            }
			else if (IN.nLength == 8)
		{
			ulong* pTmp = (ulong*)IN.pValue;
			tmpIN = *pTmp;
			BytesToShift = 64;
		}

		if (NO < BytesToShift)
		{
			tmpIN = (tmpIN >> NO) & 1;
			if (tmpIN != 0) tmpReturn = true;
		}

		return tmpReturn;
	}
    /// <summary>
    /// Writes the bit to BIT_TEST and returns ENO, which is false for a negative NO, for an
    /// unsupported length (the width stays 0) and for a NO at or past the width; BIT_TEST is then
    /// false.
    /// </summary>
    static unsafe public bool __Process_ENO(out bool BIT_TEST, 
        [VAR_INPUT(dataType="ANY_BIT",inlineAllowed=true)] ref Any IN, 
        [VAR_INPUT(dataType="SINT")] sbyte NO
        )
    {
        BIT_TEST = false;

        byte BytesToShift = 0;
        UInt32 tmpIN = 0;
        bool ENO = true;
        if (NO < 0)
        {
            NO = 0;
            tmpIN = 0;
            BytesToShift = 0;
            ENO = false;
        }
        else if (IN.nLength == 1)
        {
            byte* pTmp = (byte*)IN.pValue;
            tmpIN = *pTmp; 
            BytesToShift = 8;
        }				
        else if (IN.nLength == 2)
        {
            UInt16* pTmp = (UInt16*)IN.pValue;
            tmpIN = *pTmp;
            BytesToShift = 16;
        }				
        else if (IN.nLength == 4)
        {
            UInt32* pTmp = (UInt32*)IN.pValue;
            tmpIN = *pTmp;
            BytesToShift = 32;
        }				

        if (NO < BytesToShift)
        {
            tmpIN = (tmpIN >> NO) & 1;
            if (tmpIN != 0) BIT_TEST = true;
        }
        else {
            ENO = false;
        }      
        return ENO;
    }				
    
	/// <summary>
	/// The 64-bit counterpart of the Any ENO variant; it accepts only IN.nLength == 8.
	/// </summary>
	static unsafe public bool __Process64_ENO(out bool BIT_TEST, 
		[VAR_INPUT(dataType = "ANY_BIT", inlineAllowed = true)] ref Any IN, 
		[VAR_INPUT(dataType = "SINT")] sbyte NO
		) 
	{
		BIT_TEST = false;

		byte BytesToShift = 0;
		ulong tmpIN = 0;
		bool ENO = true;
		if (NO < 0)
		{
			NO = 0;
			tmpIN = 0;
			BytesToShift = 0;
			ENO = false;
		}
		else if (IN.nLength == 8)
		{
			ulong* pTmp = (ulong*)IN.pValue;
			tmpIN = *pTmp;
			BytesToShift = 64;
		}

		if (NO < BytesToShift)
		{
			tmpIN = (tmpIN >> NO) & 1;
			if (tmpIN != 0) BIT_TEST = true;
		}
		else {
			ENO = false;
		}
		return ENO;
	}
	/// <summary>
	/// The typed overloads check the range in a single condition, so ENO is true exactly when NO is
	/// between 0 and the bit width minus 1.
	/// </summary>
	public static Boolean __Process_ENO(out Boolean BIT_TEST,
		[VAR_INPUT(dataType = "BYTE", inlineAllowed = true)]  Byte IN,
		[VAR_INPUT(dataType = "SINT")] sbyte NO
	   )
	{
		BIT_TEST = false;

		Boolean ENO = true;

		if (NO >= 0 && NO < 8)
		{
			UInt32 tmpIN = IN;

			tmpIN = (tmpIN >> NO) & 1;
			if (tmpIN != 0) BIT_TEST = true;
		}
		else ENO = false;
		return ENO;
	}


	public static Boolean __Process_ENO(out Boolean BIT_TEST,
		[VAR_INPUT(dataType = "WORD", inlineAllowed = true)]  Int16 IN,
		[VAR_INPUT(dataType = "SINT")] sbyte NO
	   )
	{
		BIT_TEST = false;


		Boolean ENO = true;

		if (NO >= 0 && NO < 16)
		{
			// Reinterprets the signed WORD as unsigned before it is widened; only bits 0 to 15 are
			// ever tested.
			UInt32 tmpIN = (UInt16)IN;

			tmpIN = (tmpIN >> NO) & 1;
			if (tmpIN != 0) BIT_TEST = true;
		}
		else ENO = false;
		return ENO;
	}


	public static Boolean __Process_ENO(out Boolean BIT_TEST,
		[VAR_INPUT(dataType = "DWORD", inlineAllowed = true)]  Int32 IN,
		[VAR_INPUT(dataType = "SINT")] sbyte NO
	   )
	{
		BIT_TEST = false;

		Boolean ENO = true;

		if (NO >= 0 && NO < 32)
		{
			UInt32 tmpIN = (UInt32)IN;

			tmpIN = (tmpIN >> NO) & 1;
			if (tmpIN != 0) BIT_TEST = true;
		}
		else ENO = false;
		return ENO;
	}



	public static Boolean __Process_ENO(out Boolean BIT_TEST,
		[VAR_INPUT(dataType = "LWORD", inlineAllowed = true)]  Int64 IN,
		[VAR_INPUT(dataType = "SINT")] sbyte NO
	   )
	{
		BIT_TEST = false;

		Boolean ENO = true;

		if (NO >= 0 && NO < 64)
		{
			UInt64 tmpIN = (UInt64)IN;

			tmpIN = (tmpIN >> NO) & 1;
			if (tmpIN != 0) BIT_TEST = true;
		}
		else ENO = false;
		return ENO;
	}



	/// <summary>
	/// Reinterprets the signed LINT bits through a pointer to the parameter's own storage. ENO is
	/// set only in the else branch, so it ends up true exactly for NO from 0 to 63.
	/// </summary>
	static unsafe public bool __Process64_ENO(out bool BIT_TEST,
		[VAR_INPUT(dataType="LINT",inlineAllowed=true)]  Int64 IN, 
		[VAR_INPUT(dataType="SINT")] sbyte NO
		) 
	{
		BIT_TEST = false;

		byte BytesToShift;
		ulong tmpIN;
		bool ENO = false;
		if (NO < 0)
		{
			NO = 0;
			tmpIN = 0;
			BytesToShift = 0;
		}
		else
		{
			ulong* pTmp = (ulong*)(&IN);
			tmpIN = *pTmp;
			BytesToShift = 64;
			ENO = true;
		}

		if (NO < BytesToShift)
		{
			tmpIN = (tmpIN >> NO) & 1;
			if (tmpIN != 0) BIT_TEST = true;
		}
		else {
			ENO = false;
		}
		return ENO;
	}
}

/// <summary>
/// Toggles bit BIT_NO of an LWORD when ENAB is true and otherwise returns IN unchanged.
/// </summary>
[FUNCTION("LWORD")]
public class I_BIT_IN_LWORD
{
    static public UInt64 __Process(
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="LWORD")] UInt64 IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        UInt64 ret = IN; 

        // __Process does no range check itself. C# uses only the low six bits of a ulong shift
        // count, so a BIT_NO of 65 toggles bit 1.
        if (ENAB) ret = IN ^ ((UInt64)1 << BIT_NO);
        
        return ret;
    }

    /// <summary>
    /// OUT always receives the __Process result; the return value only reports whether BIT_NO was
    /// in the range 0 to 63.
    /// </summary>
    static public bool __Process_ENO(out UInt64 OUT, 
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="LWORD")] UInt64 IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        OUT = __Process(ENAB, IN, BIT_NO);
        return (BIT_NO >=0 && BIT_NO < 64);
    }
}

/// <summary>
/// Returns true when the LWORD has an even number of 1 bits.
/// </summary>
[FUNCTION("BOOL")]
public class PARITY_LWORD
{
    static public bool __Process
        (
        [VAR_INPUT(dataType="LWORD")] UInt64 IN1
        )
    {
        bool tmpReturn = false;
        // Each step XORs the upper half of the remaining width onto the lower half (32, 16, 8, 4,
        // 2, then 1 bits), so bit 0 ends up as the XOR of all 64 bits.
        UInt64 foldedWord = IN1 >> 32;
        foldedWord = foldedWord ^ IN1;

        foldedWord = (foldedWord >> 16) ^ foldedWord;
        foldedWord = (foldedWord >> 8) ^ foldedWord;
        foldedWord = (foldedWord >> 4) ^ foldedWord;
        foldedWord = (foldedWord >> 2) ^ foldedWord;
        foldedWord = (foldedWord >> 1) ^ foldedWord;
        // Bit 0 is 0 for an even count of set bits. For example, 0x3 has two set bits and gives
        // true, while 0x7 has three and gives false.
        if ((foldedWord & 1) == 0) tmpReturn = true;
        
        return tmpReturn;
    }
}

[FUNCTION("LWORD")]
public class R_BIT_IN_LWORD
{
    /// <summary>
    /// Clears bit BIT_NO of an LWORD when ENAB is true. For example, IN = 0xF with BIT_NO = 1 gives
    /// 0xD.
    /// </summary>
    static public UInt64 __Process(
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="LWORD")] UInt64 IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        UInt64 ret = IN; 

        if (ENAB) ret = IN & ~((UInt64)1 << BIT_NO);
        
        return ret;
    }

    /// <summary>
    /// Takes OUT by ref rather than out, but it still overwrites it with the __Process result; the
    /// flag only reports whether BIT_NO was in the range 0 to 63.
    /// </summary>
    static public bool __Process_ENO(ref UInt64 OUT, 
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="LWORD")] UInt64 IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        OUT = __Process(ENAB, IN, BIT_NO);
        return (BIT_NO >=0 && BIT_NO < 64);
    }
}

[FUNCTION("LWORD")]
public class S_BIT_IN_LWORD
{
    /// <summary>
    /// Sets bit BIT_NO of an LWORD when ENAB is true, for example 0x0 with BIT_NO = 3 gives 0x8.
    /// The shift count is masked to six bits, as in the toggle version.
    /// </summary>
    static public UInt64 __Process(
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="LWORD")] UInt64 IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        UInt64 ret = IN; 

        if (ENAB) ret = IN | ((UInt64)1 << BIT_NO);
        
        return ret;
    }

    static public bool __Process_ENO(ref UInt64 OUT, 
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="LWORD")] UInt64 IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        OUT = __Process(ENAB, IN, BIT_NO);
        return (BIT_NO >=0 && BIT_NO < 64);
    }
}

/// <summary>
/// Returns the byte at a 1-based position N of a STRING as an INT.
/// </summary>
[FUNCTION("INT")]
public class GET_CHAR
{	
    static unsafe public Int16 __Process(
        [VAR_INPUT(dataType="STRING", inlineAllowed=true)] ref IecStringEx IN, 
        [VAR_INPUT(dataType="INT")] Int16 N
        ) 
    {
        Int16 tmpReturn = 0;

        // N must be between 1 and the current length, so N = 1 reads the first byte through index
        // 0.
        if (N >= 1 && N <= IN.currentLength)
        {
            byte * pTmp = IN.GetIecString();
            
            tmpReturn = pTmp[N-1];
        }
        else 
        {
                // An out-of-range N, including any N on an empty string, logs the input-too-short
                // error and aborts through the domain handle.
                ErrorLog.SetError((ushort)Eclr.Pcos.ErrorCodes.StrErrInputTooShortQualifier, (ushort)Eclr.Pcos.ErrorCodes.StrErrInputTooShortIdentifier, Pcos.PcosDomain.GetHandle());
                Pcos.PcosDomain.Abort((ushort)Pcos.SystemEvents.ExcString);
        }
        
        return tmpReturn;
    }
    /// <summary>
    /// Same lookup as __Process, but an out-of-range N yields GET_CHAR = 0 and returns false
    /// instead of aborting.
    /// </summary>
    static unsafe public bool __Process_ENO(out Int16 GET_CHAR, 
        [VAR_INPUT(dataType="STRING", inlineAllowed=true)] ref IecStringEx IN, 
        [VAR_INPUT(dataType="INT")] Int16 N
        ) 
    {
        if (N >= 1 && N <= IN.currentLength)
        {
            byte * pTmp = IN.GetIecString();
            
            GET_CHAR = pTmp[N-1];
            return true;
        }
        else
        {
            GET_CHAR = 0;
            return false;
        }
    }
}

/// <summary>
/// Returns the low byte of a WORD; for example, 0x1234 gives 0x34.
/// </summary>
[FUNCTION("BYTE")]
public class GET_LSB
{
    static public Byte __Process
        (
        [VAR_INPUT(dataType="WORD")] UInt16 IN
        )
    {
        Byte byLSB = (Byte)(IN&0x00FF);

        return byLSB;
    }
}

/// <summary>
/// Returns the high byte of a WORD; for example, 0x1234 gives 0x12.
/// </summary>
[FUNCTION("BYTE")]
public class GET_MSB
{
    static public Byte __Process
        (
        [VAR_INPUT(dataType="WORD")] UInt16 IN
        )
    {
        Byte byMSB = (Byte)(IN>>8);

        return byMSB;
    }
}

/// <summary>
/// Toggles bit BIT_NO of a BYTE when ENAB is true.
/// </summary>
[FUNCTION("BYTE")]
public class I_BIT_IN_BYTE
{
    static public Byte __Process(
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="BYTE")] byte IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        Byte ret = IN; 

        // The shift is done on int, where the count is masked to five bits, and then truncated to
        // a byte. A BIT_NO from 8 to 31 therefore toggles a bit that is dropped, so IN is returned
        // unchanged, and a BIT_NO of 32 acts as 0.
        if (ENAB) ret = (Byte)(IN ^ (1 << BIT_NO));
        
        return ret;
    }

    static public bool __Process_ENO(out Byte OUT, 
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="BYTE")] byte IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        OUT = __Process(ENAB, IN, BIT_NO);
        return (BIT_NO < 8 && BIT_NO >=0);
    }
}

/// <summary>
/// Toggles bit BIT_NO of a DWORD when ENAB is true.
/// </summary>
[FUNCTION("DWORD")]
public class I_BIT_IN_DWORD
{
    static public UInt32 __Process(
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="DWORD")] UInt32 IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        UInt32 ret = IN; 

        // The int shift 1 << 31 is negative, and the cast to uint turns it into 0x80000000, so bit
        // 31 can be toggled as well.
        if (ENAB) ret = IN ^ (uint)(1 << BIT_NO);
        
        return ret;
    }

    static public bool __Process_ENO(out UInt32 OUT, 
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="DWORD")] UInt32 IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        OUT = __Process(ENAB, IN, BIT_NO);

        return (BIT_NO < 32 && BIT_NO >= 0);
    }
}

/// <summary>
/// Toggles bit BIT_NO of a WORD when ENAB is true; bits shifted past bit 15 are dropped by the
/// ushort cast.
/// </summary>
[FUNCTION("WORD")]
public class I_BIT_IN_WORD
{
    static public UInt16 __Process(
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="WORD")] UInt16 IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        UInt16 ret = IN; 

        if (ENAB) ret = (ushort)(IN ^ (1 << BIT_NO));
        
        return ret;
    }
    static public bool __Process_ENO(out UInt16 OUT, 
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="WORD")] UInt16 IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        OUT = __Process(ENAB, IN, BIT_NO);

        return (BIT_NO >=0 && BIT_NO < 16);
    }
}


/// <summary>
/// Returns true when the BYTE has an even number of 1 bits, folding 4, 2 and then 1 bits onto bit
/// 0.
/// </summary>
[FUNCTION("BOOL")]
public class PARITY_BYTE
{
    static public bool __Process
        (
        [VAR_INPUT(dataType="BYTE")] byte IN1
        )
    {
        bool tmpReturn = false;
        byte foldedByte = (byte)((uint)IN1 >> 4);
        foldedByte = (byte)(foldedByte ^ IN1);
        // The shift binds tighter than ^, so this is (foldedByte >> 2) ^ foldedByte.
        foldedByte = (byte)(foldedByte >>2 ^ foldedByte);
        foldedByte = (byte)(foldedByte >>1 ^ foldedByte);
        if ((foldedByte & 1) == 0) tmpReturn = true;
        
        return tmpReturn;
    }
}

/// <summary>
/// DWORD parity, folding 16, 8, 4, 2 and then 1 bits. The result is true for an even count of set
/// bits.
/// </summary>
[FUNCTION("BOOL")]
public class PARITY_DWORD
{
    static public bool __Process
        (
        [VAR_INPUT(dataType="DWORD")] UInt32 IN1
        )
    {
        bool tmpReturn = false;
        uint foldedWord = IN1 >> 16;
        foldedWord = foldedWord ^ IN1;

        foldedWord = (foldedWord >> 8) ^ foldedWord;
        foldedWord = (foldedWord >> 4) ^ foldedWord;
        foldedWord = (foldedWord >> 2) ^ foldedWord;
        foldedWord = (foldedWord >> 1) ^ foldedWord;
        if ((foldedWord & 1) == 0) tmpReturn = true;
        
        return tmpReturn;
    }
}

/// <summary>
/// WORD parity, folding 8, 4, 2 and then 1 bits. The result is true for an even count of set bits.
/// </summary>
[FUNCTION("BOOL")]
public class PARITY_WORD
{
    static public bool __Process
        (
        [VAR_INPUT(dataType="WORD")] UInt16 IN1
        )
    {
        bool tmpReturn = false;
        ushort foldedWord = (ushort)(IN1 >> 8);
        foldedWord = (ushort)(foldedWord ^ IN1);

        foldedWord = (ushort)(foldedWord >> 4 ^ foldedWord);
        foldedWord = (ushort)(foldedWord >> 2 ^ foldedWord);
        foldedWord = (ushort)(foldedWord >> 1 ^ foldedWord);
        if ((foldedWord & 1) == 0) tmpReturn = true;
        
        return tmpReturn;
    }
}

/// <summary>
/// Clears bit BIT_NO of a BYTE when ENAB is true.
/// </summary>
[FUNCTION("BYTE")]
public class R_BIT_IN_BYTE
{
    static public Byte __Process(
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="BYTE")] byte IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        Byte ret = IN; 

        // The complement is taken on int, so for BIT_NO = 8 the mask ~0x100 keeps all eight low
        // bits and IN is returned unchanged after truncation.
        if (ENAB) ret = (Byte)(IN & ~(1 << BIT_NO));
        
        return ret;
    }
    static public bool __Process_ENO(ref Byte OUT, 
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="BYTE")] byte IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        OUT = __Process(ENAB, IN, BIT_NO);
        return (BIT_NO >= 0 && BIT_NO < 8);
    }
}

/// <summary>
/// Clears bit BIT_NO of a DWORD when ENAB is true; the ENO variant reports whether BIT_NO was in
/// the range 0 to 31.
/// </summary>
[FUNCTION("DWORD")]
public class R_BIT_IN_DWORD
{
    static public UInt32 __Process(
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="DWORD")] UInt32 IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        UInt32 ret = IN; 

        if (ENAB) ret = IN & ~((uint)(1 << BIT_NO));
        
        return ret;
    }

    static public bool __Process_ENO(out UInt32 OUT, 
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="DWORD")] UInt32 IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        OUT = __Process(ENAB, IN, BIT_NO);

        return (BIT_NO >= 0 && BIT_NO < 32);
    }
}

/// <summary>
/// Clears bit BIT_NO of a WORD when ENAB is true; the ENO variant reports whether BIT_NO was in the
/// range 0 to 15.
/// </summary>
[FUNCTION("WORD")]
public class R_BIT_IN_WORD
{
    static public UInt16 __Process(
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="WORD")] UInt16 IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        UInt16 ret = IN; 

        if (ENAB) ret = (ushort)(IN & ~(1 << BIT_NO));

        return ret;
    }
    static public bool __Process_ENO(out UInt16 OUT, 
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="WORD")] UInt16 IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        OUT = __Process(ENAB, IN, BIT_NO);

        return (BIT_NO >= 0 && BIT_NO < 16);
    }
}

/// <summary>
/// Replaces the low byte of DATA with LSB; for example, LSB = 0xAB and DATA = 0x1234 give 0x12AB.
/// </summary>
[FUNCTION("WORD")]
public class SET_LSB
{
    static public UInt16 __Process
        (
        [VAR_INPUT(dataType="BYTE")] Byte LSB,
        [VAR_INPUT(dataType="WORD")] UInt16 DATA
        )
    {
        UInt16 dwReturn = LSB;
        dwReturn = (UInt16)((UInt16)(DATA & 0xFF00) | dwReturn);

        return dwReturn;
    }
}

/// <summary>
/// Replaces the high byte of DATA with MSB; for example, MSB = 0xAB and DATA = 0x1234 give 0xAB34.
/// </summary>
[FUNCTION("WORD")]
public class SET_MSB
{
    static public UInt16 __Process
        (
        [VAR_INPUT(dataType="BYTE")] Byte MSB,
        [VAR_INPUT(dataType="WORD")] UInt16 DATA
        )
    {
        UInt16 dwReturn = MSB;
        dwReturn = 
            (UInt16)(
                (UInt16)(dwReturn << 8) 
                | 
                (UInt16)(DATA & 0x00FF)
                );

        return dwReturn;
    }
}

/// <summary>
/// Copies the first BUF_LEN bytes of a STRING into a caller-supplied byte buffer and always returns
/// 0.
/// </summary>
[FUNCTION("INT")]
public class STRING_TO_BUFFER
{	
	unsafe static public Int16 __Process(
		[VAR_INPUT(dataType="STRING", inlineAllowed=true)] ref IecStringEx STR_IN, 
		[VAR_INPUT(dataType="BYTE", inlineAllowed = true )] ref byte BUFFER,
		[VAR_INPUT(dataType="INT")] Int16 BUF_LEN
		) 
	{
		UInt16 errorID;
		UInt16 errorQ;
		// Any nonzero errorID from the shared copy routine becomes a logged error followed by a
		// domain abort.
		Int16 returnValue = StringToBuffer(ref STR_IN, ref BUFFER, BUF_LEN, out errorID, out errorQ);
		if (errorID != 0)
		{
			ErrorLog.SetError((ushort)Eclr.Pcos.ErrorCodes.StrErrInputTooShortQualifier, (ushort)Eclr.Pcos.ErrorCodes.StrErrInputTooShortIdentifier, Pcos.PcosDomain.GetHandle());
			Pcos.PcosDomain.Abort((ushort)Pcos.SystemEvents.ExcString);
		}

		return returnValue;
	}

	static unsafe public bool __Process_ENO(
		out Int16 OUT,
		[VAR_INPUT(dataType = "STRING", inlineAllowed = true)] ref IecStringEx STR_IN,
		[VAR_INPUT(dataType = "BYTE", inlineAllowed = true)] ref byte BUFFER,
		[VAR_INPUT(dataType = "INT")] Int16 BUF_LEN
		)
	{
		UInt16 errorID;
		UInt16 errorQ;
		// OUT receives the copy routine's return value, which is always 0; the flag is false when
		// the string was shorter than BUF_LEN.
		OUT = StringToBuffer(ref STR_IN, ref BUFFER, BUF_LEN, out errorID, out errorQ);

		return errorID == 0;
	}

	/// <summary>
	/// Holds the copy shared by both entry points and reports a too-short string through errorID
	/// and errorQ instead of acting on it.
	/// </summary>
	private static unsafe Int16 StringToBuffer(ref IecStringEx STR_IN, ref byte BUFFER, Int16 BUF_LEN, out UInt16 errorID, out UInt16 errorQ)
	{
		Int16 tmpReturn = 0;
		errorID = 0;
		errorQ = 0;
		// BUFFER is taken as the first element of the caller's byte storage and pinned, so the
		// following BUF_LEN bytes can be written through a pointer. The caller's storage must hold
		// at least BUF_LEN bytes.
		fixed (Byte* pBuffer = &BUFFER)
		{
			// A BUF_LEN larger than the current length sets the error codes and copies nothing, so
			// the buffer is left as it was.
			if (BUF_LEN > STR_IN.currentLength)
			{
				errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrInputTooShortIdentifier; //Internal Script Error
				errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrInputTooShortQualifier;
			}
			else
			{
				byte *pTmp = STR_IN.GetIecString();

				// A BUF_LEN of zero or less copies nothing and sets no error.
				for (Int16 i = 0; i < BUF_LEN; i++)
				{
					(pBuffer)[i] = pTmp[i];
				}
			}
		}//fixed

		return tmpReturn;
	}
}

/// <summary>
/// Swaps the two bytes of a WORD.
/// </summary>
[FUNCTION("WORD")]
public class SWAP
{
    static public UInt16 __Process
        (
        [VAR_INPUT(dataType="WORD")] UInt16 IN
        )
    {
        // The shifts run on int, so 0x1234 gives 0x12 | 0x123400 = 0x123412, and the ushort cast
        // keeps 0x3412.
        UInt16 word = (UInt16)( (IN >> 8) | (IN << 8));
        return word;
    }
}

/// <summary>
/// Sets bit BIT_NO of a BYTE when ENAB is true.
/// </summary>
[FUNCTION("BYTE")]
public class S_BIT_IN_BYTE
{
    static public Byte __Process(
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="BYTE")] byte IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        Byte ret = IN; 

        // The shift binds tighter than |, so this is IN | (1 << BIT_NO). A BIT_NO from 8 to 31
        // sets a bit that is dropped by the byte cast.
        if (ENAB) ret = (Byte)(IN | 1 << BIT_NO);
        
        return ret;
    }

    static public bool __Process_ENO(out Byte OUT, 
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="BYTE")] byte IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        OUT = __Process(ENAB, IN, BIT_NO);
        return (BIT_NO >= 0 && BIT_NO < 8);
    }
}

/// <summary>
/// Sets bit BIT_NO of a DWORD when ENAB is true; the ENO variant overwrites the ref OUT and reports
/// whether BIT_NO was in the range 0 to 31.
/// </summary>
[FUNCTION("DWORD")]
public class S_BIT_IN_DWORD
{
    static public UInt32 __Process(
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="DWORD")] UInt32 IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        UInt32 ret = IN; 

        if (ENAB) ret = IN | (uint)(1 << BIT_NO);
        
        return ret;
    }

    static public bool __Process_ENO(ref UInt32 OUT, 
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="DWORD")] UInt32 IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        OUT = __Process(ENAB, IN, BIT_NO);

        return (BIT_NO >= 0 && BIT_NO < 32);
    }
}

/// <summary>
/// Sets bit BIT_NO of a WORD when ENAB is true; the ENO variant overwrites the ref OUT and reports
/// whether BIT_NO was in the range 0 to 15.
/// </summary>
[FUNCTION("WORD")]
public class S_BIT_IN_WORD
{
    static public UInt16 __Process(
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="WORD")] UInt16 IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        UInt16 ret = IN; 

        if (ENAB) ret = (ushort)(IN | (1 << BIT_NO));
        
        return ret;
    }
    static public bool __Process_ENO(ref UInt16 OUT, 
        [VAR_INPUT(dataType="BOOL")] Boolean ENAB, 
        [VAR_INPUT(dataType="WORD")] UInt16 IN, 
        [VAR_INPUT(dataType="SINT")] sbyte BIT_NO
        )
    {
        OUT = __Process(ENAB, IN, BIT_NO);

        return (BIT_NO >= 0 && BIT_NO < 16);
    }
}
}
