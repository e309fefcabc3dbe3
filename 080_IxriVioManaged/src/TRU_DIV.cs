/*
 * Divides two numeric values of the same elementary type through untyped Any references. Each
 * input's runtime type handle is resolved, with enums replaced by their underlying type. The pair
 * of type codes then selects one branch, which reads both operands through typed pointers and
 * writes the quotient through the output's value pointer. A zero divisor, or a pair whose types
 * differ, writes nothing, so the output keeps whatever it held before. __Process_ENO repeats the
 * dispatch and also reports rejected divisions through its return value.
 */
using System.Iec61131Lib;
using Eclr;

namespace IxriVio.Managed
{
    [FUNCTION("ANY_NUM")]
    public class TRU_DIV
    {
        public TRU_DIV()
        {
        }

        /// <summary>
        /// The quotient is stored at TRU_DIV.pValue through a pointer of the operand type. The
        /// output therefore has to hold at least that type's width.
        /// </summary>
        public unsafe static void __Process(ref Any TRU_DIV, [VAR_INPUT("ANY_NUM", true)] ref Any IN1, [VAR_INPUT("ANY_NUM", true)] ref Any IN2)
        {
            ushort typeidHandle;
            ushort typeidHandle2;
            // Enum inputs are divided as their underlying integer type, so an enum backed by Int16
            // takes the Int16 branch.
            if(Helper.IsEnum(IN1.pRuntimeTypeHandle)) {
                typeidHandle = Helper.GetEnumUnderlyingType(IN1.pRuntimeTypeHandle);
            } else {
                typeidHandle = Helper.GetType(IN1.pRuntimeTypeHandle);
            }

            if(Helper.IsEnum(IN2.pRuntimeTypeHandle)) {
                typeidHandle2 = Helper.GetEnumUnderlyingType(IN2.pRuntimeTypeHandle);
            } else {
                typeidHandle2 = Helper.GetType(IN2.pRuntimeTypeHandle);
            }

            // Both codes must be equal. An SByte divided by an Int16, for example, matches no
            // branch and leaves the output untouched.
            if (typeidHandle == (ushort)TypeCode.SByte && typeidHandle2 == (ushort)TypeCode.SByte)
            {
                sbyte * param1Value = (sbyte*)IN1.pValue;
                sbyte * param2Value = (sbyte*)IN2.pValue;
                sbyte * returnValue = (sbyte*)TRU_DIV.pValue;

                // The division is done in int and cast back, so -128 / -1 raises no exception; in
                // an unchecked context the cast wraps 128 to -128. Integer division truncates
                // toward zero, so -7 / 2 gives -3.
                if ((*param2Value) != 0)
                    *returnValue = (sbyte)(((*param1Value)) / ((*param2Value)));

            } else if (typeidHandle == (ushort)TypeCode.Byte && typeidHandle2 == (ushort)TypeCode.Byte)
            {
                // An unsigned byte quotient never exceeds its dividend, so no overflow is
                // possible; for example, 200 / 3 gives 66.
                byte * param1Value = (byte*)IN1.pValue;
                byte * param2Value = (byte*)IN2.pValue;
                byte * returnValue = (byte*)TRU_DIV.pValue;

                if ((*param2Value) != 0)
                    *returnValue = (byte)(((*param1Value)) / ((*param2Value)));

            } else if (typeidHandle == (ushort)TypeCode.Int16 && typeidHandle2 == (ushort)TypeCode.Int16)
            {
                // As with SByte, Int16 is promoted to int before dividing. So -32768 / -1 gives
                // 32768 as an int, which an unchecked cast turns back into -32768.
                short * param1Value = (short*)IN1.pValue;
                short * param2Value = (short*)IN2.pValue;
                short * returnValue = (short*)TRU_DIV.pValue;

                if ((*param2Value) != 0)
                    *returnValue = (short)(((*param1Value)) / ((*param2Value)));

            } else if (typeidHandle == (ushort)TypeCode.UInt16 && typeidHandle2 == (ushort)TypeCode.UInt16)
            {
                ushort * param1Value = (ushort*)IN1.pValue;
                ushort * param2Value = (ushort*)IN2.pValue;
                ushort * returnValue = (ushort*)TRU_DIV.pValue;

                if ((*param2Value) != 0)
                    *returnValue = (ushort)(((*param1Value)) / ((*param2Value)));

            } else if (typeidHandle == (ushort)TypeCode.Int32 && typeidHandle2 == (ushort)TypeCode.Int32)
            {
                int * param1Value = (int*)IN1.pValue;
                int * param2Value = (int*)IN2.pValue;
                int * returnValue = (int*)TRU_DIV.pValue;

                // Dividing int.MinValue by -1 in C# throws OverflowException, so a -1 divisor is
                // handled by negation instead. This check must come before the zero test.
                // Unchecked negation matches division for every other dividend (-7 becomes 7) and
                // maps int.MinValue to itself.
                if ((*param2Value) == -1)
                    *returnValue = unchecked(-(*param1Value));
                else if ((*param2Value) != 0)
                    *returnValue = ((*param1Value) / (*param2Value));

            } else if (typeidHandle == (ushort)TypeCode.UInt32 && typeidHandle2 == (ushort)TypeCode.UInt32)
            {
                uint * param1Value = (uint*)IN1.pValue;
                uint * param2Value = (uint*)IN2.pValue;
                uint * returnValue = (uint*)TRU_DIV.pValue;

                // Unsigned division cannot overflow, so only the zero check is needed.
                if ((*param2Value) != 0)
                    *returnValue = ((*param1Value) / (*param2Value));

            } else if (typeidHandle == (ushort)TypeCode.Int64 && typeidHandle2 == (ushort)TypeCode.Int64)
            {
                long * param1Value = (long*)IN1.pValue;
                long * param2Value = (long*)IN2.pValue;
                long * returnValue = (long*)TRU_DIV.pValue;

                // Same -1 handling as Int32, for the same reason: long.MinValue / -1 would throw,
                // while unchecked negation returns long.MinValue.
                if ((*param2Value) == -1)
                    *returnValue = unchecked(-(*param1Value));
                else if ((*param2Value) != 0)
                    *returnValue = ((*param1Value) / (*param2Value));

            } else if (typeidHandle == (ushort)TypeCode.UInt64 && typeidHandle2 == (ushort)TypeCode.UInt64)
            {
                ulong * param1Value = (ulong*)IN1.pValue;
                ulong * param2Value = (ulong*)IN2.pValue;
                ulong * returnValue = (ulong*)TRU_DIV.pValue;

                if ((*param2Value) != 0)
                    *returnValue = ((*param1Value) / (*param2Value));
                
            } else if (typeidHandle == (ushort)TypeCode.Single && typeidHandle2 == (ushort)TypeCode.Single)
            {
                float * param1Value = (float*)IN1.pValue;
                float * param2Value = (float*)IN2.pValue;
                float * returnValue = (float*)TRU_DIV.pValue;

                // The zero test also catches -0.0, because it compares equal to 0. Infinite and
                // NaN divisors still divide, so 5 / infinity gives 0 and x / NaN gives NaN.
                if ((*param2Value) != 0)
                    *returnValue = (float)(((*param1Value)) / ((*param2Value)));

            } else if (typeidHandle == (ushort)TypeCode.Double && typeidHandle2 == (ushort)TypeCode.Double)
            {
                double * param1Value = (double*)IN1.pValue;
                double * param2Value = (double*)IN2.pValue;
                double * returnValue = (double*)TRU_DIV.pValue;

                // Only a divisor equal to zero is skipped, so a result can still be infinite when
                // the quotient exceeds the double range; for example, 1e308 / 1e-10 gives
                // infinity.
                if ((*param2Value) != 0)
                    *returnValue = ((*param1Value) / (*param2Value));

            }
        }

        /// <summary>
        /// Same dispatch as __Process. ENO goes false on a zero divisor and on the DINT or LINT
        /// minimum divided by -1. A type mismatch leaves ENO true and the output unchanged.
        /// </summary>
        public unsafe static bool __Process_ENO(ref Any TRU_DIV, [VAR_INPUT("ANY_NUM", true)] ref Any IN1, [VAR_INPUT("ANY_NUM", true)] ref Any IN2)
        {
            // Starts true and is cleared by the branches that refuse to divide; no branch sets it
            // back to true.
            bool returnvalue = true;
            ushort typeidHandle;
            ushort typeidHandle2;
            if(Helper.IsEnum(IN1.pRuntimeTypeHandle)) {
                typeidHandle = Helper.GetEnumUnderlyingType(IN1.pRuntimeTypeHandle);
            } else {
                typeidHandle = Helper.GetType(IN1.pRuntimeTypeHandle);
            }

            if(Helper.IsEnum(IN2.pRuntimeTypeHandle)) {
                typeidHandle2 = Helper.GetEnumUnderlyingType(IN2.pRuntimeTypeHandle);
            } else {
                typeidHandle2 = Helper.GetType(IN2.pRuntimeTypeHandle);
            }

            if (typeidHandle == (ushort)TypeCode.SByte && typeidHandle2 == (ushort)TypeCode.SByte)
            {
                sbyte * param1Value = (sbyte*)IN1.pValue;
                sbyte * param2Value = (sbyte*)IN2.pValue;
                sbyte * returnValue = (sbyte*)TRU_DIV.pValue;

                // A zero divisor clears the status and writes nothing. __Process also skips this
                // case but cannot report it, so an ENO caller can tell a skipped division from a
                // real result.
                if ((*param2Value) != 0)
                    *returnValue = (sbyte)(((*param1Value)) / ((*param2Value)));
                else
                    returnvalue = false;

            } else if (typeidHandle == (ushort)TypeCode.Byte && typeidHandle2 == (ushort)TypeCode.Byte)
            {
                byte * param1Value = (byte*)IN1.pValue;
                byte * param2Value = (byte*)IN2.pValue;
                byte * returnValue = (byte*)TRU_DIV.pValue;

                if ((*param2Value) != 0)
                    *returnValue = (byte)(((*param1Value)) / ((*param2Value)));
                else
                    returnvalue = false;

            } else if (typeidHandle == (ushort)TypeCode.Int16 && typeidHandle2 == (ushort)TypeCode.Int16)
            {
                short * param1Value = (short*)IN1.pValue;
                short * param2Value = (short*)IN2.pValue;
                short * returnValue = (short*)TRU_DIV.pValue;

                if ((*param2Value) != 0)
                    *returnValue = (short)(((*param1Value)) / ((*param2Value)));
                else
                    returnvalue = false;

            } else if (typeidHandle == (ushort)TypeCode.UInt16 && typeidHandle2 == (ushort)TypeCode.UInt16)
            {
                ushort * param1Value = (ushort*)IN1.pValue;
                ushort * param2Value = (ushort*)IN2.pValue;
                ushort * returnValue = (ushort*)TRU_DIV.pValue;

                if ((*param2Value) != 0)
                    *returnValue = (ushort)(((*param1Value)) / ((*param2Value)));
                else
                    returnvalue = false;

            } else if (typeidHandle == (ushort)TypeCode.Int32 && typeidHandle2 == (ushort)TypeCode.Int32)
            {
                int * param1Value = (int*)IN1.pValue;
                int * param2Value = (int*)IN2.pValue;
                int * returnValue = (int*)TRU_DIV.pValue;

                // The overflow case is tested first and rejected rather than negated. So
                // int.MinValue / -1 leaves the output unchanged with status false, whereas
                // __Process writes int.MinValue. Any other dividend divides normally by -1; for
                // example, 9 / -1 gives -9.
                if ((*param2Value) == -1 && (*param1Value) == int.MinValue)
                    returnvalue = false;
                else if ((*param2Value) != 0)
                    *returnValue = ((*param1Value) / (*param2Value));
                else
                    returnvalue = false;

            } else if (typeidHandle == (ushort)TypeCode.UInt32 && typeidHandle2 == (ushort)TypeCode.UInt32)
            {
                uint * param1Value = (uint*)IN1.pValue;
                uint * param2Value = (uint*)IN2.pValue;
                uint * returnValue = (uint*)TRU_DIV.pValue;

                if ((*param2Value) != 0)
                    *returnValue = ((*param1Value) / (*param2Value));
                else
                    returnvalue = false;

            } else if (typeidHandle == (ushort)TypeCode.Int64 && typeidHandle2 == (ushort)TypeCode.Int64)
            {
                long * param1Value = (long*)IN1.pValue;
                long * param2Value = (long*)IN2.pValue;
                long * returnValue = (long*)TRU_DIV.pValue;

                // long.MinValue / -1 is rejected the same way, since the C# division would
                // otherwise throw OverflowException.
                if ((*param2Value) == -1 && (*param1Value) == long.MinValue)
                    returnvalue = false;
                else if ((*param2Value) != 0)
                    *returnValue = ((*param1Value) / (*param2Value));
                else
                    returnvalue = false;

            } else if (typeidHandle == (ushort)TypeCode.UInt64 && typeidHandle2 == (ushort)TypeCode.UInt64)
            {
                ulong * param1Value = (ulong*)IN1.pValue;
                ulong * param2Value = (ulong*)IN2.pValue;
                ulong * returnValue = (ulong*)TRU_DIV.pValue;

                if ((*param2Value) != 0)
                    *returnValue = ((*param1Value) / (*param2Value));
                else
                    returnvalue = false;
                
            } else if (typeidHandle == (ushort)TypeCode.Single && typeidHandle2 == (ushort)TypeCode.Single)
            {
                float * param1Value = (float*)IN1.pValue;
                float * param2Value = (float*)IN2.pValue;
                float * returnValue = (float*)TRU_DIV.pValue;

                // As in __Process, only a divisor equal to zero, including -0.0, clears the
                // status. An infinite or NaN quotient still counts as success.
                if ((*param2Value) != 0)
                    *returnValue = (float)(((*param1Value)) / ((*param2Value)));
                else
                    returnvalue = false;

            } else if (typeidHandle == (ushort)TypeCode.Double && typeidHandle2 == (ushort)TypeCode.Double)
            {
                double * param1Value = (double*)IN1.pValue;
                double * param2Value = (double*)IN2.pValue;
                double * returnValue = (double*)TRU_DIV.pValue;

                if ((*param2Value) != 0)
                    *returnValue = ((*param1Value) / (*param2Value));
                else
                    returnvalue = false;

            }

            return returnvalue;
        }

    }
}
