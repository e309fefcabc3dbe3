namespace Eclr
{
    using System;

    public static class Helper
    {
        /// <summary>
        /// Placeholder for the runtime type test; this body always returns null.
        /// </summary>
        private static System.Object isinst(System.Object o, UIntPtr type) {
            return null;
        }

        [Managed]
        private static System.Object castclass(System.Object o, UIntPtr type)
        {
            // A null o gives null without throwing; a non-null o that fails the type test throws
            // InvalidCastException.
            Object rv = isinst(o, type);
            if (rv == null && o != null)
            {
                throw new InvalidCastException();
            }
            return rv;
        }

        unsafe public static void Copy(void* dst, void* src, UInt32 size)
        {
            // Copies forward one byte at a time, so overlapping regions where dst is above src get
            // corrupted.
            byte* pDst = (byte*)dst;
            byte* pSrc = (byte*)src;

            for (UInt32 i = 0; i < size; i++)
            {
                *pDst++ = *pSrc++;
            }
        }

        unsafe public static void Move(void* dst, void* src, UInt32 size)
        {
        }

        unsafe public static void Clear(void* dst, UIntPtr size)
        {
            byte* pDst = (byte*)dst;

            // The size is truncated to 32 bits, so it is limited to 4 GiB on 64-bit.
            for (UInt32 i = 0; i < (UInt32)size; i++)
            {
                *pDst++ = 0;
            }
        }

        /// <summary>
        /// Throw helpers that generated code calls for IL fault conditions.
        /// </summary>
        [Managed]
        private static void div0()
        {
            throw new DivideByZeroException();
        }

        [Managed]
        public static void bound()
        {
            throw new IndexOutOfRangeException();
        }

        [Managed]
        private static void nullref()
        {
            throw new NullReferenceException();
        }

        [Managed]
        unsafe private static void exthrow(System.Object ex)
        {
            // Passes the current app-domain handle and a null method frame.
            exthrow3(ex, Environment.AppDomainHandle, null);
        }

        unsafe public static void exthrow3(System.Object ex, void* pAppDomain, void* pMethodFrame)
        {
        }

        private static void stkchk(UInt16 size)
        {
        }

        unsafe private static void stkchk2(Int32 size, void* pMethodFrame)
        {
        }

        /// <summary>
        /// The stub always reports that enough stack is available.
        /// </summary>
        public static Boolean StackAvailable(Int32 size)
        {
          return true;
        }

        unsafe private static void* getbphandler()
        {
            return (void*)null;
        }

        public static UInt16 GetType(UIntPtr rthndl)
        {
            return 0;
        }

        unsafe public static void printf(byte* buffer)
        {
            // the input from clr->eclr now is in UTF8.
        }

        /// <summary>
        /// Converts an integral value into a character string representation.
        /// The conversion crashes if type is not a known integral type.
        /// </summary>
        /// <param name="buffer">
        /// Allocated area where the result is stored.
        /// The buffer parameter can be smaller than the converted string - then the string is cut down.
        /// This is a breaking change to the C-variant where the the buffer becames polluted.
        /// </param>
        /// <param name="format">
        /// Format string describing the conversion.
        /// Currently implemented are 'd'|'D' for decimal conversion and 'x'|'X' for hex
        /// conversion to lower/upper case.
        /// </param>
        /// <param name="value">
        /// Integral value to be converted.
        /// </param>
        unsafe public static void ItoS(byte* buffer, byte* format, Int32 value)
        {
        }
        // see above
        unsafe public static void ItoS(byte* buffer, byte* format, Int64 value)
        {
        }

        /// <summary>
        /// Overload with an explicit integral type code; per the summary, an unknown type crashes
        /// the conversion.
        /// </summary>
        unsafe public static void ItoS(byte* buffer, byte* format, Int32 value, UInt16 type)
        {
        }

        unsafe public static void ItoS(byte* buffer, byte* format, Int64 value, UInt16 type)
        {
        }

        /// <summary>
        /// Converts a floating value into a character string representation without conversion.
        /// </summary>
        /// <param name="buffer">
        /// Allocated area where the result is stored.
        /// The buffer parameter can be smaller than the converted string - then the string is cut down.
        /// This is a breaking change to the C-variant where the buffer becames polluted.
        /// </param>
        /// <param name="format">
        /// Currently not in use. Format string describing the conversion.
        /// </param>
        /// <param name="value">
        /// Value to be converted.
        /// </param>
        unsafe public static void FtoS(byte* buffer, byte* format, Single value)
        {
        }

        /// <summary>
        /// Same buffer contract as FtoS, for Double.
        /// </summary>
        unsafe public static void DtoS(byte* buffer, byte* format, Double value)
        {
        }

        /// <summary>
        /// Returns 0 in the stub, which cannot be told apart from a parsed zero.
        /// </summary>
        unsafe public static Int32 StoI(byte* buffer, byte* format)
        {
            return 0;
        }

        unsafe public static Single StoF(byte* buffer, byte* format)
        {
            return 0.0f;
        }

        unsafe public static Double StoD(byte* buffer, byte* format)
        {
            return 0.0;
        }

        /// <summary>
        /// Use this over StoF when a failure must be told apart from 0: the flag reports whether a
        /// conversion happened.
        /// </summary>
        unsafe public static Single StoF2(byte* buffer, Boolean* bConversionPerformed)
        {
            return 0.0f;
        }

        unsafe public static Double StoD2(byte* buffer, Boolean* bConversionPerformed)
        {
            return 0.0;
        }

        /// <summary>
        /// Returns null when nothing is found, as in the stub.
        /// </summary>
        unsafe public static byte* StrStr(byte* buffer, byte* search)
        {
            return null;
        }

        /// <summary>
        /// Hardcoded; the host build assumes a little-endian platform.
        /// </summary>
        public static Boolean IsLittleEndian()
        {
            return true;
        }

        /// <summary>
        /// The stub returns 0, so IsAlreadyOpen treats any two names as equal here.
        /// </summary>
        unsafe public static Int32 StrCmp(byte* string1, byte* string2)
        {
            return 0;
        }

        public static void DTNow(ref System.DateTime dateTime)
        {
        }

        unsafe public static void DTtoS(byte* buffer, byte* format, ref System.DateTime dateTime)
        {
        }

        /// <summary>
        /// Method that returns the handle of the currently executed method.
        /// Used in exception handling therefore only useful for exception-debugging.
        /// </summary>
        /// <returns>Returns the slot-number of the executed method. (MethodHandle)</returns>
        public static UInt16 GetHandle()
        {
            // The stub always returns slot 0.
            return 0;
        }

        /// <summary>
        /// Method to check if given type is an enum
        /// </summary>
        /// <param name="rthndl">Type Handle</param>
        /// <returns>True if enum type, false if not.</returns>
        public static Boolean IsEnum(UIntPtr rthndl)
        {
            // Stub; always false.
            return false;
        }

        /// <summary>
        /// Method to find out enum underlying type (required to access enum values)
        /// </summary>
        /// <param name="rthndl">Type Handle</param>
        /// <returns>TypeCode</returns>
        public static UInt16 GetEnumUnderlyingType(UIntPtr rthndl)
        {
            // The result is an Eclr.TypeCode value; 0 is Empty.
            return 0;
        }

        // Called componentFramework from the command-executer.
        public static void WriteLine(String str, Object obj)
        {
        }

        // used in the test-environment.
        public static void WriteLine(String str)
        {
        }

        // Diagnostic for eclr stack
        public static Int32 GetStackConsumption(Int32 threadId)
        {
            // Stub; always reports 0.
            return 0;
        }
    }
}
