/*
 * Copies and fills raw bytes through pinned references with pointer arithmetic, taking IEC 61131
 * typed arguments. IMEMCPY copies CNT bytes between offsets into two buffers and returns 0. MEMCPY
 * copies from the start of each buffer and sets its result and ERR to 0. MEMSET writes one value
 * into CNT bytes.
 */
using System.Iec61131Lib;

namespace JalsaRix
{
  [FUNCTION("INT")]
  public class IMEMCPY
  {
    private IMEMCPY()
    {
    }

    public static unsafe short __Process([VAR_INPUT("INT")] short CNT, [VAR_INPUT("BYTE", true)] ref byte SRC, [VAR_INPUT("INT")] short SRC_OFF, [VAR_INPUT("BYTE", true)] ref byte DST, [VAR_INPUT("INT")] short DST_OFF)
    {
      // The result is never changed, so the call always returns 0.
      short ret = 0;
      fixed (byte* pDST = &DST)
      fixed (byte* pSRC = &SRC)
      {
        byte* parDST = pDST + DST_OFF;
        byte* parSRC = pSRC + SRC_OFF;
        // Copies backwards when the source starts before the destination and overlaps it. For
        // example, with source offset 0, destination offset 2 and CNT 4, index 3 is written first,
        // so no source byte is overwritten before it is read.
        if (parSRC + CNT > parDST && parSRC < parDST)
        {	//copy backwards if regions overlap!!
          for (int i = CNT - 1; i >= 0; i--)
          {
            parDST[i] = parSRC[i];
          }
        }
        else
        {
          // A forward copy suits separate regions, or a destination before the source. A CNT of
          // zero or less copies nothing.
          for (int i = 0; i < CNT; i++)
          {
            parDST[i] = parSRC[i];
          }
        }
      }
      return ret;
    }
  }

  [FUNCTION("WORD")]
  public class MEMCPY
  {
    private MEMCPY()
    {
    }

    public static unsafe void __Process(ref ushort MEMCPY, [VAR_INPUT("INT", true)] ref short ERR, [VAR_INPUT("INT")] short CNT, [VAR_INPUT("BYTE", true)] ref byte SRC, [VAR_INPUT("BYTE", true)] ref byte DST)
    {
      MEMCPY = 0;
      ERR = 0;
      fixed (byte* pDST = &DST)
      fixed (byte* pSRC = &SRC)
      {
        if (pSRC + CNT > pDST && pSRC < pDST)
        {	//copy backwards if regions overlap!!
          for (int i = CNT - 1; i >= 0; --i)
          {
            pDST[i] = pSRC[i];
          }
        }
        else
        {
          for (int i = 0; i < CNT; ++i)
          {
            pDST[i] = pSRC[i];
          }
        }
      }
    }
  }

  [FUNCTION("WORD")]
  public class MEMSET
  {
    private MEMSET()
    {
    }

    public static unsafe void __Process(ref ushort MEMSET, [VAR_INPUT("INT", true)] ref short ERR, [VAR_INPUT("BYTE")] byte VAL, [VAR_INPUT("DINT")] int CNT, [VAR_INPUT("BYTE", true)] ref byte DST)
    {
      MEMSET = 0;
      ERR = 0;
      fixed (byte* pDST = &DST)
      {
        // A CNT of zero or less leaves the destination untouched.
        for (int i = 0; i < CNT; ++i)
        {
          pDST[i] = VAL;
        }
      }
    }
  }
}
