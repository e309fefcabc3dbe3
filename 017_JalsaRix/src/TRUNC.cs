using System;
using System.Iec61131Lib;
using JalsaRix.Utilities;

namespace JalsaRix
{
    #region TRUNCation bender
    
    /// <summary>
    /// This is the TRUNC function, it's only supported from RealTypes to IntegerTypes.
    /// The Function does a truncation for converting something like 1.9 to 1.
    /// </summary>
    [FUNCTION("ANY_INT")]
    public class TRUNC
    {
        #region new rewritten faster implementation


        // this method is for normal implementation, using the length information of assigned parameters TRUNC and IN

        // def: Any TRUNC; Variable ANY integertype, can be ANY_INT, i.e. FT_BYTE, FT_SBYTE, FT_SHORT etc. pp. !
        // def: Any IN; Variable check length for input type and downcast

        public static unsafe void __Process(ref Any TRUNC, [VAR_INPUT("ANY_REAL", true), NameVisibleAttribute(false)] ref Any IN)
        {
            // check the length of the input parameter, only 4 ("real") is handled here
            if (IN.nLength == 4)
            {
                // we know that we have "real"
                float* pInput = (float*)IN.pValue;


                // For an enumeration target, the width comes from its underlying type, so an enum
                // backed by a byte gets a one-byte store.
                if (Eclr.Helper.IsEnum (TRUNC.pRuntimeTypeHandle))
                {
                    
                    // downcast the enum
                    ushort myR = Eclr.Helper.GetEnumUnderlyingType (TRUNC.pRuntimeTypeHandle);
                    
                    // assign the base type of the Enumeration
                    if (myR == (ushort)RuntimeType.Int8)
                    {
                       
                        // C# float-to-integer casts truncate toward zero: 1.9 gives 1 and -1.9
                        // gives -1.
                        sbyte* pOutput = (sbyte*)TRUNC.pValue;
                        *pOutput = (sbyte)(*pInput);
                    
                    }
                    else if (myR == (ushort)RuntimeType.UInt8)
                    { 
                        byte* pOutput = (byte*)TRUNC.pValue;
                        *pOutput = (byte)(*pInput);

                    }
                    
                    else if (myR == (ushort)RuntimeType.Int16 ) 
                    {
                       
                        short* pOutput = (short*)TRUNC.pValue;
                        *pOutput = (short)(*pInput);

                    }
                    
                    else if (myR ==  (ushort)RuntimeType.UInt16 ) 
                    {
                        
                        ushort* pOutput = (ushort*)TRUNC.pValue;
                        *pOutput = (ushort)(*pInput);
                    } 
                    
                    else if (myR == (ushort)RuntimeType.Int32)
                    {
                        
                        int* pOutput = (int*)TRUNC.pValue;
                        *pOutput = (int)(*pInput);

                    }
                        
                    else if (myR == (ushort)RuntimeType.UInt32)
                    {
                        
                        uint* pOutput = (uint*)TRUNC.pValue;
                        *pOutput = (uint)(*pInput);


                    }
                }  // We know that we get the underlying type and can cast it to it's base types
                else
                {
                    // no enumeration, so use the type of the target itself
                    ushort myR = Eclr.Helper.GetType (TRUNC.pRuntimeTypeHandle);
                    
                    // assign the base type of the target
                    if (myR == (ushort)RuntimeType.Int8)
                    {
                        sbyte* pOutput = (sbyte*)TRUNC.pValue;
                        *pOutput = (sbyte)(*pInput);

                    }
                    
                    else if (myR == (ushort)RuntimeType.UInt8)
                    {
                        byte* pOutput = (byte*)TRUNC.pValue;
                        *pOutput = (byte)(*pInput);

                    }
                      
                    else if (myR == (ushort)RuntimeType.Int16)
                    {
                        short* pOutput = (short*)TRUNC.pValue;
                        *pOutput = (short)(*pInput);
                    } 
                    
                    else if (myR == (ushort)RuntimeType.UInt16)
                    {
                        ushort* pOutput = (ushort*)TRUNC.pValue;
                        *pOutput = (ushort)(*pInput);
                    }
                        
                    else if (myR == (ushort)RuntimeType.Int32)
                    {
                        int* pOutput = (int*)TRUNC.pValue;
                        *pOutput = (int)(*pInput);
                    }
                    
                    else if (myR == (ushort)RuntimeType.UInt32)
                    {
                        uint* pOutput = (uint*)TRUNC.pValue;
                        *pOutput = (uint)(*pInput);

                    }
                        
                }
            }
        }

        // this method handles "real" and "LReal" input and also 64 bit target types

        public static unsafe void __Process64(ref Any TRUNC, ref Any IN)
        {
            // The target type is resolved once, and both the REAL and LREAL branches switch on it.
            ushort myR;

            // get the base type of the target, for an enumeration its underlying type
            if (Eclr.Helper.IsEnum(TRUNC.pRuntimeTypeHandle))
                myR = Eclr.Helper.GetEnumUnderlyingType(TRUNC.pRuntimeTypeHandle);
            else
                myR = Eclr.Helper.GetType(TRUNC.pRuntimeTypeHandle);

            // Only lengths 4 (REAL) and 8 (LREAL) are handled; any other length writes nothing.
            if (IN.nLength == 4) // we have "real"
            {
                float* pInput = (float*)IN.pValue;

                if (myR == (ushort)RuntimeType.Int8)
                {
                    sbyte* pOutput = (sbyte*)TRUNC.pValue;
                    *pOutput = (sbyte)(*pInput);
                }
                else if (myR == (ushort)RuntimeType.UInt8)
                {
                    byte* pOutput = (byte*)TRUNC.pValue;
                    *pOutput = (byte)(*pInput);
                }
                else if (myR == (ushort)RuntimeType.Int16)
                {
                    short* pOutput = (short*)TRUNC.pValue;
                    *pOutput = (short)(*pInput);
                }
                else if (myR == (ushort)RuntimeType.UInt16)
                {
                    ushort* pOutput = (ushort*)TRUNC.pValue;
                    *pOutput = (ushort)(*pInput);
                }
                else if (myR == (ushort)RuntimeType.Int32)
                {
                    int* pOutput = (int*)TRUNC.pValue;
                    *pOutput = (int)(*pInput);
                }
                else if (myR == (ushort)RuntimeType.UInt32)
                {
                    uint* pOutput = (uint*)TRUNC.pValue;
                    *pOutput = (uint)(*pInput);
                }
                else if (myR == (ushort)RuntimeType.Int64)
                {
                    // The 64-bit targets are handled only in this method, not in __Process.
                    Int64* pOutput = (Int64*)TRUNC.pValue;
                    *pOutput = (Int64)(*pInput);
                }
                else if (myR == (ushort)RuntimeType.UInt64)
                {
                    UInt64* pOutput = (UInt64*)TRUNC.pValue;
                    *pOutput = (UInt64)(*pInput);
                }
            }
            else if (IN.nLength == 8) // we have LReal
            {
                // The LREAL path mirrors the REAL path, casting from double instead of float.
                double* pInput = (double*)IN.pValue;

                if (myR == (ushort)RuntimeType.Int8)
                {
                    sbyte* pOutput = (sbyte*)TRUNC.pValue;
                    *pOutput = (sbyte)(*pInput);
                }
                else if (myR == (ushort)RuntimeType.UInt8)
                {
                    byte* pOutput = (byte*)TRUNC.pValue;
                    *pOutput = (byte)(*pInput);
                }
                else if (myR == (ushort)RuntimeType.Int16)
                {
                    short* pOutput = (short*)TRUNC.pValue;
                    *pOutput = (short)(*pInput);
                }
                else if (myR == (ushort)RuntimeType.UInt16)
                {
                    ushort* pOutput = (ushort*)TRUNC.pValue;
                    *pOutput = (ushort)(*pInput);
                }
                else if (myR == (ushort)RuntimeType.Int32)
                {
                    int* pOutput = (int*)TRUNC.pValue;
                    *pOutput = (int)(*pInput);
                }
                else if (myR == (ushort)RuntimeType.UInt32)
                {
                    uint* pOutput = (uint*)TRUNC.pValue;
                    *pOutput = (uint)(*pInput);
                }
                else if (myR == (ushort)RuntimeType.Int64)
                {
                    Int64* pOutput = (Int64*)TRUNC.pValue;
                    *pOutput = (Int64)(*pInput);
                }
                else if (myR == (ushort)RuntimeType.UInt64)
                {
                    UInt64* pOutput = (UInt64*)TRUNC.pValue;
                    *pOutput = (UInt64)(*pInput);
                }
            }
        }
        #endregion

        #region ENO implementation
	   
        /* returns false on failure (existence of NaN exception) */

        public static unsafe bool __Process_ENO(out sbyte TRUNC, [VAR_INPUT("REAL"), NameVisibleAttribute(false)] 
                    float realIn)
        {
            // TRUNC is written before the check, so on a false return it still holds whatever the
            // cast produced.
            TRUNC = (sbyte)realIn;
            
            // for exception checking the value must be neither Inf nor NaN and must fit the target type
            unsafe
            {
                // This reads the float's raw bits so infinity can be found by exponent pattern
                // instead of by comparison.
                uint result = *(((uint*)&realIn));
            
                // Masking off the sign bit makes this one test match both +Inf and -Inf
                // (0x7F800000). Any NaN also fails the range test below, because every comparison
                // with NaN is false.
                if ((result & 0x7FFFFFFFu) != 0x7F800000u &&
                    (result != 0xFFC00000u) &&
                    (realIn <= sbyte.MaxValue && realIn >= sbyte.MinValue))
                {
                    return true;
                }
                else return false;
            }
        }
                
        public static unsafe bool __Process_ENO(out byte TRUNC, [NameVisibleAttribute(false)]  [VAR_INPUT("REAL")] 
                    float realIn)
        {
            // The range test keeps 0 to 255, so -0.5 passes and truncates to 0.
            TRUNC = (byte)realIn;
            
            // for exception checking the value must be neither Inf nor NaN and must fit the target type
            unsafe
            {
                uint result = *(((uint*)&realIn));
            
                if ((result & 0x7FFFFFFFu) != 0x7F800000u &&
                    (result != 0xFFC00000u) &&
                    (realIn <= byte.MaxValue && realIn >= byte.MinValue))
                {
                    return true;
                }
                else return false;
            }
        }
                
        public static unsafe bool __Process_ENO(out short TRUNC, [VAR_INPUT("REAL"), NameVisibleAttribute(false)] 
                    float realIn)
        {
            // The limits are cast to float, so the accepted range is judged in float precision.
            TRUNC = (short)realIn;
            
            // for exception checking the value must be neither Inf nor NaN and must fit the target type
            unsafe
            {
                uint result = *(((uint*)&realIn));
            
                if ((result & 0x7FFFFFFFu) != 0x7F800000u &&
                    (result != 0xFFC00000u) &&
                    (realIn <= Int16.MaxValue && realIn >= Int16.MinValue))
                {
                    return true;
                }
                else return false;
            }
        }
        public static unsafe bool __Process_ENO(out ushort TRUNC, [VAR_INPUT("REAL")] [NameVisibleAttribute(false)] 
                    float realIn)
        {
            TRUNC = (ushort)realIn;
            
            // for exception checking the value must be neither Inf nor NaN and must fit the target type
            unsafe
            {
                uint result = *(((uint*)&realIn));
            
                if ((result & 0x7FFFFFFFu) != 0x7F800000u &&
                    (result != 0xFFC00000u) &&
                    (realIn <= ushort.MaxValue && (float)realIn >= ushort.MinValue))
                {
                    return true;
                }
                else return false;
            }
        }
                    /* returns false on failure (existence of NaN exception) */
        public static unsafe bool __Process_ENO(out int TRUNC, [VAR_INPUT("REAL")] 
                    [NameVisibleAttribute(false)] float realIn)
        {
            TRUNC = (int)realIn;
            
            // for exception checking the value must be neither Inf nor NaN and must fit the target type
            unsafe
            {
                uint result = *(((uint*)&realIn));
            
                if ((result & 0x7FFFFFFFu) != 0x7F800000u &&
                    (result != 0xFFC00000u) &&
                    (realIn < int.MaxValue && realIn >= int.MinValue))
                {
                    return true;
                }
                else return false;
            }
        }
        public static unsafe bool __Process_ENO(out uint TRUNC, [VAR_INPUT("REAL")] 
                    [NameVisibleAttribute(false)] float realIn)
        {
            // A negative input such as -0.5 still passes the check, because the range test
            // compares against 0.0.
            TRUNC = (uint)realIn;
            
            
            // for exception checking the value must be neither Inf nor NaN and must fit the target type
            unsafe
            {
                uint result = *(((uint*)&realIn));
            
                if ((result & 0x7FFFFFFFu) != 0x7F800000u &&
                    (result != 0xFFC00000u) &&
                    (realIn < uint.MaxValue && realIn >= uint.MinValue))
                {
                    return true;
                }
                else return false;
            }
        }
        public static unsafe bool __Process_ENO(out long TRUNC, [NameVisibleAttribute(false)] [VAR_INPUT("REAL")] 
                    float realIn)
        {
            // The bounds come from Int64 converted to float, so they are rounded float values, not
            // the exact integer limits.
            TRUNC = (long)realIn;
            
			// for exception checking the value must be neither Inf nor NaN and must fit the target type
            unsafe
            {
                uint result = *(((uint*)&realIn));
            
                if ((result & 0x7FFFFFFFu) != 0x7F800000u &&
                    (result != 0xFFC00000u) &&
                    (realIn < Int64.MaxValue && realIn >= Int64.MinValue))
                {
                    return true;
                }
                else return false;
            }
            
        }

		/* returns false on failure (existence of NaN exception) */
        public static unsafe bool __Process_ENO(out ulong TRUNC, [NameVisibleAttribute(false)]  [VAR_INPUT("REAL")] 
                    float realIn)
        {
            TRUNC = (ulong)realIn;
			
			// for exception checking the value must be neither Inf nor NaN and must fit the target type
            unsafe
            {
                uint result = *(((uint*)&realIn));
            
                  if ((result & 0x7FFFFFFFu) != 0x7F800000u &&
                    (result != 0xFFC00000u) &&
                    (realIn < UInt64.MaxValue && realIn >= ulong.MinValue))
                {
                    return true;
                }
                else return false;
            }
        }

        /* returns false on failure (existence of NaN exception) */        
        public static unsafe bool __Process_ENO(out sbyte TRUNC, [VAR_INPUT("LREAL"), NameVisibleAttribute(false)]  
                    double realIn)
        {
            TRUNC = (sbyte)realIn;
            // for exception checking the value must be neither Inf nor NaN and must fit the target type
            
            unsafe
            {
                // For LREAL, the raw 64-bit pattern is compared against +Inf, -Inf and one NaN
                // pattern. Other NaN patterns are still rejected, because the range comparison is
                // false for them.
                ulong result = *(((ulong*)&realIn));
            
                if ((result != 0x7FF0000000000000UL) && 
                    (result != 0xFFF0000000000000UL) && 
                    (result != 0xFFF8000000000000UL) &&
                    (realIn <= SByte.MaxValue && (double)realIn >= SByte.MinValue))
                {
                    return true;
                }
                else return false;
            }            


        }

		/* returns false on failure (existence of NaN exception) */
        public static unsafe bool __Process_ENO(out byte TRUNC, [NameVisibleAttribute(false)] [VAR_INPUT("LREAL")] 
                    double realIn)
        {
            TRUNC = (byte)realIn;
            
            // for exception checking the value must be neither Inf nor NaN and must fit the target type
            
            unsafe
            {
                ulong result = *(((ulong*)&realIn));
            
                if ((result != 0x7FF0000000000000UL) && 
                    (result != 0xFFF0000000000000UL) && 
                    (result != 0xFFF8000000000000UL) &&
                    (realIn <= byte.MaxValue && realIn >= byte.MinValue))
                {
                    return true;
                }
                else return false;
            }  

        }

        /* returns false on failure (existence of NaN exception) */
        public static unsafe bool __Process_ENO(out short TRUNC, [VAR_INPUT("LREAL"), NameVisibleAttribute(false)]  
                    double realIn)
        { 
            TRUNC = (short)realIn;
            
            // for exception checking the value must be neither Inf nor NaN and must fit the target type
            
            unsafe
            { 
                ulong result = *(((ulong*)&realIn));
            
                if ((result != 0x7FF0000000000000UL) && 
                    (result != 0xFFF0000000000000UL) && 
                    (result != 0xFFF8000000000000UL) &&
                    (realIn <= Int16.MaxValue && (double)realIn >= Int16.MinValue))
                {
                    return true;
                }
                else return false;
            } 

        }

		/* returns false on failure (existence of NaN exception) */
        public static unsafe bool __Process_ENO(out ushort TRUNC, [VAR_INPUT("LREAL"), NameVisibleAttribute(false)]  
                    double realIn)
        {
            TRUNC = (ushort)realIn;
            
            // for exception checking the value must be neither Inf nor NaN and must fit the target type
            unsafe
            {
                ulong result = *(((ulong*)&realIn));
            
                
					if ((result != 0x7FF0000000000000UL) && 
	                    (result != 0xFFF0000000000000UL) && 
	                    (result != 0xFFF8000000000000UL) &&
	                    (realIn <= ushort.MaxValue && (double)realIn >= ushort.MinValue))
	                {
	                    return true;
	                }
	                else return false;
	            }
        }

		/* returns false on failure (existence of NaN exception) */
        public static unsafe bool __Process_ENO(out int TRUNC, [VAR_INPUT("LREAL"), NameVisibleAttribute(false)]  
                    double realIn)
        {
            // The int limits are exact in double precision, so here the range test is exact.
            TRUNC = (int)realIn;
            
            // for exception checking the value must be neither Inf nor NaN and must fit the target type
            unsafe
            {
                ulong result = *(((ulong*)&realIn));
            
                    if ((result != 0x7FF0000000000000UL) && 
                    (result != 0xFFF0000000000000UL) &&
                    (result != 0xFFF8000000000000UL) && 
                    (realIn <= int.MaxValue && realIn >= int.MinValue))
	                {
	                    return true;
	                }
	                else return false;
	            }
        }

		/* returns false on failure (existence of NaN exception) */
        public static unsafe bool __Process_ENO(out uint TRUNC, [NameVisibleAttribute(false)] 
                    [VAR_INPUT("LREAL")] double realIn)
        {
            TRUNC = (uint)realIn;
            
            // for exception checking the value must be neither Inf nor NaN and must fit the target type
            
            unsafe
            {
                ulong result = *(((ulong*)&realIn));
            
                if ((result != 0x7FF0000000000000UL) && 
                    (result != 0xFFF0000000000000UL) && 
                    (result != 0xFFF8000000000000UL) &&
                    (realIn <= uint.MaxValue && realIn >= uint.MinValue))
                {
                    return true;
                }
                else return false;
            }
        }

        /* returns false on failure (existence of NaN exception) */
        public static unsafe bool __Process_ENO(out long TRUNC, [NameVisibleAttribute(false)] [VAR_INPUT("LREAL")] 
                    double realIn)
        {
            TRUNC = (long)realIn;
            
            // for exception checking the value must be neither Inf nor NaN and must fit the target type
            unsafe
            {
                ulong result = *(((ulong*)&realIn));
            
                if ((result != 0x7FF0000000000000UL) && 
                    (result != 0xFFF0000000000000UL) && 
                    (result != 0xFFF8000000000000UL) &&
                    (realIn < Int64.MaxValue && realIn >= Int64.MinValue))
                {
                    return true;
                }
                else return false;
            }
        }

		/* returns false on failure (existence of NaN exception) */
        public static unsafe bool __Process_ENO(out ulong TRUNC, [NameVisibleAttribute(false)] [VAR_INPUT("LREAL")] 
                    double realIn)
        {
            TRUNC = (ulong)realIn;
            
            // for exception checking the value must be neither Inf nor NaN and must fit the target type
            unsafe
            {
                ulong result = *(((ulong*)&realIn));
            
                if ((result != 0x7FF0000000000000UL) && 
                    (result != 0xFFF0000000000000UL) &&
                    (result != 0xFFF8000000000000UL) &&
                    (realIn < UInt64.MaxValue && realIn >= UInt64.MinValue))
                {
                    return true;
                }
                else return false;
            }
        }
                #endregion

               
                
    }
}
    #endregion
