/*
 * Computes the maximum of two elementary values, through one generic entry point and a set of
 * typed ENO overloads. __Process works on untyped Any slots. It resolves one type code from IN1,
 * using the underlying type for enums, then reads the three value pointers as that C# type and
 * writes the larger input into the MAX slot. Each __Process_ENO overload takes plain values,
 * writes the larger one to OUT and returns the ENO flag. The BOOL and integer overloads always
 * return true, while REAL and LREAL can return false for non-finite inputs after OUT is already
 * written.
 */
namespace JalsaRix
{
	using Eclr;
	using Eclr.Pcos;
	using System.Iec61131Lib;

	[FUNCTION(VariableType.ANY_ELEMENTARY)]
	public class MAX
	{
		public static unsafe void __Process(ref Any MAX, [VAR_INPUT(VariableType.ANY_ELEMENTARY, true)][NameVisible( false)] ref Any IN1, [VAR_INPUT(VariableType.ANY_ELEMENTARY, true)][NameVisible( false)] ref Any IN2)
		{
			// Only IN1's type handle is checked; IN2 and MAX are read and written as that same
			// type, so callers must pass three slots of one type. If the handle matches none of
			// the branches below, nothing is written and MAX keeps its previous value.
			ushort typeHandle;
			// Enums go through their underlying integer type, so an enum value lands in the
			// matching integer branch and is compared by its number.
			if (Helper.IsEnum(IN1.pRuntimeTypeHandle))
			{
				typeHandle = Helper.GetEnumUnderlyingType(IN1.pRuntimeTypeHandle);
			}
			else
			{
				typeHandle = Helper.GetType(IN1.pRuntimeTypeHandle);
			}

			if (typeHandle == (ushort)Eclr.Type.BOOL)
			{
				// With FALSE < TRUE, the maximum of two BOOLs is their OR: MAX(FALSE, TRUE) =
				// TRUE, and only FALSE with FALSE gives FALSE.
				bool* pIN1 = (bool*)IN1.pValue;
				bool* pIN2 = (bool*)IN2.pValue;
				bool* pMAX = (bool*)MAX.pValue;
				*pMAX = *pIN1 | *pIN2;
			}
			else if (typeHandle == (ushort)Eclr.Type.SINT)
			{
				sbyte* pIN1 = (sbyte*)IN1.pValue;
				sbyte* pIN2 = (sbyte*)IN2.pValue;
				sbyte* pMAX = (sbyte*)MAX.pValue;
				// Strict greater-than means a tie keeps IN1; every numeric branch below uses the
				// same rule.
				if (*pIN2 > *pIN1)
				{
					*pMAX = *pIN2;
				}
				else
				{
					*pMAX = *pIN1;
				}
			}
			else if (typeHandle == (ushort)Eclr.Type.USINT)
			{
				byte* pIN1 = (byte*)IN1.pValue;
				byte* pIN2 = (byte*)IN2.pValue;
				byte* pMAX = (byte*)MAX.pValue;
				if (*pIN2 > *pIN1)
				{
					*pMAX = *pIN2;
				}
				else
				{
					*pMAX = *pIN1;
				}
			}
			else if (typeHandle == (ushort)Eclr.Type.INT)
			{
				short* pIN1 = (short*)IN1.pValue;
				short* pIN2 = (short*)IN2.pValue;
				short* pMAX = (short*)MAX.pValue;
				if (*pIN2 > *pIN1)
				{
					*pMAX = *pIN2;
				}
				else
				{
					*pMAX = *pIN1;
				}
			}
			else if (typeHandle == (ushort)Eclr.Type.UINT)
			{
				ushort* pIN1 = (ushort*)IN1.pValue;
				ushort* pIN2 = (ushort*)IN2.pValue;
				ushort* pMAX = (ushort*)MAX.pValue;
				if (*pIN2 > *pIN1)
				{
					*pMAX = *pIN2;
				}
				else
				{
					*pMAX = *pIN1;
				}
			}
			else if (typeHandle == (ushort)Eclr.Type.DINT)
			{
				int* pIN1 = (int*)IN1.pValue;
				int* pIN2 = (int*)IN2.pValue;
				int* pMAX = (int*)MAX.pValue;
				if (*pIN2 > *pIN1)
				{
					*pMAX = *pIN2;
				}
				else
				{
					*pMAX = *pIN1;
				}
			}
			else if (typeHandle == (ushort)Eclr.Type.UDINT)
			{
				uint* pIN1 = (uint*)IN1.pValue;
				uint* pIN2 = (uint*)IN2.pValue;
				uint* pMAX = (uint*)MAX.pValue;
				if (*pIN2 > *pIN1)
				{
					*pMAX = *pIN2;
				}
				else
				{
					*pMAX = *pIN1;
				}
			}
			else if (typeHandle == (ushort)Eclr.Type.LINT)
			{
				long* pIN1 = (long*)IN1.pValue;
				long* pIN2 = (long*)IN2.pValue;
				long* pMAX = (long*)MAX.pValue;
				if (*pIN2 > *pIN1)
				{
					*pMAX = *pIN2;
				}
				else
				{
					*pMAX = *pIN1;
				}
			}
			else if (typeHandle == (ushort)Eclr.Type.ULINT)
			{
				ulong* pIN1 = (ulong*)IN1.pValue;
				ulong* pIN2 = (ulong*)IN2.pValue;
				ulong* pMAX = (ulong*)MAX.pValue;
				if (*pIN2 > *pIN1)
				{
					*pMAX = *pIN2;
				}
				else
				{
					*pMAX = *pIN1;
				}
			}
			else if (typeHandle == (ushort)Eclr.Type.REAL)
			{
				float* pIN1 = (float*)IN1.pValue;
				float* pIN2 = (float*)IN2.pValue;
				float* pMAX = (float*)MAX.pValue;
				// Any comparison with NaN is false, so a NaN in IN2 is ignored while a NaN in IN1
				// passes through: MAX(5, NaN) = 5 but MAX(NaN, 5) = NaN.
				if (*pIN2 > *pIN1)
				{
					*pMAX = *pIN2;
				}
				else
				{
					*pMAX = *pIN1;
				}
			}
			else if (typeHandle == (ushort)Eclr.Type.LREAL)
			{
				double* pIN1 = (double*)IN1.pValue;
				double* pIN2 = (double*)IN2.pValue;
				double* pMAX = (double*)MAX.pValue;
				if (*pIN2 > *pIN1)
				{
					*pMAX = *pIN2;
				}
				else
				{
					*pMAX = *pIN1;
				}
			}
		}

		/// <summary>
		/// OR of two BOOLs cannot fail, so ENO is always true here.
		/// </summary>
		public static bool __Process_ENO(out bool OUT, [VAR_INPUT(VariableType.BOOL)][NameVisible( false)] bool IN1, [VAR_INPUT(VariableType.BOOL)][NameVisible( false)] bool IN2)
		{
		OUT = IN1 | IN2;
		return true;
		}

		/// <summary>
		/// The integer overloads start OUT at IN1 and replace it only when IN2 is strictly greater,
		/// so ties return IN1; none of them can fail, so each returns true.
		/// </summary>
		public static bool __Process_ENO(out sbyte OUT, [VAR_INPUT(VariableType.SINT)][NameVisible( false)] sbyte IN1, [VAR_INPUT(VariableType.SINT)][NameVisible( false)] sbyte IN2)
		{
			OUT = IN1;
			if(IN2 > IN1)
			OUT= IN2;
			return true;
		}

		public static bool __Process_ENO(out byte OUT, [VAR_INPUT(VariableType.USINT)][NameVisible( false)] byte IN1, [VAR_INPUT(VariableType.USINT)][NameVisible( false)] byte IN2)
		{
			OUT = IN1;
			if (IN2 > IN1)
			OUT = IN2;
			return true;
		}

		public static bool __Process_ENO(out short OUT, [VAR_INPUT(VariableType.INT)][NameVisible( false)] short IN1, [VAR_INPUT(VariableType.INT)][NameVisible( false)] short IN2)
		{
			OUT = IN1;
			if (IN2 > IN1)
			OUT = IN2;
			return true;
		}

		public static bool __Process_ENO(out ushort OUT, [VAR_INPUT(VariableType.UINT)][NameVisible( false)] ushort IN1, [VAR_INPUT(VariableType.UINT)][NameVisible( false)] ushort IN2)
		{
			OUT = IN1;
			if(IN2 > IN1)
			OUT= IN2;
			return true;
		}

		public static bool __Process_ENO(out int OUT, [VAR_INPUT(VariableType.DINT)][NameVisible( false)] int IN1, [VAR_INPUT(VariableType.DINT)][NameVisible( false)] int IN2)
		{
			OUT = IN1;
			if(IN2 > IN1)
			OUT = IN2;
			return true;
		}

		public static bool __Process_ENO(out uint OUT, [VAR_INPUT(VariableType.UDINT)][NameVisible( false)] uint IN1, [VAR_INPUT(VariableType.UDINT)][NameVisible( false)] uint IN2)
		{
			OUT = IN1;
			if (IN2 > IN1)
			OUT = IN2;
			return true;
		}

		public static bool __Process_ENO(out long OUT, [VAR_INPUT(VariableType.LINT)][NameVisible( false)] long IN1, [VAR_INPUT(VariableType.LINT)][NameVisible( false)] long IN2)
		{
			OUT = IN1;
			if (IN2 > IN1)
			 OUT = IN2;
			return true;
		}

		public static bool __Process_ENO(out ulong OUT, [VAR_INPUT(VariableType.ULINT)][NameVisible( false)] ulong IN1, [VAR_INPUT(VariableType.ULINT)][NameVisible( false)] ulong IN2)
		{
			OUT = IN1;
			if (IN2 > IN1)
			OUT = IN2;
			return true;
		}

		/// <summary>
		/// OUT is assigned before the finiteness test, so it holds the comparison result even when
		/// ENO comes back false.
		/// </summary>
		public static unsafe bool __Process_ENO(out float OUT, [VAR_INPUT(VariableType.REAL)][NameVisible( false)] float IN1, [VAR_INPUT(VariableType.REAL)][NameVisible( false)] float IN2)
		{
			OUT = IN1;
			if (IN2 > IN1)
			OUT = IN2;
			// The float bits are reinterpreted as a uint so the test does not rely on NaN
			// comparisons. ENO is false when either input is an infinity or a NaN; for example
			// MAX(1.0, +infinity) still writes infinity to OUT but returns false.
			uint wIN1 = *(uint*)&IN1;
			uint wIN2 = *(uint*)&IN2;
			// Masking the sign bit makes the test match both +infinity and -infinity. Any masked
			// pattern above infinity is a NaN, whatever its payload or sign.
			return ((wIN1 & 0x7FFFFFFF) != 0x7F800000) &&
				   ((wIN1 & 0x7FFFFFFF) <= 0x7F800000) &&
				   ((wIN2 & 0x7FFFFFFF) != 0x7F800000) &&
				   ((wIN2 & 0x7FFFFFFF) <= 0x7F800000);
		}

		/// <summary>
		/// As in the REAL overload, OUT is set before ENO is decided.
		/// </summary>
		public static unsafe bool __Process_ENO(out double OUT, [VAR_INPUT(VariableType.LREAL)][NameVisible( false)] double IN1, [VAR_INPUT(VariableType.LREAL)][NameVisible( false)] double IN2)
		{
		OUT = IN1;
		if (IN2 > IN1)
		OUT = IN2; 
		// Unlike the REAL overload, the raw 64-bit patterns are compared whole against three fixed
		// values, without masking the sign bit; ENO is false only when an input exactly equals one
		// of them.
		ulong wIN1 = *(ulong*)&IN1;
		ulong wIN2 = *(ulong*)&IN2;
		return (wIN1 != 0x7FF0000000000000UL) &&
				(wIN1 != 0xFFF0000000000000UL) &&
				(wIN1 != 0xFFF8000000000000UL) &&
				(wIN2 != 0x7FF0000000000000UL) &&
				(wIN2 != 0xFFF0000000000000UL) &&
				(wIN2 != 0xFFF8000000000000UL);
		}
	}
}
