using System;
using System.Iec61131Lib;
using System.Runtime.InteropServices;

namespace JalsaRix
{
    /// <summary>
    /// Provides some Utils Functions for the eCLR Application.
    /// </summary>
    internal sealed class FWUtils{

        private FWUtils(){
        }

        /// <summary>
        /// Buffer large enough for a 512-character IecStringEx plus its header and terminator.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Size=517)] 
        public struct MyString512{
            [FieldOffset(0)]
            public IecStringEx s;
        }

        /// <summary>
        /// IEEE 754 bit patterns of the special REAL and LREAL values, as the runtime produces them.
        /// </summary>
        public static class BinaryRepresentation
        {
            public const uint NonSignMask = 0x7FFFFFFF;
            public const uint Infinity = 0x7F800000;
            public const uint NaN = 0xFFC00000;
            public const ulong DoublePositiveInfinity = 0x7FF0000000000000;
            public const ulong DoubleNegativeInfinity = 0xFFF0000000000000;
            public const ulong DoubleNaN = 0xFFF8000000000000;
        }

        ///////////////////////////////////////////////////////////////////////////////
        // VALUE <-> STRING
        ///////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Enumeration type IecType, which represents all allowed datatypes for converting 
        /// to/from IecString data type.
        /// </summary>
        public enum IecType
        {
            /// <summary>eLS_Unknown</summary>
            UNKNOWN,        
  
            /// <summary>eLS_BOOL</summary>
            BOOL,
            /// <summary>eLS_SINT</summary>
            SINT,
            /// <summary>eLS_INT</summary>
            INT,
            /// <summary>eLS_DINT</summary>
            DINT,
            /// <summary>eLS_LINT</summary>
            LINT,
            /// <summary>eLS_USINT</summary>
            USINT,
            /// <summary>eLS_UINT</summary>
            UINT,
            /// <summary>eLS_UDINT</summary>
            UDINT,
            /// <summary>eLS_ULINT</summary>
            ULINT,
            /// <summary>eLS_REAL</summary>
            REAL,
            /// <summary>eLS_LREAL</summary>
            LREAL,
            /// <summary>eLS_TIME</summary>
            TIME,
            /// <summary>eLS_DATE</summary>
            DATE,
            /// <summary>eLS_TIME_OF_DAY</summary>
            TIME_OF_DAY,
            /// <summary>eLS_DATE_AND_TIME</summary>
            DATE_AND_TIME,
            /// <summary>eLS_STRING</summary>
            STRING,
            /// <summary>eLS_BYTE</summary>
            BYTE,
            /// <summary>eLS_WORD</summary>
            WORD,
            /// <summary>eLS_DWORD</summary>
            DWORD,
            /// <summary>eLS_LWORD</summary>
            LWORD,
            
            /// <summary>eLS_ANY</summary>
            ANY = 24,
            /// <summary>eLS_ANY_NUM</summary>
            ANY_NUM,
            /// <summary>eLS_ANY_REAL</summary>
            ANY_REAL,
            /// <summary>eLS_ANY_INT</summary>
            ANY_INT,
            /// <summary>eLS_ANY_BIT</summary>
            ANY_BIT,
            /// <summary>eLS_ANY_DATE</summary>
            ANY_DATE,
            /// <summary>eLS_ELEMENTARY</summary>
            ELEMENTARY,
            /// <summary>eLS_ANY_ELEMENTARY</summary>
            ANY_ELEMENTARY
        }
        
        /// <summary>
        /// Prefix table searched in index order when parsing; each entry's type is in literalTypes
        /// at the same index. Index 0 marks only a base-16 number.
        /// </summary>
        [Eclr.ArrayShape(19)]
        private static IecString8[] literals = null; 
        [StructLayout(LayoutKind.Explicit, Size=13)] 
        private struct IecString8 { [FieldOffset(0)] public IecStringEx s; }
        [Eclr.ArrayShape(19)]
        private static FWUtils.IecType[] literalTypes = null;
        [StructLayout(LayoutKind.Explicit, Size=36)] 
        private struct IecString31 { [FieldOffset(0)] public IecStringEx s; }

        /// <summary>
        /// The index positions fixed here are referred to by number in the parsers; for example 4
        /// means LINT#, 8 LWORD# and 13 REAL#. Reordering breaks those checks.
        /// </summary>
        static FWUtils(){
            literals = new IecString8[19];
            
            IecString8 tmp = new IecString8();
            tmp.s.maximumLength = 8;
            tmp.s.Init("16#");
            literals[0] = tmp;
            
            tmp = new IecString8();
            tmp.s.maximumLength = 8;
            tmp.s.Init("SINT#");
            literals[1] = tmp;
            
            tmp = new IecString8();
            tmp.s.maximumLength = 8;
            tmp.s.Init("INT#");
            literals[2] = tmp;

            tmp = new IecString8();
            tmp.s.maximumLength = 8;
            tmp.s.Init("DINT#");
            literals[3] = tmp;

            tmp = new IecString8();
            tmp.s.maximumLength = 8;
            tmp.s.Init("LINT#");
            literals[4] = tmp;

            tmp = new IecString8();
            tmp.s.maximumLength = 8;
            tmp.s.Init("BYTE#");
            literals[5] = tmp;

            tmp = new IecString8();
            tmp.s.maximumLength = 8;
            tmp.s.Init("WORD#");
            literals[6] = tmp;

            tmp = new IecString8();
            tmp.s.maximumLength = 8;
            tmp.s.Init("DWORD#");
            literals[7] = tmp;

            tmp = new IecString8();
            tmp.s.maximumLength = 8;
            tmp.s.Init("LWORD#");
            literals[8] = tmp;
            
            tmp = new IecString8();
            tmp.s.maximumLength = 8;
            tmp.s.Init("USINT#");
            literals[9] = tmp;
            
            tmp = new IecString8();
            tmp.s.maximumLength = 8;
            tmp.s.Init("UINT#");
            literals[10] = tmp;

            tmp = new IecString8();
            tmp.s.maximumLength = 8;
            tmp.s.Init("UDINT#");
            literals[11] = tmp;

            tmp = new IecString8();
            tmp.s.maximumLength = 8;
            tmp.s.Init("ULINT#");
            literals[12] = tmp;
            
            tmp = new IecString8();
            tmp.s.maximumLength = 8;
            tmp.s.Init("REAL#");
            literals[13] = tmp;
            
            tmp = new IecString8();
            tmp.s.maximumLength = 8;
            tmp.s.Init("LREAL#");
            literals[14] = tmp;

            tmp = new IecString8();
            tmp.s.maximumLength = 8;
            tmp.s.Init("t#");
            literals[15] = tmp;

            tmp = new IecString8();
            tmp.s.maximumLength = 8;
            tmp.s.Init("T#");
            literals[16] = tmp;

            tmp = new IecString8();
            tmp.s.maximumLength = 8;
            tmp.s.Init("time#");
            literals[17] = tmp;

            tmp = new IecString8();
            tmp.s.maximumLength = 8;
            tmp.s.Init("TIME#");
            literals[18] = tmp;
            
            literalTypes = new IecType[19];
            literalTypes[0] = IecType.UNKNOWN; 
            literalTypes[1] = IecType.SINT; 
            literalTypes[2] = IecType.INT; 
            literalTypes[3] = IecType.DINT; 
            literalTypes[4] = IecType.LINT; 
            literalTypes[5] = IecType.BYTE; 
            literalTypes[6] = IecType.WORD; 
            literalTypes[7] = IecType.DWORD; 
            literalTypes[8] = IecType.LWORD; 
            literalTypes[9] = IecType.USINT; 
            literalTypes[10] = IecType.UINT; 
            literalTypes[11] = IecType.UDINT; 
            literalTypes[12] = IecType.ULINT; 
            literalTypes[13] = IecType.REAL; 
            literalTypes[14] = IecType.LREAL;
            literalTypes[15] = IecType.TIME; 
            literalTypes[16] = IecType.TIME; 
            literalTypes[17] = IecType.TIME; 
            literalTypes[18] = IecType.TIME;
      } // constructor

        // exceptions on fatal error
        /// <summary>
        /// Converts a value into a string.
        /// </summary>
        /// <param name="STRING">The STRING activated as IecStringEx.</param>
        /// <param name="dataType">The data type of the input value.</param>
        /// <param name="FORMAT">The FORMAT activated as IecStringEx.</param>
        /// <param name="IN">The value which has to be converted into a ASCII string.</param>
        public unsafe static void ValueToString(ref IecStringEx STRING, IecType dataType, ref IecStringEx FORMAT, void* IN)
        {
            UInt16 errorID;
            UInt16 errorQ;
            
            // On any error the task is logged and aborted; the ENO overload below reports the
            // error through eno instead.
            ValueToStringInternal(ref STRING, dataType, ref FORMAT, IN, out errorID, out errorQ);
            if (errorID != 0)
            {
                Eclr.ErrorLog.SetError(errorQ, errorID, Eclr.Pcos.PcosDomain.GetHandle());
                Eclr.Pcos.PcosDomain.Abort((ushort)Eclr.Pcos.SystemEvents.ExcString);
            }
          } // ValueToString     

        /// <summary>
        /// Converts a value into a string.
        /// </summary>
        /// <param name="eno">The ENO variable.</param>
        /// <param name="STRING">The STRING activated as IecStringEx.</param>
        /// <param name="dataType">The data type of the input value.</param>
        /// <param name="FORMAT">The FORMAT activated as IecStringEx.</param>
        /// <param name="IN">The value which has to be converted into a ASCII string.</param>
        public unsafe static void ValueToString(out bool eno,ref IecStringEx STRING, IecType dataType, ref IecStringEx FORMAT, void* IN)
        {
            UInt16 errorID;
            UInt16 errorQ;
            
            ValueToStringInternal(ref STRING, dataType, ref FORMAT, IN, out errorID, out errorQ);
            
            eno = (errorID == 0);
        } // ValueToString     

        private unsafe static void ValueToStringInternal(ref IecStringEx STRING, IecType dataType, ref IecStringEx FORMAT, void* IN, out UInt16 errorID, out UInt16 errorQ)
        {
            errorQ = 0;
            errorID = 0;
            
            byte* pSTR = STRING.GetIecString();
            byte* pFORMAT = FORMAT.GetIecString();
            IecString31 tmp = new IecString31();
            byte* pDefaultFormat = tmp.s.GetIecString();
            tmp.s.maximumLength = 31;
            MyString512 tmp2 = new MyString512();
            tmp2.s.maximumLength = 512;
            tmp2.s.Init("");
            byte* result = tmp2.s.GetIecString();
            bool useDefaultFormat = false;
            int formatLen = 0;
            int initialLen = 0;
            bool truncated = false;

            *pSTR = 0;
            STRING.currentLength = 0;
            
            // FORMAT is read while STRING is written, and STRING is cleared above, so both cannot
            // share one buffer.
            if (pSTR == pFORMAT)
            {
                // Error, identical parameter STRING can only be used as "output" parameter!
                errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrIdenticalQualifier;
                errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrIdenticalIdentifier;   // identical parameters error
            }
            else
            {
                if (FORMAT.currentLength == 0)
                {
                    // set default FORMAT string
                    if (dataType == IecType.BYTE 
                        || dataType == IecType.WORD
                        || dataType == IecType.DWORD)
                    {
                        tmp.s.Init("16#%lX");
                    }
                    else if (dataType == IecType.SINT
                        || dataType == IecType.INT
                        || dataType == IecType.DINT)
                    {
                        tmp.s.Init("%ld");
                    }
                    else if (dataType == IecType.USINT
                        || dataType == IecType.UINT
                        || dataType == IecType.UDINT)
                    {
                        tmp.s.Init("%lu");
                    }
                    else if (dataType == IecType.REAL)
                    {
                        tmp.s.Init("%lE");
                    }
                    else if (dataType == IecType.TIME)
                    {
                        tmp.s.Init("T#%lu ms");
                    }
                    else
                    {
                        errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrInvDTypeQualifier;
                        errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrInvDTypeIdentifier;   // unsupported data type
                        return;
                    }
                }
                else
                {
                    // search format specifier
                    byte * pTmp = pFORMAT;
                    while (*pTmp != 0)
                    {
                        if (*pTmp == '%')
                        {
                            int resCode = CreateFormatString(dataType, pTmp, out formatLen, pDefaultFormat);
                            if (resCode < 0)
                            {
                                errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrFormatStrQualifier;
                                errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrFormatStrIdentifier;   // illegal format string
                                return;
                            }
                            if (resCode > 0)
                            {
                                truncated = true;
                            }
                            
                            useDefaultFormat = true;
                            // Only the first '%' is converted. Text before it is copied as a
                            // prefix, and the text after the specifier is copied as a suffix; a
                            // later '%' passes through unchanged.
                            initialLen = (int)(pTmp - pFORMAT);
                            break;
                        }
                        
                        ++pTmp;
                    }
                }
                
                // convert input value into iec string buffer using format string
                
                byte* pValue = result;
                if (dataType == IecType.BYTE)
                {
                    // With a %c format the byte is written with a different ItoS mode than the
                    // numeric BYTE path.
                    if (truncated)
                    {
                        Eclr.Helper.ItoS(pValue, pDefaultFormat, *(byte*)IN, 4);
                    }
                    else
                    {
                        Eclr.Helper.ItoS(pValue, pDefaultFormat, *(byte*)IN, 5);
                    }                    
                }
                else if (dataType == IecType.USINT)
                {
                    Eclr.Helper.ItoS(pValue, pDefaultFormat, *(byte*)IN, 5);
                }                
                else if (dataType == IecType.WORD || dataType == IecType.UINT)
                {
                    Eclr.Helper.ItoS(pValue, pDefaultFormat, *(UInt16*)IN, 7);
                }                
                else if (dataType == IecType.DWORD || dataType == IecType.UDINT || dataType == IecType.TIME)
                {
                    // TIME is formatted as an unsigned 32-bit millisecond count; the bits are
                    // passed on as int.
                    Eclr.Helper.ItoS(pValue, pDefaultFormat, (int)*(UInt32*)IN, 9);
                }
                else if (dataType == IecType.SINT)
                {
                    Eclr.Helper.ItoS(pValue, pDefaultFormat, *(sbyte*)IN, 4);
                }
                else if (dataType == IecType.INT)
                {
                    Eclr.Helper.ItoS(pValue, pDefaultFormat, *(Int16*)IN, 6);
                }                
                else if (dataType == IecType.DINT)
                {
                    Eclr.Helper.ItoS(pValue, pDefaultFormat, *(Int32*)IN, 8);
                }
                else if (dataType == IecType.REAL)
                {
                    Eclr.Helper.FtoS(pValue, pDefaultFormat, *(float*)IN);
                }
                
                // add to destination string
                short resLen = GetStringLen(pValue);
                // A default format writes the formatted value alone. If it does not fit, STRING
                // stays empty and the length error below is raised.
                if (!useDefaultFormat)
                {
                    if (resLen <= STRING.maximumLength)
                    {
                        Eclr.Helper.Copy(pSTR, pValue, (uint)(resLen + 1));
                        STRING.currentLength = resLen;
                    }
                }
                else if ((FORMAT.currentLength-formatLen+resLen <= STRING.maximumLength))
                {
                    Eclr.Helper.Copy(pSTR, pFORMAT, (uint)initialLen);
                    Eclr.Helper.Copy(pSTR + initialLen, pValue, (uint)resLen);
                    Eclr.Helper.Copy(pSTR + initialLen + resLen, pFORMAT + initialLen + formatLen, (uint)(FORMAT.currentLength - (initialLen + formatLen)+1));
                    STRING.currentLength = (short)(FORMAT.currentLength-formatLen+resLen);
                }
                // A truncated %c result may be empty on purpose, so only a non-truncated empty
                // output counts as too short. Any other empty result, including a legitimately
                // empty format result, is reported as error 25 too.
                if (STRING.currentLength == 0 && !truncated)
                {
                    // Error, output parameter length too short!
                    errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrInvValQualifier;
                    errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrInvValIdentifier;   // parameter error / out of range
                }
            }
        } // ValueToString


        /// <summary>
        /// Converts a value into a string.
        /// </summary>
        /// <param name="STRING">The STRING activated as IecStringEx</param>
        /// <param name="dataType">The data type of the input value.</param>
        /// <param name="FORMAT">The FORMAT activated as IecStringEx</param>
        /// <param name="IN">The value which has to be converted into a ASCII string.</param>
        public unsafe static void ValueToString64(ref IecStringEx STRING, IecType dataType, ref IecStringEx FORMAT, void* IN)
        {
            UInt16 errorID;
            UInt16 errorQ;
            
            // On any error the task is logged and aborted; the ENO overload below reports the
            // error through eno instead.
            ValueToString64Internal(ref STRING, dataType, ref FORMAT, IN, out errorID, out errorQ);
            if (errorID != 0)
            {
                Eclr.ErrorLog.SetError(errorQ, errorID, Eclr.Pcos.PcosDomain.GetHandle());
                Eclr.Pcos.PcosDomain.Abort((ushort)Eclr.Pcos.SystemEvents.ExcString);
            }
        } // ValueToString64

        /// <summary>
        /// Converts a value into a string.
        /// </summary>
        /// <param name="eno">The ENO variable.</param>
        /// <param name="STRING">The STRING activated as IecStringEx</param>
        /// <param name="dataType">The data type of the input value.</param>
        /// <param name="FORMAT">The FORMAT activated as IecStringEx</param>
        /// <param name="IN">The value which has to be converted into a ASCII string.</param>
        public unsafe static void ValueToString64(out bool eno, ref IecStringEx STRING, IecType dataType, ref IecStringEx FORMAT, void* IN)
        {
            UInt16 errorID;
            UInt16 errorQ;
            
            ValueToString64Internal(ref STRING, dataType, ref FORMAT, IN, out errorID, out errorQ);
            
            eno = (errorID == 0);
        } // ValueToString64

        private unsafe static void ValueToString64Internal(ref IecStringEx STRING, IecType dataType, ref IecStringEx FORMAT, void* IN, out UInt16 errorID, out UInt16 errorQ)
        {
            errorID = 0;
            errorQ = 0;
            
            byte * pSTR = STRING.GetIecString();
            byte * pFORMAT = FORMAT.GetIecString();
            IecString31 tmp = new IecString31();
            byte* pDefaultFormat = tmp.s.GetIecString();
            tmp.s.maximumLength = 31;
            MyString512 tmp2 = new MyString512();
            tmp2.s.maximumLength = 512;
            tmp2.s.Init("");
            byte* result = tmp2.s.GetIecString();
            bool useDefaultFormat = false;
            int formatLen = 0;
            int initialLen = 0;
            bool truncated = false;

            *pSTR = 0;
            STRING.currentLength = 0;
            
            // FORMAT is read while STRING is written, and STRING is cleared above, so both cannot
            // share one buffer.
            if (pSTR == pFORMAT)
            {
                // Error, identical parameter STRING can only be used as "output" parameter!
                errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrIdenticalQualifier;
                errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrIdenticalIdentifier;   // identical parameters error
            }
            else
            {
                if (FORMAT.currentLength == 0)
                {
                    // set default FORMAT string
                    if (dataType == IecType.LWORD)
                    {
                        tmp.s.Init("16#%llX");
                    }
                    else if (dataType == IecType.LINT)
                    {
                        tmp.s.Init("%lld");
                    }
                    else if (dataType == IecType.ULINT)
                    {
                        tmp.s.Init("%llu");
                    }
                    else if (dataType == IecType.LREAL)
                    {
                        tmp.s.Init("%lE");
                    }
                    else
                    {
                        errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrInvDTypeQualifier;
                        errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrInvDTypeIdentifier;   // unsupported data type
                        return;
                    }
                }
                else
                {
                    // search format specifier
                    byte* pTmp = pFORMAT;
                    
                    while (*pTmp != 0)
                    {
                        if (*pTmp == '%')
                        {
                            int resCode = CreateFormatString(dataType, pTmp, out formatLen, pDefaultFormat);
                            if (resCode < 0)
                            {
                                errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrFormatStrQualifier;
                                errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrFormatStrIdentifier;   // illegal format string
                                return;
                            }
                            if (resCode > 0)
                            {
                                truncated = true;
                            }

                            useDefaultFormat = true;
                            // Only the first '%' is converted. Text before it is copied as a
                            // prefix, and the text after the specifier is copied as a suffix; a
                            // later '%' passes through unchanged.
                            initialLen = (int)(pTmp - pFORMAT);
                            break;
                        }
                        
                        ++pTmp;
                    }
                }
                
                // convert input value into iec string buffer using format string
                
                byte *pValue = result;
                if (dataType == IecType.LWORD || dataType == IecType.ULINT)
                {
                    Eclr.Helper.ItoS(pValue, pDefaultFormat, *((Int64*)IN), 11);
                }
                else if (dataType == IecType.LINT)
                {
                    Eclr.Helper.ItoS(pValue, pDefaultFormat, *((Int64*)IN), 10);
                }
                else if (dataType == IecType.LREAL)
                {
                    Eclr.Helper.DtoS(pValue, pDefaultFormat, *((double*)IN));
                }
                
                // add to destination string
                short resLen = GetStringLen(pValue);
                if (!useDefaultFormat)
                {
                    if (resLen <= STRING.maximumLength)
                    {
                        Eclr.Helper.Copy(pSTR, pValue, (uint)(resLen + 1));
                        STRING.currentLength = resLen;
                    }
                }
                else if ((FORMAT.currentLength-formatLen+resLen <= STRING.maximumLength))
                {
                    Eclr.Helper.Copy(pSTR, pFORMAT, (uint)initialLen);
                    Eclr.Helper.Copy(pSTR + initialLen, pValue, (uint)resLen);
                    Eclr.Helper.Copy(pSTR + initialLen + resLen, pFORMAT + initialLen + formatLen, (uint)(FORMAT.currentLength - (initialLen + formatLen) + 1));
                    STRING.currentLength = (short)(FORMAT.currentLength-formatLen+resLen);
                }
                // Only a non-truncated empty output counts as too short.
                if (STRING.currentLength == 0 && !truncated)
                {
                    // Error, output parameter length too short!
                    errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrInvValQualifier;
                    errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrInvValIdentifier;   // parameter error / out of range
                }
            }
        } // ValueToString64

        /// <summary>
        /// Calculates the string length of a pure IecString.
        /// There must not be any other null terminator!
        /// </summary>
        /// <param name="str">The string, which length has to be calculated.</param>
        /// <returns>The length of the string.</returns>
        public unsafe static short GetStringLen(byte *str)
        {
            short count = 0;
            
            while (*str != 0)
            {
                ++str;
                ++count;
            }
            
            return count;
        }

        /// <summary>
        /// Returns the first character position of a given character within a string.
        /// </summary>
        /// <param name="str">The string, which has to be searched in.</param>
        /// <param name="c">The character to search for.</param>
        /// <returns>A pointer to the found character position.</returns>
        public unsafe static byte* GetCharPos(byte *str, byte c)
        {
            // Returns null if c does not occur before the terminator.
            while (*str != 0)
            {
                if (c == *str)
                {
                    return str;
                }
                
                ++str;
            }
            return null;
        }

        /// <summary>
        /// Returns the first position of a whitespace character within a string.
        /// </summary>
        /// <param name="str">The string, which has to be searched in.</param>
        /// <returns>A pointer to the found character position.</returns>
        public unsafe static byte* FindWhiteSpace(byte* str)
        {
            // Tabs, line feeds, vertical tabs, form feeds, carriage returns (9 to 13) and spaces
            // count as whitespace. Returns null if none is found.
            while (*str != 0)
            {
                if ((*str >= 9 && *str <= 13) || *str == ' ')
                {
                    return str;
                }
                
                ++str;
            }
            return null;
        }

        // Note: do not use compiler intrinsic Copy to copy memory because the Eclr stored procedure
        // has a problem with overlapping pointers!
        
        /// <summary>
        /// Copies a string into another string, which can be overlapping.
        /// </summary>
        /// <param name="dst">Pointer to destination string.</param>
        /// <param name="src">Pointer to source string.</param>
        /// <param name="count">Count of characters to be copied into destination string.</param>
        public unsafe static void MemCopy(byte* dst, byte* src, short count)
        {
            // A forward copy is used only when the ranges are disjoint; any overlap goes through
            // Move, which handles overlapping source and destination.
            byte* dstPtr = dst + count;
            byte* srcPtr = src + count;
            // if dst or end of src lies inside the src or dst range, we have to move from end to front
            if (srcPtr < dst || dstPtr < src)
            {
                Eclr.Helper.Copy(dst, src, (uint) count);
            }
            else
            {
                Eclr.Helper.Move(dst, src, (uint) count);
            }
        } // MemMove

        /// <summary>
        /// Compares two strings.
        /// </summary>
        /// <param name="str1">A pointer to a string to compare.</param>
        /// <param name="str2">A pointer to a string to compare.</param>
        /// <returns>Returns -1 if string1 is lower than string2, 
        /// returns  0 if string1 is equal to string2,
        /// returns +1 if string1 is greater then string2.</returns>
        public unsafe static int StringCompare(byte* str1, byte* str2)
        {
            // Runs until both strings end. A shorter string compares lower because its terminator
            // 0 is below any character.
            while(*str1 != 0 || *str2 != 0)
            {
                if (*str1 < *str2)
                {
                    return -1;
                }
                if (*str1 > *str2)
                {
                    return 1;
                }
                ++str1;
                ++str2;
            }
            
            return 0;
        } // StringCompare

        /// <summary>
        /// In opposition to CheckAnyIntLimited() the more complex Any32 datatype is checked 
        /// for overflow and assigned to a limited 16 bit Int datatype.
        /// </summary>
        /// <param name="IN">An ANY32 integer type for input.</param>
        /// <param name="OUT">The limited Int16 for output.</param>
        /// <returns>Returns true if the datatype is compatible and actually converted, otherwise false.</returns>
        public unsafe static bool CheckAnyIntLimited(ref Any IN, out Int16 OUT)
        {
            OUT = 0;
            
            UInt16 tmpType;
            // For enums the underlying integer type decides the conversion.
            if (Eclr.Helper.IsEnum(IN.pRuntimeTypeHandle))
            {
                tmpType = Eclr.Helper.GetEnumUnderlyingType(IN.pRuntimeTypeHandle);
            }
            else
            {
                tmpType = Eclr.Helper.GetType(IN.pRuntimeTypeHandle);
            }
            
            if (tmpType == (ushort)Eclr.Type.SINT)
            {
                OUT = *(sbyte*)IN.pValue;
            } 
            else if (tmpType == (ushort)Eclr.Type.USINT)
            {
                OUT = *(byte*)IN.pValue;
            } 
            else if (tmpType == (ushort)Eclr.Type.INT)
            {
                OUT = *(Int16*)IN.pValue;
            } 
            else if (tmpType == (ushort)Eclr.Type.UINT)
            {
                // Values above the Int16 range are clamped to 32767.
                if (*(UInt16*) IN.pValue > 32767)
                {
                    OUT = 32767;
                }
                else
                {
                    OUT = (Int16)(*(UInt16*) IN.pValue);
                }
            }
            else if (tmpType == (ushort)Eclr.Type.DINT)
            {
                if (*(Int32*) IN.pValue > 32767)
                {
                    OUT = 32767;
                }
                else if (*(Int32*) IN.pValue < -32768)
                {
                    // Values below the Int16 range are clamped to -32767, not -32768, in all of
                    // these limiters.
                    OUT = -32767;
                }
                else
                {
                    OUT = (Int16)(*(Int32*) IN.pValue);
                }
            }
            else if (tmpType == (ushort)Eclr.Type.UDINT)
            {
                if (*(UInt32*) IN.pValue > 32767)
                {
                    OUT = 32767;
                }
                else
                {
                    OUT = (Int16)(*(UInt32*) IN.pValue);
                }
            }
            else if (tmpType == (ushort)Eclr.Type.LINT)
            {
                if (*(Int64*) IN.pValue > 32767)
                {
                    OUT = 32767;
                }
                else if (*(Int64*) IN.pValue < -32768)
                {
                    OUT = -32767;
                }
                else
                {
                    OUT = (Int16)(*(Int64*) IN.pValue);
                }
            }
            else if (tmpType == (ushort)Eclr.Type.ULINT)
            {
                if (*(UInt64*) IN.pValue > 32767)
                {
                    OUT = 32767;
                }
                else
                {
                    OUT = (Int16)(*(Int64*) IN.pValue);
                }
            }
            else
            {
                return false;
            }

            return true;
        } // CheckAnyIntLimited

        /// <summary>
        /// In opposition to CheckAnyIntLimited() the Int32 datatype is checked for overflow and assigned
        /// to a limited 16 bit Int datatype.
        /// </summary>
        /// <param name="IN">An Int32 integer type for input.</param>
        /// <param name="OUT">The limited Int16 for output.</param>
        public unsafe static void CheckInt32Limited(Int32 IN, out Int16 OUT)
        {
            if (IN > 32767)
            {
                OUT = 32767;
            }
            else if (IN < -32768)
            {
                OUT = -32767;
            }
            else
            {
                OUT = (Int16)IN;
            }
        } // CheckInt32Limited

        /// <summary>
        /// In opposition to CheckAnyIntLimited() the UInt32 datatype is checked for overflow and assigned
        /// to a limited 16 bit Int datatype.
        /// </summary>
        /// <param name="IN">An UInt32 integer type for input.</param>
        /// <param name="OUT">The limited Int16 for output.</param>
        public unsafe static void CheckUInt32Limited(UInt32 IN, out Int16 OUT)
        {
            if (IN > 32767)
            {
                OUT = 32767;
            }
            else
            {
                OUT = (Int16)IN;
            }
        } // CheckUInt32Limited

        /// <summary>
        /// In opposition to CheckAnyIntLimited() the Int64 datatype is checked for overflow and assigned
        /// to a limited 16 bit Int datatype.
        /// </summary>
        /// <param name="IN">An Int64 integer type for input.</param>
        /// <param name="OUT">The limited Int16 for output.</param>
        public unsafe static void CheckInt64Limited(Int64 IN, out Int16 OUT)
        {
            if (IN > 32767)
            {
                OUT = 32767;
            }
            else if (IN < -32768)
            {
                OUT = -32767;
            }
            else
            {
                OUT = (Int16)IN;
            }
        } // CheckInt64Limited

        /// <summary>
        /// Converts an IecString into a signed Int.
        /// </summary>
        /// <param name="pStr">Pointer to IecString.</param>
        /// <param name="dataType">Data type of the output value.</param>
        /// <param name="error">0 on success, otherwise a negative error code.</param>
        /// <returns>The converted signed integer.</returns>
        public unsafe static int StringToInteger(byte* pStr, IecType dataType, int* error)
        {
            int res = 0;
            UInt32 maxValue;
            bool negative = false;
            bool digitFound = false;
            *error = 0;

            while ((*pStr >= 9 && *pStr <= 13) || *pStr == ' ')
            {
                ++pStr;
            }

            if (*pStr == '-')
            {
                negative = true;
                ++pStr;
            }
            else if (*pStr == '+')
            {
                ++pStr;
            }

            // A single '0' is kept as a digit; the step back stops the skip when no hex digit
            // follows, so "0" gives 0 and not a format error. Hex letters count as digits here, so
            // "0A" keeps only the 'A', which then stops the decimal scan.
            while (*pStr == '0')  // skip leading zeroes as long as another digit follows
            {
                ++pStr;
                if (!((*pStr >= '0' && *pStr <= '9') || (*pStr >= 'A' && *pStr <= 'F') || (*pStr >= 'a' && *pStr <= 'f')))
                {
                    --pStr;
                    break;
                }
            }

            if (dataType == IecType.SINT)
            {
                maxValue = 127;
            }
            else if (dataType == IecType.INT)
            {
                maxValue = 32767;
            }
            else if (dataType == IecType.DINT)
            {
                maxValue = 2147483647;
            }
            else
            {
                *error = -1;  // iec type conversion error
                return 0;
            }

            // The negative range is one larger than the positive one, so "-128" fits a SINT while
            // "128" does not.
            if (negative)
            {
                ++maxValue;
            }

            // A digit is accepted only if res*10+digit stays within maxValue. For INT, comp_val is
            // 3276 and comp_adj is 7, so 3276 followed by 7 is taken and 3276 followed by 8 is out
            // of range.
            UInt32 comp_val = maxValue / 10;
            byte comp_adj = (byte) (maxValue % 10);

            while ((*pStr >= '0' && *pStr <= '9') || *pStr == '_')
            {
                if (*pStr != '_')  // pass underscores
                {
                    digitFound = true;
                    byte digit = (byte) (*pStr - 48);
                    // For the negative DINT limit, res reaches 2147483648, which wraps to
                    // int.MinValue; negating it at the end gives the same value, so "-2147483648"
                    // still comes out right.
                    if (((UInt32) res < comp_val) || (((UInt32) res == comp_val) && (digit <= comp_adj)))
                    {
                        res = res * 10 + digit;
                    }
                    else
                    {
                        *error = -2;    // out-of-range
                        return 0;
                    }
                }
                ++pStr;
            }

            if (!digitFound)
            {
                *error = -3;   // number format error
                return 0;
            }

            // A decimal point followed by a digit is a format error; a trailing point alone
            // returns 0 with error still 0.
            if (*pStr == '.')
            {
                ++pStr;
                if (*pStr >= '0' && *pStr <= '9')
                {
                    *error = -4;  // number format error
                }
                return 0;
            }

            return negative ? -res : res;
        } // StringToInteger

        /// <summary>
        /// Converts an IecString into a signed Int64.
        /// </summary>
        /// <param name="pStr">Pointer to IecString.</param>
        /// <param name="dataType">Data type of the output value.</param>
        /// <param name="error">0 on success, otherwise a negative error code.</param>
        /// <returns>The converted signed integer.</returns>
        public unsafe static Int64 StringToInteger64(byte* pStr, IecType dataType, int* error)
        {
            Int64 res = 0;
            UInt64 maxValue;
            bool negative = false;
            bool digitFound = false;
            *error = 0;

            while ((*pStr >= 9 && *pStr <= 13) || *pStr == ' ')
            {
                ++pStr;
            }

            if (*pStr == '-')
            {
                negative = true;
                ++pStr;
            }
            else if (*pStr == '+')
            {
                ++pStr;
            }

            // A single '0' is kept as a digit; the step back stops the skip when no hex digit
            // follows, so "0" gives 0 and not a format error.
            while (*pStr == '0')  // skip leading zeroes as long as another digit follows
            {
                ++pStr;
                if (!((*pStr >= '0' && *pStr <= '9') || (*pStr >= 'A' && *pStr <= 'F') || (*pStr >= 'a' && *pStr <= 'f')))
                {
                    --pStr;
                    break;
                }
            }

            if (dataType == IecType.LINT)
            {
                maxValue = Int64.MaxValue;
            }
            else
            {
                *error = -1;  // iec type conversion error
                return 0;
            }

            if (negative)
            {
                // Int64.MaxValue plus one still fits in UInt64, which is why maxValue is unsigned
                // here.
                ++maxValue;
            }

            UInt64 comp_val = maxValue / 10;
            byte comp_adj = (byte) (maxValue % 10);

            while ((*pStr >= '0' && *pStr <= '9') || *pStr == '_')
            {
                if (*pStr != '_')  // pass underscores
                {
                    digitFound = true;
                    byte digit = (byte) (*pStr - 48);
                    // For the negative LINT limit, res wraps to Int64.MinValue on the last digit;
                    // negating it at the end gives the same value, so the most negative LINT still
                    // parses.
                    if (((UInt64) res < comp_val) || (((UInt64) res == comp_val) && (digit <= comp_adj)))
                    {
                        res = res * 10 + digit;
                    }
                    else
                    {
                        *error = -2;    // out-of-range
                        return 0;
                    }
                }
                ++pStr;
            }

            if (!digitFound)
            {
                *error = -3;   // number format error
                return 0;
            }

            // A decimal point followed by a digit is a format error; a trailing point alone
            // returns 0 with error still 0.
            if (*pStr == '.')
            {
                ++pStr;
                if (*pStr >= '0' && *pStr <= '9')
                {
                    *error = -4;  // number format error
                }
                return 0;
            }

            return negative ? -res : res;
        } // StringToInteger64

        /// <summary>
        /// Converts a pure IecString into an Int.
        /// </summary>
        /// <param name="OUT">Pointer to converted result.</param>
        /// <param name="dataType">Data type of the output value.</param>
        /// <param name="IN">The IecString, which has to be converted into an Int.</param>
        public unsafe static void StringToValue(void* OUT, IecType dataType, ref IecStringEx IN)
        {
            // Every parse failure is logged with the same ID 24 before the task is aborted,
            // whatever code the parser returned.
            int errorID = StringToValueInternal(OUT, dataType, ref IN);
            if (errorID != 0)
            {
                //exception
                Eclr.ErrorLog.SetError((ushort)Eclr.Pcos.ErrorCodes.StrErrFormatStrQualifier, (ushort)Eclr.Pcos.ErrorCodes.StrErrFormatStrIdentifier, Eclr.Pcos.PcosDomain.GetHandle());
                Eclr.Pcos.PcosDomain.Abort((ushort)Eclr.Pcos.SystemEvents.ExcString);
                //exception
            }
        } // StringToValue

        /// <summary>
        /// Converts a pure IecString into an Int.
        /// </summary>
        /// <param name="eno">The ENO variable</param>
        /// <param name="OUT">Pointer to converted result.</param>
        /// <param name="dataType">Data type of the output value.</param>
        /// <param name="IN">The IecString, which has to be converted into an Int.</param>
        public unsafe static void StringToValue(out bool eno, void* OUT, IecType dataType, ref IecStringEx IN)
        {
            // An empty input string fails without parsing, and OUT is then left unchanged, unlike
            // the aborting overload, which writes zero.
            if (IN.currentLength == 0)
            {
                eno = false;
            }
            else
            {
                int errorID = StringToValueInternal(OUT, dataType, ref IN);
                
                eno = (errorID == 0);
            }
        }

        /// <summary>
        /// Converts a pure IecString into an Int.
        /// </summary>
        /// <param name="OUT">Pointer to converted result.</param>
        /// <param name="dataType">Data type of the output value.</param>
        /// <param name="IN">The IecString, which has to be converted into an Int.</param>
        public unsafe static void StringToValue64(void* OUT, IecType dataType, ref IecStringEx IN)
        {
            // Every parse failure is logged with the same ID 24 before the task is aborted,
            // whatever code the parser returned.
            int errorID = StringToValue64Internal(OUT, dataType, ref IN);
            if (errorID != 0)
            {
                //exception
                Eclr.ErrorLog.SetError((ushort)Eclr.Pcos.ErrorCodes.StrErrFormatStrQualifier, (ushort)Eclr.Pcos.ErrorCodes.StrErrFormatStrIdentifier, Eclr.Pcos.PcosDomain.GetHandle());
                Eclr.Pcos.PcosDomain.Abort((ushort)Eclr.Pcos.SystemEvents.ExcString);
                //exception
            }
        } // StringToValue64

        /// <summary>
        /// Converts a pure IecString into an Int.
        /// </summary>
        /// <param name="eno">The ENO variable</param>
        /// <param name="OUT">Pointer to converted result.</param>
        /// <param name="dataType">Data type of the output value.</param>
        /// <param name="IN">The IecString, which has to be converted into an Int.</param>
        public unsafe static void StringToValue64(out bool eno, void* OUT, IecType dataType, ref IecStringEx IN)
        {
            // An empty input string fails without parsing, and OUT is then left unchanged.
            if (IN.currentLength == 0)
            {
                eno = false;
            }
            else
            {
                int errorID = StringToValue64Internal(OUT, dataType, ref IN);
                
                eno = (errorID == 0);
            }
        }

        /// <summary>
        /// The 64-bit counterpart of StringToValueInternal for LWORD, LINT, ULINT and LREAL, with
        /// the same prefix rules and return codes.
        /// </summary>
        private unsafe static int StringToValue64Internal(void* OUT, IecType dataType, ref IecStringEx IN)
        {
            UInt64 unsignedInteger = 0;
            Int64 integer = 0;
            byte * pIn = IN.GetIecString();
            byte * pSrc;
            byte * pTmpSrc;
            int error = 0;
            int typeArrayEnum = -1;
            IecType srcType = dataType;
            double resLReal = 0.0;

            // skip to "#" in string to see if string is typed or not
            if ((pSrc = GetCharPos(pIn, (byte) '#')) != null)
            {
                int j = 0;
                
                while (j < 19)
                {
                    // Only a prefix at the start of the string or right after a blank counts as a
                    // typed literal; a match inside a word such as "XINT#" is ignored and the
                    // search goes on. The first table entry that matches wins, so "16#" is tried
                    // before every typed prefix.
                    if ((pTmpSrc = Eclr.Helper.StrStr(pIn, literals[j].s.GetIecString())) != null)
                    { 
                        if (pTmpSrc == pIn)
                        {
                            typeArrayEnum = j;  // literal at the start of the string
                            break;
                        }
                        else if (*(--pTmpSrc) == ' ')
                        {
                            typeArrayEnum = j;  // literal preceded by a blank
                            break;
                        }
                    }
                    ++j;
                }
                
                if (typeArrayEnum >= 0)
                {
                    // pSrc still points at the first '#' found in the whole string, not
                    // necessarily the one of the matched prefix, so the number is read from just
                    // after that first '#'.
                    pSrc = pSrc + 1;  // skip '#'
                }
                else
                {
                    pSrc = pIn;
                }
            }
            else
            {
                pSrc = pIn;
            }
           
            // Index 0 ("16#") only selects base 16 and keeps the caller's type; only the typed
            // prefixes, index 1 and above, replace srcType with the literal's own type.
            if (typeArrayEnum > 0)
            {
                srcType = literalTypes[typeArrayEnum];
            } 
            
            // An empty value after the prefix, such as "INT#", skips parsing and leaves error 0,
            // so the store below writes zero and the call reports success.
            if (*pSrc != 0)
            {
                if (dataType == IecType.LWORD)
                {
                    if (typeArrayEnum == -1 || typeArrayEnum == 8)
                    {
                        // With a typed or untyped LWORD string, a "16#" anywhere in the input
                        // switches to base 16 and parsing restarts right after it, so
                        // "LWORD#16#FF" reads as 255.
                        if ((pTmpSrc = Eclr.Helper.StrStr(pIn, literals[0].s.GetIecString())) != null)  // search base specifier
                        { 
                            pSrc = pTmpSrc + literals[0].s.currentLength;
                            unsignedInteger = StringToUnsignedInteger64(pSrc, srcType, 16, &error);
                        }
                        else
                        {
                            unsignedInteger = StringToUnsignedInteger64(pSrc, srcType, 10, &error);
                        }
                    }
                    else if (typeArrayEnum == 0)
                    {
                        unsignedInteger = StringToUnsignedInteger64(pSrc, srcType, 16, &error);
                    }
                    else
                        error = 1;
                }
                else if (dataType == IecType.LINT)
                {
                    if (typeArrayEnum == -1 || typeArrayEnum == 4)
                    {
                        integer = StringToInteger64(pSrc, srcType, &error);
                    }
                    else
                        error = 2;
                }
                else if (dataType == IecType.ULINT)
                {
                    if (typeArrayEnum == -1 || typeArrayEnum == 12)
                    {
                        unsignedInteger = StringToUnsignedInteger64(pSrc, srcType, 10, &error);
                    }
                    else
                        error = 3;
                }
                else if (dataType == IecType.LREAL)
                {
                    if (typeArrayEnum == -1 || typeArrayEnum == 14)
                    {
                        bool ok = false;
                        resLReal = Eclr.Helper.StoD2(pSrc, &ok);
                        if (!ok)
                        {
                            resLReal = 0.0;
                            error = 5;
                        }
                    }
                    else
                        error = 6;
                }
                else
                    error = 7;
            }
            
            // The result is always written, even after a parse error, so OUT holds zero when
            // conversion fails. The unsigned value is stored through its raw 64-bit pattern, so
            // ULINT values above Int64.MaxValue keep all their bits.
            if (dataType == IecType.LWORD || dataType == IecType.ULINT)
            {
                *(Int64*)OUT = *(Int64*)&unsignedInteger;
            }
            else if (dataType == IecType.LINT)
            {
                *(Int64*)OUT = integer;
            }
            else if (dataType == IecType.LREAL)
            {
                *(double*)OUT = resLReal;
            }
            else
                error = 8;
            
            return error;
        } // StringToValue64Internal

        /// <summary>
        /// Parses IN into the 8-to-32-bit type given by dataType and writes it to OUT. Returns 0 on
        /// success; positive codes mean a prefix that does not fit the type or a float error, and
        /// negative codes come from the integer parsers.
        /// </summary>
        private unsafe static int StringToValueInternal(void* OUT, IecType dataType, ref IecStringEx IN)
        {
            UInt32 unsignedInteger = 0;
            int integer = 0;
            byte * pIn = IN.GetIecString();
            byte * pSrc;
            byte * pTmpSrc;
            int error = 0;
            int typeArrayEnum = -1;
            IecType srcType = dataType;
            float resLReal = 0.0f;

            // skip to "#" in string to see if string is typed or not
            if ((pSrc = GetCharPos(pIn, (byte) '#')) != null)
            {
                int j = 0;
                
                while (j < 19)
                {
                    // Only a prefix at the start of the string or right after a blank counts as a
                    // typed literal; a match inside a word is ignored and the search goes on. The
                    // first table entry that matches wins, so "16#" is tried before every typed
                    // prefix.
                    if ((pTmpSrc = Eclr.Helper.StrStr(pIn, literals[j].s.GetIecString())) != null)
                    { 
                        if (pTmpSrc == pIn)
                        {
                            typeArrayEnum = j;  // literal at the start of the string
                            break;
                        }
                        else if (*(--pTmpSrc) == ' ')
                        {
                            typeArrayEnum = j;  // literal preceded by a blank
                            break;
                        }
                    }
                    ++j;
                }
                
                if (typeArrayEnum >= 0)
                {
                    // pSrc still points at the first '#' found in the whole string, not
                    // necessarily the one of the matched prefix, so the number is read from just
                    // after that first '#'.
                    pSrc = pSrc + 1;  // skip '#'
                }
                else
                {
                    pSrc = pIn;
                }
            }
            else
            {
                pSrc = pIn;
            }
            
            // Index 0 ("16#") only selects base 16 and keeps the caller's type; only the typed
            // prefixes, index 1 and above, replace srcType with the literal's own type.
            if (typeArrayEnum > 0)
            {
                srcType = literalTypes[typeArrayEnum];
            } 
            
            // An empty value after the prefix, such as "INT#", skips parsing and leaves error 0,
            // so the store below writes zero and the call reports success.
            if (*pSrc != 0)
            {
                if (dataType == IecType.BYTE || dataType == IecType.WORD || dataType == IecType.DWORD)
                {
                    if (typeArrayEnum == -1 
                        || typeArrayEnum == 5 || typeArrayEnum == 6 || typeArrayEnum == 7)
                    {
                        // With no prefix or a BYTE#, WORD# or DWORD# prefix, a "16#" anywhere in
                        // the input switches to base 16 and parsing restarts right after it, so
                        // "WORD#16#FF" reads as 255.
                        if ((pTmpSrc = Eclr.Helper.StrStr(pIn, literals[0].s.GetIecString())) != null)  // search base specifier
                        {
                            pSrc = pTmpSrc + literals[0].s.currentLength;
                            unsignedInteger = StringToUnsignedInteger(pSrc, srcType, 16, &error); 
                        }
                        else
                        {
                            unsignedInteger = StringToUnsignedInteger(pSrc, srcType, 10, &error);
                        }
                    }
                    else if (typeArrayEnum == 0)
                    {
                        unsignedInteger = StringToUnsignedInteger(pSrc, srcType, 16, &error);
                    }
                    else
                        error = 1;
                }
                else if (dataType == IecType.SINT || dataType == IecType.INT || dataType == IecType.DINT)
                {
                    if (typeArrayEnum == -1 
                       || typeArrayEnum == 1 || typeArrayEnum == 2 || typeArrayEnum == 3)
                    {
                        integer = StringToInteger(pSrc, srcType, &error);
                    }
                    else
                        error = 2; 
                }
                else if (dataType == IecType.USINT || dataType == IecType.UINT || dataType == IecType.UDINT)
                {
                    if (typeArrayEnum == -1 || typeArrayEnum == 9 || typeArrayEnum == 10 || typeArrayEnum == 11)
                    {
                        unsignedInteger = StringToUnsignedInteger(pSrc, srcType, 10, &error);
                    }
                    else
                        error = 3;
                }
                else if (dataType == IecType.TIME)
                {
                    // TIME needs one of the four time prefixes; a bare number gives error 4. The
                    // digits after '#' are read as a plain unsigned count, so "T#500" gives 500
                    // and a unit suffix simply ends the digits.
                    if (typeArrayEnum == 15 || typeArrayEnum == 16 || typeArrayEnum == 17 || typeArrayEnum == 18)
                    {
                        unsignedInteger = StringToUnsignedInteger(pSrc, srcType, 10, &error); 
                    }
                    else
                        error = 4;
             
                }
                else if (dataType == IecType.REAL)
                {
                    if (typeArrayEnum == -1 || typeArrayEnum == 13)
                    {
                        bool ok = false;
                        resLReal = Eclr.Helper.StoF2(pSrc, &ok);
                        if (!ok)
                        {
                            resLReal = 0.0f;
                            error = 5;
                        }
                    }
                    else
                        error = 6; 
                }
                else
                    error = 7;
            }
            
            // The result is always written, even after a parse error, so OUT holds zero when
            // conversion fails. The narrowing casts do not lose digits because values outside the
            // target's range are rejected first.
            if (dataType == IecType.BYTE || dataType == IecType.USINT)
            {
                if (unsignedInteger > Byte.MaxValue)
                {
                    unsignedInteger = 0;
                    error = -3;    // out-of-range
                }
                *(byte*)OUT = (byte)unsignedInteger;
            }
            else if (dataType == IecType.WORD || dataType == IecType.UINT)
            {
                if (unsignedInteger > UInt16.MaxValue)
                {
                    unsignedInteger = 0;
                    error = -3;    // out-of-range
                }
                *(UInt16*)OUT = (UInt16)unsignedInteger;
            }
            else if (dataType == IecType.DWORD || dataType == IecType.UDINT || dataType == IecType.TIME)
            {
                *(UInt32*)OUT = unsignedInteger;
            }
            else if (dataType == IecType.SINT)
            {
                if (integer > SByte.MaxValue || integer < SByte.MinValue)
                {
                    integer = 0;
                    error = -2;    // out-of-range
                }
                *(sbyte*)OUT = (sbyte)integer;
            }
            else if (dataType == IecType.INT)
            {
                if (integer > Int16.MaxValue || integer < Int16.MinValue)
                {
                    integer = 0;
                    error = -2;    // out-of-range
                }
                *(Int16*)OUT = (Int16)integer;
            }
            else if (dataType == IecType.DINT)
            {
                *(Int32*)OUT = integer;
            }
            else if (dataType == IecType.REAL)
            {
                // check for NaNs or INFs!
                if ((*(UInt32*) &resLReal & 0x7F800000) == 0x7F800000)
                {
                    *(float*)OUT = 0.0f;
                    error = 7; // real not a number
                }
                else
                {
                    *(float*)OUT = resLReal;
                }
            }
            else
                error = 8;
            
            return error;
        } // StringToValueInternal

        /// <summary>
        /// Converts an IecString into a UInt.
        /// </summary>
        /// <param name="pStr">Pointer to IecString.</param>
        /// <param name="dataType">Data type of the output value.</param>
        /// <param name="error">0 on success, otherwise a negative error code.</param>
        /// <returns>The converted unsigned integer.</returns>
        public unsafe static UInt32 StringToUnsignedInteger(byte* pStr, IecType dataType, UInt32 baseNo, int* error)
        {
            UInt32 res = 0;
            *error = 0;
        
            while ((*pStr >= 9 && *pStr <= 13) || *pStr == ' ')  
            {
                ++pStr;
            }
            
            while (*pStr == '0')  // skip leading zeroes as long as another digit follows
            {
                ++pStr;
                if (!((*pStr >= '0' && *pStr <= '9') || (*pStr >= 'A' && *pStr <= 'F') || (*pStr >= 'a' && *pStr <= 'f')))
                {
                    --pStr;
                    break;
                }
            }
            
            UInt32 maxValue;
            
            if (baseNo >= 2 && baseNo <= 16)
            {
                if ((dataType == IecType.USINT) || (dataType == IecType.BYTE)) 
                {
                    maxValue = Byte.MaxValue;
                }
                else if ((dataType == IecType.UINT) || (dataType == IecType.WORD)) 
                {
                    maxValue = UInt16.MaxValue;
                }
                else if ((dataType == IecType.UDINT) || (dataType == IecType.DWORD) || (dataType == IecType.TIME)) 
                {
                    maxValue = UInt32.MaxValue;
                }
                else 
                {
                    *error = -2;  // iec type conversion error
                    return 0;
                }
            }
            else
            {
                *error = -1;   // base number conversion error
                return 0;
            }
            
            // Overflow guard for any base from 2 to 16. For BYTE in base 16, comp_val is 15 and
            // comp_adj is 15, so "FF" is taken and a third hex digit is out of range.
            UInt32 comp_val = maxValue / baseNo;
            byte comp_adj = (byte) (maxValue % baseNo);
            int safety = 0;
            byte tmp;
            
            while (true) 
            {
                // Lowercase letters are folded to uppercase so that both "ff" and "FF" parse in
                // base 16.
                if (*pStr >= 'a' && *pStr <= 'z')
                {
                    tmp = (byte) (*pStr + 65 - 97);
                }
                else
                {
                    tmp = *pStr;
                }
                
                if (tmp != '_')  // pass underscores
                {
                    if (tmp >= '0' && tmp <= '9')
                    {
                        tmp -= 48;
                    }
                    else if ((tmp >= 'A') && (tmp <= 'F'))
                    {
                        tmp -= 55;
                    }
                    else
                    {
                        break;
                    }
                    
                    // A digit valid in hex but not in the current base, such as 'A' in base 10,
                    // ends the number instead of causing an error.
                    if (tmp < baseNo)
                    {
                        ++safety;
                        if ((res < comp_val) || ((res == comp_val) && (tmp <= comp_adj)))
                        {
                            res = res * baseNo + tmp;
                        }
                        else
                        {
                            *error = -3;    // out-of-range
                            return 0;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                ++pStr;
            }// while
            
            // safety counts the digits actually accepted; a string of only underscores or other
            // characters is a format error.
            if (safety == 0)
            {
                *error = -5;   // number format error
                return 0;
            }
            
            // A decimal point followed by a digit is a format error; a trailing point alone
            // returns 0 with error still 0.
            if (*pStr == '.')
            {
                ++pStr;
                if (*pStr >= '0' && *pStr <= '9') 
                {
                    *error = -5;  // number format error
                }
                return 0;
            }
            
            return res;
        } // StringToUnsignedInteger

        /// <summary>
        /// Converts an IecString into a UInt64.
        /// </summary>
        /// <param name="pStr">Pointer to IecString.</param>
        /// <param name="dataType">Data type of the output value.</param>
        /// <param name="error">0 on success, otherwise a negative error code.</param>
        /// <returns>The converted unsigned integer.</returns>
        public unsafe static UInt64 StringToUnsignedInteger64(byte* pStr, IecType dataType, UInt32 baseNo, int* error)
        {
            UInt64 res = 0;
            *error = 0;
        
            while ((*pStr >= 9 && *pStr <= 13) || *pStr == ' ')  
            {
                ++pStr;
            }
            
            while (*pStr == '0')  // skip leading zeroes as long as another digit follows
            {
                ++pStr;
                if (!((*pStr >= '0' && *pStr <= '9') || (*pStr >= 'A' && *pStr <= 'F') || (*pStr >= 'a' && *pStr <= 'f')))
                {
                    --pStr;
                    break;
                }
            }
            
            UInt64 maxValue;
            
            if (baseNo >= 2 && baseNo <= 16)
            {
                if ((dataType == IecType.ULINT) || (dataType == IecType.LWORD))
                {
                    maxValue = UInt64.MaxValue;
                }
                else 
                {
                    *error = -2;  // iec type conversion error
                    return 0;
                }
            }
            else
            {
                *error = -1;   // base number conversion error
                return 0;
            }
            
            // For base 16 on ULINT, comp_val is 0x0FFFFFFFFFFFFFFF and comp_adj is 15, so sixteen
            // hex digits fit and a seventeenth is out of range.
            UInt64 comp_val = maxValue / baseNo;
            byte comp_adj = (byte) (maxValue % baseNo);
            int safety = 0;
            byte tmp;
            
            while (true) 
            {
                if (*pStr >= 'a' && *pStr <= 'z')
                {
                    tmp = (byte) (*pStr + 65 - 97);
                }
                else
                {
                    tmp = *pStr;
                }
                if (tmp != '_')  // pass underscores
                {
                    if (tmp >= '0' && tmp <= '9')
                    {
                        tmp -= 48;
                    }
                    else if ((tmp >= 'A') && (tmp <= 'F'))
                    {
                        tmp -= 55;
                    }
                    else
                    {
                        break;
                    }
                    
                    if (tmp < baseNo)
                    {
                        ++safety;
                        if ((res < comp_val) || ((res == comp_val) && (tmp <= comp_adj)))
                        {
                            res = res * baseNo + tmp;
                        }
                        else
                        {
                            *error = -3;    // out-of-range
                            return 0;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                ++pStr;
            } // while
            
            // safety counts the digits actually accepted; a string of only underscores or other
            // characters is a format error.
            if (safety == 0)
            {
                *error = -5;   // number format error
                return 0;
            }
            
            // A decimal point followed by a digit is a format error; a trailing point alone
            // returns 0 with error still 0.
            if (*pStr == '.')
            {
                ++pStr;
                if (*pStr >= '0' && *pStr <= '9') 
                {
                    *error = -5;  // number format error
                }
                return 0;
            }

            return res;
        } // StringTo64UnsignedInteger

        /// <summary>
        /// Creates a format string for iec type conversion.
        /// </summary>
        /// <param name="dataType">Data type of the conversion.</param>
        /// <param name="pUserFormatStr">The format string typed in by user.</param>
        /// <param name="userFormatStrLen">The length of the used format string including separator</param>
        /// <param name="pInternalFormatStr">The internal format string for the iec type conversion.</param>
        /// <returns>
        /// -1 The user string does not start with '%' or has a wrong value width specification.
        /// -2 The user string has no precision specification.
        /// -3 No precision flag allowed!
        /// -4 Unsigned Nonfloat data type requires 'X,x,u,c' conversion specifier!
        /// -5 Unsigned Nonfloat data type requires 'X,x,u' conversion specifier!
        /// -6 Unsigned Nonfloat data type requires 'u' conversion specifier!
        /// -7 Signed Nonfloat data type requires 'd' conversion specifier!
        /// -8 Float data type requires 'f', 'e' or 'E' conversion specifier!
        /// 0 The creation of format string was successful.
        /// 1 The creation of format string was successful, the output is truncated ('c').
        /// </returns>
        public unsafe static int CreateFormatString(IecType dataType, byte* pUserFormatStr, out int userFormatStrLen, byte* pInternalFormatStr)
        {
            // Copies the user's % specifier into the 31-byte internal buffer, inserting the length
            // flag 'l' (and a second 'l' for LINT, ULINT and LWORD) that the helper formatters expect.
            // userFormatStrLen covers only the specifier, so the caller can splice the value in
            // its place.
            byte* pUserFormat = pUserFormatStr;
            
            byte * pSep = null;
            bool onlyValueWidthPrefixFound = false;
            bool truncated = false;

            *(pInternalFormatStr) = 0;
            userFormatStrLen = 0;
            int resCode = 0;
         
            // is it starting with '%'?
            if ((*pUserFormat) != '%')
            {
                resCode = -1;  // no format specifier
            }
            else
            {
                *pInternalFormatStr = *pUserFormat;
                ++pInternalFormatStr;
                ++pUserFormat;

                // is there a value width specifier?
                if ((*pUserFormat) != 'l' 
                    && (*pUserFormat) != 'x' 
                    && (*pUserFormat) != 'X'
                    && (*pUserFormat) != 'u' 
                    && (*pUserFormat) != 'c' 
                    && (*pUserFormat) != 'u'
                    && (*pUserFormat) != 'd'
                    && (*pUserFormat) != 'e'
                    && (*pUserFormat) != 'E'
                    && (*pUserFormat) != 'f')  
                {
                    // A '.' counts as a width/precision separator only if it comes before any
                    // whitespace; a '.' later in the surrounding text is ignored.
                    pSep = GetCharPos(pUserFormat, (byte) '.');
                    if (pSep != null)
                    {
                        byte * pSpace = FindWhiteSpace(pUserFormat);
                        if (pSpace > pSep || pSpace == null)
                        {
                           while ((*pUserFormat) >= '0' && (*pUserFormat) <= '9')
                           {
                                onlyValueWidthPrefixFound = true;
                                *pInternalFormatStr = *pUserFormat;
                                ++pInternalFormatStr;
                                ++pUserFormat;
                           }
                           
                            if (pUserFormat != pSep)
                            {
                                // wrong format! Only value width prefix allowed! no precision here!
                                return -1;   // format error
                            }

                            *pInternalFormatStr = *pUserFormat;
                            ++pInternalFormatStr;
                            ++pUserFormat;
                            pSep = pSep + 1;
                        }
                        else
                        {
                            pSep = null;
                        }
                    }
                }

                while ((*pUserFormat) >= '0' && (*pUserFormat) <= '9')
                {
                    onlyValueWidthPrefixFound = true;
                    *pInternalFormatStr = *pUserFormat;
                    ++pInternalFormatStr;
                    ++pUserFormat;
                }
                
                // If digits ran right up to the position after the '.', no precision digits
                // followed, so "%5.d" is rejected.
                if (pUserFormat == pSep)  // there had to be a precision specifier found
                {
                    resCode = -2;  // no precision found
                }
                else
                {
                    if ((*pUserFormat) != 'l')
                    {
                        // 'c' gets no inserted 'l' and marks the output as truncated; it is not
                        // allowed together with a width or precision.
                        if ((*pUserFormat) != 'c')
                        {
                            *pInternalFormatStr = (byte) 'l';
                            ++pInternalFormatStr;
                        }
                        else if (onlyValueWidthPrefixFound)
                        {
                            return -3; // no precision flag allowed!
                        }
                        else
                        {
                            truncated = true;
                        }
                    }
                    else
                    {
                        *pInternalFormatStr = *pUserFormat;
                        ++pInternalFormatStr;
                        ++pUserFormat;
                    }

                    if (dataType == IecType.LINT || dataType == IecType.ULINT || dataType == IecType.LWORD)
                    {
                        if (*(pUserFormat) == 'l')
                        {
                            *pInternalFormatStr = *pUserFormat;
                            ++pInternalFormatStr;
                            ++pUserFormat;
                        }
                        else
                        {
                            *pInternalFormatStr = (byte) 'l';
                            ++pInternalFormatStr;
                        }
                    }

                    byte conversionSpecifier = *(pUserFormat);
                    *pInternalFormatStr = *(pUserFormat);
                    ++pInternalFormatStr;
                    ++pUserFormat;
                    
                    *pInternalFormatStr = 0;
                    // Number of bytes consumed from the user format, from '%' up to and including
                    // the conversion character; "%5lu" gives 4.
                    userFormatStrLen = (int)(((long)pUserFormat-(long)pUserFormatStr)/sizeof(byte));

                    if (dataType == IecType.BYTE)
                    {
                        if (conversionSpecifier != 'X' 
                            && conversionSpecifier != 'x' 
                            && conversionSpecifier != 'u' 
                            && conversionSpecifier != 'c')
                        {
                            resCode = -4;  // Unsigned Nonfloat data type requires 'X,x,u,c' conversion specifier!
                        }
                    }
                    else if (dataType == IecType.WORD || dataType == IecType.DWORD)
                    {
                        if (conversionSpecifier != 'X' 
                            && conversionSpecifier != 'x' 
                            && conversionSpecifier != 'u')
                        {
                            resCode = -5;  // Unsigned Nonfloat data type requires 'X,x,u' conversion specifier!
                        }
                    }
                    else if (dataType == IecType.USINT || dataType == IecType.UINT || dataType == IecType.UDINT
                             || dataType == IecType.TIME)
                    {
                        if (conversionSpecifier != 'u')
                        {
                            resCode = -6;  // Unsigned Nonfloat data type requires 'u' conversion specifier!
                        }
                    }
                    else if (dataType == IecType.SINT || dataType == IecType.INT || dataType == IecType.DINT 
                        || dataType == IecType.LINT)
                    {
                        if (conversionSpecifier != 'd')
                        {
                            resCode = -7;  // Signed Nonfloat data type requires 'd' conversion specifier!
                        }
                    }
                    else if (dataType == IecType.REAL)
                    {
                        if (conversionSpecifier != 'e' && conversionSpecifier != 'E' && conversionSpecifier != 'f')
                        {
                            resCode = -8;  // Float data type requires 'f', 'e' or 'E' conversion specifier!
                        }
                    }
                    
                    // Type checks take priority over the truncated flag; a valid 'c' is reported
                    // as 1.
                    if (resCode == 0)
                    {
                         resCode = truncated ? 1 : 0;
                    }
                }
            }

            return resCode;
        } // CreateFormatString
    }
}
