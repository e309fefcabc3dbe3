/*-----------------------------------------------------------------------------------------
 * Description:   Polymorph function Min.
 *
 *                Grouped functions containing different operator type variants.             
 *                
-----------------------------------------------------------------------------------------*/
using System.Iec61131Lib;
using Eclr;
using Eclr.Pcos;

namespace JalsaRix
{
    /// <summary>
    /// Returns the minimum value of two values of the same generic type.
    /// </summary>
    [FUNCTION("ANY_ELEMENTARY")]
    public class MIN
    {
        /// <summary>
        /// This function is only referenced in the polymorph FB container.
        /// It is only here to get the parameterized function's declaration. 
        /// The expansion is done by compiler during linking the application.
        /// </summary>		
        public static unsafe void __Process(ref System.Iec61131Lib.Any MIN, [VAR_INPUT("ANY_ELEMENTARY", true)] [NameVisible(false)] ref System.Iec61131Lib.Any IN1, [VAR_INPUT("ANY_ELEMENTARY", true)] [NameVisible(false)] ref System.Iec61131Lib.Any IN2)
		{
            // Enum inputs are compared through their underlying integer type, so an enum of DINT
            // base takes the DINT branch below. Both inputs share one type, so only IN1's handle
            // is read.
            ushort typeId = ((Helper.IsEnum(IN1.pRuntimeTypeHandle)) ? Helper.GetEnumUnderlyingType(IN1.pRuntimeTypeHandle) : Helper.GetType(IN1.pRuntimeTypeHandle));

            // Type ids with no branch here leave MIN untouched; the output keeps whatever value it
            // held before.
            if (typeId == (ushort)Eclr.Type.BOOL)
            {
                // IN1, IN2 and MIN are reinterpreted at the width chosen by typeId. A caller
                // passing values of different widths would get bytes read past the smaller value.
                bool* pIN1 = (bool*)IN1.pValue;
                bool* pIN2 = (bool*)IN2.pValue;
                bool* pMIN = (bool*)MIN.pValue;
                *pMIN = (*pIN1) ? *pIN2 : false;
            }
            else if (typeId == (ushort)Eclr.Type.SINT)
            {
                sbyte* pIN1 = (sbyte*)IN1.pValue;
                sbyte* pIN2 = (sbyte*)IN2.pValue;
                sbyte* pMIN = (sbyte*)MIN.pValue;
                // On a tie IN1 is returned; for integers both values are equal, so the choice
                // cannot be seen.
                if (*pIN2 >= *pIN1)
                {
                    *pMIN = *pIN1;
                }
                else
                {
                    *pMIN = *pIN2;
                }
            }
            else if (typeId == (ushort)Eclr.Type.USINT)
            {
                byte* pIN1 = (byte*)IN1.pValue;
                byte* pIN2 = (byte*)IN2.pValue;
                byte* pMIN = (byte*)MIN.pValue;
                if (*pIN2 >= *pIN1)
                {
                    *pMIN = *pIN1;
                }
                else
                {
                    *pMIN = *pIN2;
                }
            }
            else if (typeId == (ushort)Eclr.Type.INT)
            {
                short* pIN1 = (short*)IN1.pValue;
                short* pIN2 = (short*)IN2.pValue;
                short* pMIN = (short*)MIN.pValue;
                if (*pIN2 >= *pIN1)
                {
                    *pMIN = *pIN1;
                }
                else
                {
                    *pMIN = *pIN2;
                }
            }
            else if (typeId == (ushort)Eclr.Type.UINT)
            {
                ushort* pIN1 = (ushort*)IN1.pValue;
                ushort* pIN2 = (ushort*)IN2.pValue;
                ushort* pMIN = (ushort*)MIN.pValue;
                if (*pIN2 >= *pIN1)
                {
                    *pMIN = *pIN1;
                }
                else
                {
                    *pMIN = *pIN2;
                }
            }
            else if (typeId == (ushort)Eclr.Type.DINT)
            {
                int* pIN1 = (int*)IN1.pValue;
                int* pIN2 = (int*)IN2.pValue;
                int* pMIN = (int*)MIN.pValue;
                if (*pIN2 >= *pIN1)
                {
                    *pMIN = *pIN1;
                }
                else
                {
                    *pMIN = *pIN2;
                }
            }
            else if (typeId == (ushort)Eclr.Type.UDINT)
            {
                uint* pIN1 = (uint*)IN1.pValue;
                uint* pIN2 = (uint*)IN2.pValue;
                uint* pMIN = (uint*)MIN.pValue;
                if (*pIN2 >= *pIN1)
                {
                    *pMIN = *pIN1;
                }
                else
                {
                    *pMIN = *pIN2;
                }
            }
            else if (typeId == (ushort)Eclr.Type.LINT)
            {
                long* pIN1 = (long*)IN1.pValue;
                long* pIN2 = (long*)IN2.pValue;
                long* pMIN = (long*)MIN.pValue;
                if (*pIN2 >= *pIN1)
                {
                    *pMIN = *pIN1;
                }
                else
                {
                    *pMIN = *pIN2;
                }
            }
            else if (typeId == (ushort)Eclr.Type.ULINT)
            {
                ulong* pIN1 = (ulong*)IN1.pValue;
                ulong* pIN2 = (ulong*)IN2.pValue;
                ulong* pMIN = (ulong*)MIN.pValue;
                if (*pIN2 >= *pIN1)
                {
                    *pMIN = *pIN1;
                }
                else
                {
                    *pMIN = *pIN2;
                }
            }
            else if (typeId == (ushort)Eclr.Type.REAL)
            {
                // REAL and LREAL test IN2 < IN1, unlike the integer branches. With a NaN on either
                // side the comparison is false and IN1 is returned, which matches the ENO
                // variants.
                float* pIN1 = (float*)IN1.pValue;
                float* pIN2 = (float*)IN2.pValue;
                float* pMIN = (float*)MIN.pValue;
                if (*pIN2 < *pIN1)
                {
                    *pMIN = *pIN2;
                }
                else
                {
                    *pMIN = *pIN1;
                }
            }
            else if (typeId == (ushort)Eclr.Type.LREAL)
            {
                double* pIN1 = (double*)IN1.pValue;
                double* pIN2 = (double*)IN2.pValue;
                double* pMIN = (double*)MIN.pValue;
                if (*pIN2 < *pIN1)
                {
                    *pMIN = *pIN2;
                }
                else
                {
                    *pMIN = *pIN1;
                }
            }
		}
		
		/// <summary>
		/// The function ENO parameterized function.
		/// </summary>
		/// <param name = "OUT">Output of function</param>
		/// <param name = "IN1">IN1 of type BOOL</param>
		/// <param name = "IN2">IN2 of type BOOL</param>
	    public static bool __Process_ENO(out bool OUT, [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN1, [VAR_INPUT("BOOL")] [NameVisible(false)] bool IN2)
		{
		    // For BOOL, FALSE counts as smaller than TRUE, so the result is TRUE only when both
		    // inputs are TRUE, the same as IN1 AND IN2.
		    OUT = IN1 ? IN2 : false;

			// Every integer and BOOL input is valid, so ENO is always true for these overloads.
			return true;
		}
		
		/// <summary>
		/// The function ENO parameterized function.
		/// </summary>
		/// <param name = "OUT">Output of function</param>
		/// <param name = "IN1">IN1 of type SINT</param>
		/// <param name = "IN2">IN2 of type SINT</param>
	    public static bool __Process_ENO(out sbyte OUT, [VAR_INPUT("SINT")] [NameVisible(false)] sbyte IN1, [VAR_INPUT("SINT")] [NameVisible(false)] sbyte IN2)
		{
            // IN1 is kept unless IN2 is strictly smaller, so on a tie IN1 wins.
            OUT = IN1;
            if (IN2 < IN1)
            {
                OUT = IN2;
            }

			return true;
		}
		
		/// <summary>
		/// The function ENO parameterized function.
		/// </summary>
		/// <param name = "OUT">Output of function</param>
		/// <param name = "IN1">IN1 of type USINT</param>
		/// <param name = "IN2">IN2 of type USINT</param>
	    public static bool __Process_ENO(out byte OUT, [VAR_INPUT("USINT")] [NameVisible(false)] byte IN1, [VAR_INPUT("USINT")] [NameVisible(false)] byte IN2)
		{
            OUT = IN1;
            if (IN2 < IN1)
            {
                OUT = IN2;
            }

			return true;
		}
		
		/// <summary>
		/// The function ENO parameterized function.
		/// </summary>
		/// <param name = "OUT">Output of function</param>
		/// <param name = "IN1">IN1 of type INT</param>
		/// <param name = "IN2">IN2 of type INT</param>
	    public static bool __Process_ENO(out short OUT, [VAR_INPUT("INT")] [NameVisible(false)] short IN1, [VAR_INPUT("INT")] [NameVisible(false)] short IN2)
		{
            OUT = IN1;
            if (IN2 < IN1)
            {
                OUT = IN2;
            }

			return true;
		}
		
		/// <summary>
		/// The function ENO parameterized function.
		/// </summary>
		/// <param name = "OUT">Output of function</param>
		/// <param name = "IN1">IN1 of type UINT</param>
		/// <param name = "IN2">IN2 of type UINT</param>
	    public static bool __Process_ENO(out ushort OUT, [VAR_INPUT("UINT")] [NameVisible(false)] ushort IN1, [VAR_INPUT("UINT")] [NameVisible(false)] ushort IN2)
		{
            OUT = IN1;
            if (IN2 < IN1)
            {
                OUT = IN2;
            }

			return true;
		}
		
		/// <summary>
		/// The function ENO parameterized function.
		/// </summary>
		/// <param name = "OUT">Output of function</param>
		/// <param name = "IN1">IN1 of type DINT</param>
		/// <param name = "IN2">IN2 of type DINT</param>
	    public static bool __Process_ENO(out int OUT, [VAR_INPUT("DINT")] [NameVisible(false)] int IN1, [VAR_INPUT("DINT")] [NameVisible(false)] int IN2)
		{
            OUT = IN1;
            if (IN2 < IN1)
            {
                OUT = IN2;
            }

			return true;
		}
		
		/// <summary>
		/// The function ENO parameterized function.
		/// </summary>
		/// <param name = "OUT">Output of function</param>
		/// <param name = "IN1">IN1 of type UDINT</param>
		/// <param name = "IN2">IN2 of type UDINT</param>
	    public static bool __Process_ENO(out uint OUT, [VAR_INPUT("UDINT")] [NameVisible(false)] uint IN1, [VAR_INPUT("UDINT")] [NameVisible(false)] uint IN2)
		{
            OUT = IN1;
            if (IN2 < IN1)
            {
                OUT = IN2;
            }

			return true;
		}
		
		/// <summary>
		/// The function ENO parameterized function.
		/// </summary>
		/// <param name = "OUT">Output of function</param>
		/// <param name = "IN1">IN1 of type LINT</param>
		/// <param name = "IN2">IN2 of type LINT</param>
	    public static bool __Process_ENO(out long OUT, [VAR_INPUT("LINT")] [NameVisible(false)] long IN1, [VAR_INPUT("LINT")] [NameVisible(false)] long IN2)
		{
            // This overload takes 64-bit values declared as LINT; the
            // comparison uses the full long range.
            OUT = IN1;
            if (IN2 < IN1)
            {
                OUT = IN2;
            }

			return true;
		}
		
		/// <summary>
		/// The function ENO parameterized function.
		/// </summary>
		/// <param name = "OUT">Output of function</param>
		/// <param name = "IN1">IN1 of type ULINT</param>
		/// <param name = "IN2">IN2 of type ULINT</param>
	    public static bool __Process_ENO(out ulong OUT, [VAR_INPUT("ULINT")] [NameVisible(false)] ulong IN1, [VAR_INPUT("ULINT")] [NameVisible(false)] ulong IN2)
		{
            // This overload takes 64-bit unsigned values declared as
            // ULINT.
            OUT = IN1;
            if (IN2 < IN1)
            {
                OUT = IN2;
            }

			return true;
		}
		
		/// <summary>
		/// The function ENO parameterized function.
		/// </summary>
		/// <param name = "OUT">Output of function</param>
		/// <param name = "IN1">IN1 of type REAL</param>
		/// <param name = "IN2">IN2 of type REAL</param>
	    public static unsafe bool __Process_ENO(out float OUT, [VAR_INPUT("REAL")] [NameVisible(false)] float IN1, [VAR_INPUT("REAL")] [NameVisible(false)] float IN2)
		{
            // If either input is NaN, IN2 < IN1 is false and OUT is IN1. ENO below reports false
            // in that case anyway.
            OUT = IN1;
            if (IN2 < IN1)
            {
                OUT = IN2;
            }

            // The raw IEEE 754 bits are read so that infinity and NaN can be tested by pattern
            // instead of by float comparison.
            uint IN1BinaryForm = *(uint*)(&IN1);
            uint IN2BinaryForm = *(uint*)(&IN2);

            // Masking off the sign bit makes one test catch both +infinity and -infinity. Any
            // masked pattern above infinity is a NaN, whatever its payload or
            // sign.
            return ((IN1BinaryForm & FWUtils.BinaryRepresentation.NonSignMask) != FWUtils.BinaryRepresentation.Infinity)
                   && ((IN1BinaryForm & FWUtils.BinaryRepresentation.NonSignMask) <= FWUtils.BinaryRepresentation.Infinity)
                   && ((IN2BinaryForm & FWUtils.BinaryRepresentation.NonSignMask) != FWUtils.BinaryRepresentation.Infinity)
                   && ((IN2BinaryForm & FWUtils.BinaryRepresentation.NonSignMask) <= FWUtils.BinaryRepresentation.Infinity);
        }
		
		/// <summary>
		/// The function ENO parameterized function.
		/// </summary>
		/// <param name = "OUT">Output of function</param>
		/// <param name = "IN1">IN1 of type LREAL</param>
		/// <param name = "IN2">IN2 of type LREAL</param>
	    public static unsafe bool __Process_ENO(out double OUT, [VAR_INPUT("LREAL")] [NameVisible(false)] double IN1, [VAR_INPUT("LREAL")] [NameVisible(false)] double IN2)
		{
            OUT = IN1;
            if (IN2 < IN1)
            {
                OUT = IN2;
            }

            // LREAL has no sign mask test, so +infinity and -infinity are compared separately. NaN
            // is again matched against a single bit pattern.
            ulong IN1BinaryForm = *(ulong*)(&IN1);
            ulong IN2BinaryForm = *(ulong*)(&IN2);

            return (IN1BinaryForm != FWUtils.BinaryRepresentation.DoublePositiveInfinity)
                   && (IN1BinaryForm != FWUtils.BinaryRepresentation.DoubleNegativeInfinity)
                   && (IN1BinaryForm != FWUtils.BinaryRepresentation.DoubleNaN)
                   && (IN2BinaryForm != FWUtils.BinaryRepresentation.DoublePositiveInfinity)
                   && (IN2BinaryForm != FWUtils.BinaryRepresentation.DoubleNegativeInfinity)
                   && (IN2BinaryForm != FWUtils.BinaryRepresentation.DoubleNaN); 
        }
	}
}
