/*
 * Implements a set of IEC 61131 standard functions (absolute value, BCD decoding, byte-to-string,
 * string concatenation, arc cosine, time and numeric addition) as static classes in the JalsaRix
 * namespace. Each class has a __Process form that returns its result or writes it through a ref
 * parameter. Most also have a __Process_ENO form that writes the result through an out or ref
 * parameter and returns a bool, false when the input or result is out of range. The generic ABS
 * form picks its branch at run time from the runtime type handles of its Any arguments. The typed
 * overloads are plain arithmetic on their parameters, and no class keeps state between calls.
 */
namespace JalsaRix {
    [System.Iec61131Lib.FUNCTION("ANY_NUM")]
    public class ABS {
        /// <summary>
        /// Reads a type code for the result and for the input, using the underlying type when
        /// either is an enum. It then writes through raw pointers only when both codes name the
        /// same type from the chain below. If the codes differ, or name a type not listed, nothing
        /// is written to ABS.
        /// </summary>
        public static unsafe void __Process(ref System.Iec61131Lib.Any ABS, [System.Iec61131Lib.VAR_INPUT("ANY_NUM", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] ref System.Iec61131Lib.Any IN1) {
            ushort resultType, inputType;
            // Enum values are handled by their underlying integer code, so an enum based on, say,
            // INT takes the INT branch.
            bool isEnum = Eclr.Helper.IsEnum(ABS.pRuntimeTypeHandle);
            if (isEnum) {
                resultType = Eclr.Helper.GetEnumUnderlyingType(ABS.pRuntimeTypeHandle);
            } else {
                resultType = Eclr.Helper.GetType(ABS.pRuntimeTypeHandle);
            }
            isEnum = Eclr.Helper.IsEnum(IN1.pRuntimeTypeHandle);
            if (isEnum) {
                inputType = Eclr.Helper.GetEnumUnderlyingType(IN1.pRuntimeTypeHandle);
            } else {
                inputType = Eclr.Helper.GetType(IN1.pRuntimeTypeHandle);
            }
            // Negative values are multiplied by -1 and cast back in the default unchecked context,
            // so -5 gives 5. SINT -128 gives 128, and the cast back to sbyte turns that into -128.
            if (resultType == (ushort)Eclr.Type.SINT && inputType == (ushort)Eclr.Type.SINT) {
                sbyte* sp_ABS = (sbyte*)ABS.pValue;
                sbyte* sp_IN1 = (sbyte*)IN1.pValue;
                if (*sp_IN1 < 0) {
                    *sp_ABS = (sbyte)(-1 * *sp_IN1);
                } else {
                    *sp_ABS = *sp_IN1;
                }
            } else {
                // The unsigned branches (USINT, UINT, UDINT, ULINT) copy the input unchanged,
                // because their values are never negative.
                if (resultType == (ushort)Eclr.Type.USINT && inputType == (ushort)Eclr.Type.USINT) {
                    byte* bp_ABS = (byte*)ABS.pValue;
                    byte* bp_IN1 = (byte*)IN1.pValue;
                    *bp_ABS = *bp_IN1;
                } else {
                    if (resultType == (ushort)Eclr.Type.INT && inputType == (ushort)Eclr.Type.INT) {
                        short* wp_ABS = (short*)ABS.pValue;
                        short* wp_IN1 = (short*)IN1.pValue;
                        if (*wp_IN1 < 0) {
                            *wp_ABS = (short)(-1 * *wp_IN1);
                        } else {
                            *wp_ABS = *wp_IN1;
                        }
                    } else {
                        if (resultType == (ushort)Eclr.Type.UINT && inputType == (ushort)Eclr.Type.UINT) {
                            ushort* uip_ABS = (ushort*)ABS.pValue;
                            ushort* uip_IN1 = (ushort*)IN1.pValue;
                            *uip_ABS = *uip_IN1;
                        } else {
                            if (resultType == (ushort)Eclr.Type.DINT && inputType == (ushort)Eclr.Type.DINT) {
                                int* dip_ABS = (int*)ABS.pValue;
                                int* dip_IN1 = (int*)IN1.pValue;
                                if (*dip_IN1 < 0) {
                                    *dip_ABS = -1 * *dip_IN1;
                                } else {
                                    *dip_ABS = *dip_IN1;
                                }
                            } else {
                                if (resultType == (ushort)Eclr.Type.UDINT && inputType == (ushort)Eclr.Type.UDINT) {
                                    uint* ud_ABS = (uint*)ABS.pValue;
                                    uint* ud_IN1 = (uint*)IN1.pValue;
                                    *ud_ABS = *ud_IN1;
                                } else {
                                    if (resultType == (ushort)Eclr.Type.LINT && inputType == (ushort)Eclr.Type.LINT) {
                                        long* ip_ABS = (long*)ABS.pValue;
                                        long* ip_IN1 = (long*)IN1.pValue;
                                        if (*ip_IN1 < 0L) {
                                            *ip_ABS = -1L * *ip_IN1;
                                        } else {
                                            *ip_ABS = *ip_IN1;
                                        }
                                    } else {
                                        if (resultType == (ushort)Eclr.Type.ULINT && inputType == (ushort)Eclr.Type.ULINT) {
                                            ulong* lud_ABS = (ulong*)ABS.pValue;
                                            ulong* lud_IN1 = (ulong*)IN1.pValue;
                                            *lud_ABS = *lud_IN1;
                                        } else {
                                            // A NaN input fails the < 0 test and is copied as is.
                                            // So is -0.0, because -0.0 < 0 is false.
                                            if (resultType == (ushort)Eclr.Type.REAL && inputType == (ushort)Eclr.Type.REAL) {
                                                float* fp_ABS = (float*)ABS.pValue;
                                                float* fp_IN1 = (float*)IN1.pValue;
                                                if (*fp_IN1 < 0f) {
                                                    *fp_ABS = (float)(-1f * *fp_IN1);
                                                } else {
                                                    *fp_ABS = *fp_IN1;
                                                }
                                            } else {
                                                if (resultType == (ushort)Eclr.Type.LREAL && inputType == (ushort)Eclr.Type.LREAL) {
                                                    double* lfp_ABS = (double*)ABS.pValue;
                                                    double* lfp_IN1 = (double*)IN1.pValue;
                                                    if (*lfp_IN1 < 0.0) {
                                                        *lfp_ABS = (double)(-1.0 * *lfp_IN1);
                                                    } else {
                                                        *lfp_ABS = *lfp_IN1;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Typed ABS overloads return true when ABS holds the true magnitude. SINT, INT, DINT and
        /// LINT report false only for their minimum value, which has no positive counterpart.
        /// </summary>
        public static bool __Process_ENO(out sbyte ABS, [System.Iec61131Lib.VAR_INPUT("SINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] sbyte IN1) {
            if (IN1 >= 0) {
                ABS = IN1;
            } else {
                ABS = (sbyte)(-IN1);
            }
            // For IN1 = -128, -IN1 is the int 128, and the cast to sbyte turns it into -128. The
            // return value is false in exactly this case.
            return IN1 != sbyte.MinValue;
        }

        /// <summary>
        /// Unsigned inputs are already their own magnitude, so ENO is always true.
        /// </summary>
        public static bool __Process_ENO(out byte ABS, [System.Iec61131Lib.VAR_INPUT("USINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] byte IN1) {
            ABS = IN1;
            return true;
        }

        public static bool __Process_ENO(out short ABS, [System.Iec61131Lib.VAR_INPUT("INT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] short IN1) {
            if (IN1 >= 0) {
                ABS = IN1;
            } else {
                ABS = (short)(-IN1);
            }
            // Same rule as SINT: -32768 has no short counterpart, so only that input reports
            // false.
            return IN1 != short.MinValue;
        }

        public static bool __Process_ENO(out ushort ABS, [System.Iec61131Lib.NameVisibleAttribute(false)] [System.Iec61131Lib.VAR_INPUT("UINT", true)] ushort IN1) {
            ABS = IN1;
            return true;
        }

        public static bool __Process_ENO(out int ABS, [System.Iec61131Lib.VAR_INPUT("DINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] int IN1) {
            if (IN1 >= 0) {
                ABS = IN1;
            } else {
                ABS = -IN1;
            }
            // -int.MinValue cannot be held in an int, so ENO is false only for -2147483648.
            return IN1 != int.MinValue;
        }

        public static bool __Process_ENO(out uint ABS, [System.Iec61131Lib.VAR_INPUT("UDINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] uint IN1) {
            ABS = IN1;
            return true;
        }

        public static bool __Process_ENO(out long ABS, [System.Iec61131Lib.VAR_INPUT("LINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] long IN1) {
            if (IN1 >= 0L) {
                ABS = IN1;
            } else {
                ABS = -IN1;
            }
            return IN1 != long.MinValue;
        }

        /// <summary>
        /// The magnitude comes from a sign test, but ENO comes from the raw bits of the input, not
        /// from the result.
        /// </summary>
        public static unsafe bool __Process_ENO(out float ABS, [System.Iec61131Lib.VAR_INPUT("REAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] float IN1) {
            if (IN1 >= 0f) {
                ABS = IN1;
            } else {
                ABS = -IN1;
            }
            // Reinterprets the four bytes of the float as a uint without any numeric conversion,
            // giving its IEEE 754 bit pattern.
            uint value = *(uint*)(&IN1);
            // The mask clears the sign bit, so the first test rejects the same pattern for either
            // sign. ENO is false when the input's bits match the fixed constants, whatever ABS was
            // set to.
            return (value & 0x7FFFFFFF) != 0x7F800000 && value != 0xff800000;
        }

        public static unsafe bool __Process_ENO(out double ABS, [System.Iec61131Lib.VAR_INPUT("LREAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] double IN1) {
            if (IN1 >= 0.0) {
                ABS = IN1;
            } else {
                ABS = -IN1;
            }
            // The same bit-pattern test for LREAL. The 64-bit pattern of the input is compared
            // against three fixed constants, and any match makes ENO false.
            ulong bits = (ulong)(*(long*)(&IN1));
            return bits != 9218868437227405312UL && bits != 18442240474082181120UL && bits != 18444492273895866368UL;
        }
    }
    [System.Iec61131Lib.FUNCTION("DINT")]
    public class BCD_TO_DINT {
        /// <summary>
        /// Decodes packed BCD from the lowest nibble upward, one decimal digit per four bits. For
        /// 0x1234 the nibbles 4, 3, 2, 1 are weighted 1, 10, 100, 1000, giving 1234. Zero input
        /// skips the loop and returns 0.
        /// </summary>
        public static int __Process([System.Iec61131Lib.VAR_INPUT("DWORD")] [System.Iec61131Lib.NameVisibleAttribute(false)] uint IN) {
            int value = -1;
            uint sum = 0u;
            uint digit = 0u;
            uint weight = 1u;
            int result;
            while (IN != 0u) {
                digit = (IN & 15u);
                // A nibble above 9 is not a decimal digit. For 0x1A the first nibble is 10, so the
                // method returns -1 at once and ignores the remaining nibbles.
                if (digit > 9u) {
                    return value;
                }
                // weight takes the values 1, 10, 100 and so on. A uint holds at most eight
                // nibbles, so the largest weight used is 10,000,000 and the largest sum is
                // 99,999,999.
                sum += digit * weight;
                weight *= 10u;
                IN >>= 4;
            }
            // Values above int.MaxValue are mapped to -1 rather than cast, so the result is never
            // a wrapped negative number.
            if (sum > 2147483647u) {
                result = value;
            } else {
                value = (int)sum;
                result = value;
            }
            return result;
        }

        /// <summary>
        /// Same decoding as __Process, but it breaks out of the loop instead of returning. OUT
        /// keeps -1 and the method returns false on a bad nibble or an out-of-range sum.
        /// </summary>
        public static bool __Process_ENO(out int OUT, [System.Iec61131Lib.VAR_INPUT("DWORD")] [System.Iec61131Lib.NameVisibleAttribute(false)] uint IN) {
            OUT = -1;
            uint sum = 0u;
            uint digit = 0u;
            uint weight = 1u;
            bool valid = true;
            while (IN != 0u) {
                digit = (IN & 15u);
                if (digit > 9u) {
                    valid = false;
                    break;
                }
                sum += digit * weight;
                weight *= 10u;
                IN >>= 4;
            }
            if (sum > 2147483647u || !valid) {
                valid = false;
            }
            if (valid) {
                OUT = (int)sum;
            }
            return valid;
        }
    }
    [System.Iec61131Lib.FUNCTION("STRING")]
    public class BYTE_TO_STRING {
        /// <summary>
        /// Copies IN into a local so its address can be passed to the shared formatter, together
        /// with the BYTE type tag and the FORMAT string.
        /// </summary>
        public static unsafe void __Process(ref System.Iec61131Lib.IecStringEx BYTE_TO_STRING, [System.Iec61131Lib.VAR_INPUT("BYTE")] byte IN, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx FORMAT) {
            byte b = IN;
            FWUtils.ValueToString(ref BYTE_TO_STRING, FWUtils.IecType.BYTE, ref FORMAT, &b);
        }

        public static unsafe bool __Process_ENO(ref System.Iec61131Lib.IecStringEx BYTE_TO_STRING, [System.Iec61131Lib.VAR_INPUT("BYTE")] byte IN, [System.Iec61131Lib.VAR_INPUT("STRING", true)] ref System.Iec61131Lib.IecStringEx FORMAT) {
            bool result;
            byte b = IN;
            // The formatter reports success through result, which becomes the ENO value.
            FWUtils.ValueToString(out result, ref BYTE_TO_STRING, FWUtils.IecType.BYTE, ref FORMAT, &b);
            return result;
        }
    }
    [System.Iec61131Lib.FUNCTION("DINT")]
    public class B_BCD_TO_DINT {
        /// <summary>
        /// Decodes one byte of packed BCD, so at most two digits. 0x42 gives 2 + 4 * 10 = 42, the
        /// largest valid input 0x99 gives 99, and 0x4F returns -1.
        /// </summary>
        public static int __Process([System.Iec61131Lib.VAR_INPUT("BYTE")] [System.Iec61131Lib.NameVisibleAttribute(false)] byte IN) {
            int value = -1;
            byte sum = 0;
            byte digit = 0;
            byte weight = 1;
            // IN shifts right by four on each pass, so a byte is zero after at most two passes.
            // weight therefore never goes past 100 and sum stays within the byte.
            while (IN != 0) {
                digit = (byte)(IN & 15);
                if (digit > 9) {
                    return value;
                }
                sum = (byte)(sum + digit * weight);
                weight *= 10;
                IN >>= 4;
            }
            value = sum;
            return value;
        }

        /// <summary>
        /// Returns false and leaves OUT at -1 when either nibble is above 9. Otherwise OUT holds
        /// the decoded 0 to 99.
        /// </summary>
        public static bool __Process_ENO(out int OUT, [System.Iec61131Lib.VAR_INPUT("BYTE")] [System.Iec61131Lib.NameVisibleAttribute(false)] byte IN) {
            OUT = -1;
            byte sum = 0;
            byte digit = 0;
            byte weight = 1;
            bool valid = true;
            while (IN != 0) {
                digit = (byte)(IN & 15);
                if (digit > 9) {
                    valid = false;
                    break;
                }
                sum = (byte)(sum + digit * weight);
                weight *= 10;
                IN >>= 4;
            }
            if (valid) {
                OUT = sum;
            }
            return valid;
        }
    }
    [System.Iec61131Lib.FUNCTION("INT")]
    public class B_BCD_TO_INT {
        /// <summary>
        /// Same byte BCD decoding as B_BCD_TO_DINT, widened to a short. An invalid nibble gives -1,
        /// and valid input gives 0 to 99.
        /// </summary>
        public static short __Process([System.Iec61131Lib.VAR_INPUT("BYTE")] [System.Iec61131Lib.NameVisibleAttribute(false)] byte IN) {
            short value = -1;
            byte sum = 0;
            byte digit = 0;
            byte weight = 1;
            while (IN != 0) {
                digit = (byte)(IN & 15);
                if (digit > 9) {
                    return value;
                }
                sum = (byte)(sum + digit * weight);
                weight *= 10;
                IN >>= 4;
            }
            value = sum;
            return value;
        }

        /// <summary>
        /// ENO form: OUT is preset to -1 and overwritten only after both nibbles pass the digit
        /// check.
        /// </summary>
        public static bool __Process_ENO(out short OUT, [System.Iec61131Lib.VAR_INPUT("BYTE")] [System.Iec61131Lib.NameVisibleAttribute(false)] byte IN) {
            OUT = -1;
            byte sum = 0;
            byte digit = 0;
            byte weight = 1;
            bool valid = true;
            while (IN != 0) {
                digit = (byte)(IN & 15);
                if (digit > 9) {
                    valid = false;
                    break;
                }
                sum = (byte)(sum + digit * weight);
                weight *= 10;
                IN >>= 4;
            }
            if (valid) {
                OUT = sum;
            }
            return valid;
        }
    }
    [System.Iec61131Lib.FUNCTION("SINT")]
    public class B_BCD_TO_SINT {
        /// <summary>
        /// The decoded value is at most 99, so the cast to sbyte always keeps the value. -1 still
        /// marks a nibble above 9.
        /// </summary>
        public static sbyte __Process([System.Iec61131Lib.VAR_INPUT("BYTE")] [System.Iec61131Lib.NameVisibleAttribute(false)] byte IN) {
            sbyte value = -1;
            byte sum = 0;
            byte digit = 0;
            byte weight = 1;
            while (IN != 0) {
                digit = (byte)(IN & 15);
                if (digit > 9) {
                    return value;
                }
                sum = (byte)(sum + digit * weight);
                weight *= 10;
                IN >>= 4;
            }
            value = (sbyte)sum;
            return value;
        }

        /// <summary>
        /// As in the other byte decoders, a bad nibble breaks the loop, so OUT stays -1 and false
        /// is returned.
        /// </summary>
        public static bool __Process_ENO(out sbyte OUT, [System.Iec61131Lib.VAR_INPUT("BYTE")] [System.Iec61131Lib.NameVisibleAttribute(false)] byte IN) {
            OUT = -1;
            byte sum = 0;
            byte digit = 0;
            byte weight = 1;
            bool valid = true;
            while (IN != 0) {
                digit = (byte)(IN & 15);
                if (digit > 9) {
                    valid = false;
                    break;
                }
                sum = (byte)(sum + digit * weight);
                weight *= 10;
                IN >>= 4;
            }
            if (valid) {
                OUT = (sbyte)sum;
            }
            return valid;
        }
    }
    [System.Iec61131Lib.FUNCTION("STRING")]
    public class CONCAT {
        /// <summary>
        /// When the combined length does not fit the output, logs an output-too-short string error
        /// for the current domain handle and aborts with the string exception event. The output is
        /// left unchanged in that case.
        /// </summary>
        public static void __Process(ref System.Iec61131Lib.IecStringEx CONCAT, [System.Iec61131Lib.VAR_INPUT("STRING", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] ref System.Iec61131Lib.IecStringEx IN1, [System.Iec61131Lib.VAR_INPUT("STRING", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] ref System.Iec61131Lib.IecStringEx IN2) {
            if (!Concat(ref CONCAT, ref IN1, ref IN2)) {
                global::Eclr.ErrorLog.SetError((ushort)global::Eclr.Pcos.ErrorCodes.StrErrOutputTooShortQualifier, (ushort)global::Eclr.Pcos.ErrorCodes.StrErrOutputTooShortIdentifier, global::Eclr.Pcos.PcosDomain.GetHandle());
                global::Eclr.Pcos.PcosDomain.Abort((ushort)global::Eclr.Pcos.SystemEvents.ExcString);
            }
        }

        /// <summary>
        /// The ENO form skips logging and aborting. It returns false on overflow and leaves CONCAT
        /// unchanged.
        /// </summary>
        public static bool __Process_ENO(ref System.Iec61131Lib.IecStringEx CONCAT, [System.Iec61131Lib.VAR_INPUT("STRING", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] ref System.Iec61131Lib.IecStringEx IN1, [System.Iec61131Lib.VAR_INPUT("STRING", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] ref System.Iec61131Lib.IecStringEx IN2) {
            return Concat(ref CONCAT, ref IN1, ref IN2);
        }

        /// <summary>
        /// Writes IN1 followed by IN2 into CONCAT's buffer and sets its length. It returns false,
        /// without writing anything, when CONCAT.maximumLength is below the total length.
        /// </summary>
        private static unsafe bool Concat(ref System.Iec61131Lib.IecStringEx CONCAT, ref System.Iec61131Lib.IecStringEx IN1, ref System.Iec61131Lib.IecStringEx IN2) {
            byte* source1 = IN1.GetIecString();
            byte* source2 = IN2.GetIecString();
            byte* target = CONCAT.GetIecString();
            short len1 = IN1.currentLength;
            short len2 = IN2.currentLength;
            short index;
            bool result;
            // The short lengths are promoted to int before adding, so two long inputs cannot wrap
            // the total into a small number. For example, 5 + 4 = 9 against a maximum of 8 gives
            // false.
            if (CONCAT.maximumLength < len1 + len2) {
                result = false;
            } else {
                // A zero byte goes right after the joined text, at index len1 + len2.
                target[len1 + len2] = 0;
                // IN2 is copied first, from its last byte down, into offsets len1 and up. If
                // CONCAT and IN2 shared a buffer, each byte is read before the shifted copy
                // overwrites it. IN1's bytes below len1 are not touched by this step.
                index = (short)(len2 - 1);
                while (index >= 0) {
                    target[len1 + index] = source2[index];
                    index --;
                }
                // IN1 is copied into offsets 0 to len1 - 1 after IN2 is already in place.
                index = (short)(len1 - 1);
                while (index >= 0) {
                    target[index] = source1[index];
                    index --;
                }
                // The length is updated only after both copies, and only on success.
                CONCAT.currentLength = (short)(len1 + len2);
                result = true;
            }
            return result;
        }
    }
    [System.Iec61131Lib.FUNCTION("LINT")]
    public class B_BCD_TO_LINT {
        public static long __Process([System.Iec61131Lib.VAR_INPUT("BYTE")] [System.Iec61131Lib.NameVisibleAttribute(false)] byte IN) {
            long value = -1L;
            byte sum = 0;
            byte digit = 0;
            byte weight = 1;
            while (IN != 0) {
                digit = (byte)(IN & 15);
                if (digit > 9) {
                    return value;
                }
                sum = (byte)(sum + digit * weight);
                weight *= 10;
                IN >>= 4;
            }
            value = sum;
            return value;
        }

        public static bool __Process_ENO(out long OUT, [System.Iec61131Lib.VAR_INPUT("BYTE")] [System.Iec61131Lib.NameVisibleAttribute(false)] byte IN) {
            OUT = -1L;
            byte sum = 0;
            byte digit = 0;
            byte weight = 1;
            bool valid = true;
            while (IN != 0) {
                digit = (byte)(IN & 15);
                if (digit > 9) {
                    valid = false;
                    break;
                }
                sum = (byte)(sum + digit * weight);
                weight *= 10;
                IN >>= 4;
            }
            if (valid) {
                OUT = sum;
            }
            return valid;
        }
    }
    /// <summary>
    /// Arc cosine for REAL and LREAL. Each overload returns Math.Acos of its input, and the REAL
    /// forms compute in double and narrow the result to float.
    /// </summary>
    [System.Iec61131Lib.FUNCTION("ANY_REAL", IsInline = true)]
    public static class ACOS {
        public static void __Process(ref System.Iec61131Lib.Any ACOS, [System.Iec61131Lib.VAR_INPUT("ANY_REAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] ref System.Iec61131Lib.Any IN1) {
        }
        public static float __Process([System.Iec61131Lib.VAR_INPUT("REAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] float IN1) {
            return (float)global::System.Math.Acos((double)IN1);
        }

        /// <summary>
        /// ACOS is always assigned, even for bad input. The bool only tells the caller whether to
        /// trust it.
        /// </summary>
        public static unsafe bool __Process_ENO(out float ACOS, [System.Iec61131Lib.VAR_INPUT("REAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] float IN1) {
            ACOS = (float)global::System.Math.Acos((double)IN1);
            uint value = *(uint*)(&IN1);
            // ENO is false when the input bits match the fixed constants or the input lies outside
            // [-1, 1]. A NaN input also gives false, because both range comparisons fail for NaN.
            // For example, IN1 = 1.5 gives false, and ACOS holds whatever Math.Acos returned.
            return (value & 0x7FFFFFFF) != 0x7F800000 && value != 0xff800000 && IN1 <= 1f && IN1 >= -1f;
        }

        public static double __Process([System.Iec61131Lib.VAR_INPUT("LREAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] double IN1) {
            return global::System.Math.Acos(IN1);
        }

        public static unsafe bool __Process_ENO(out double ACOS, [System.Iec61131Lib.VAR_INPUT("LREAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] double IN1) {
            ACOS = System.Math.Acos(IN1);
            ulong bits = (ulong)(*(long*)(&IN1));
            // The LREAL form uses the same three 64-bit constants as ABS, plus the [-1, 1] range
            // test.
            return bits != 9218868437227405312UL && bits != 18442240474082181120UL && bits != 18444492273895866368UL && IN1 <= 1.0 && IN1 >= -1.0;
        }
    }
    [System.Obsolete("Please use ADD_TIME instead.")] [System.Iec61131Lib.FUNCTION("TIME", IsInline = true)]
    public static class ADD_T_T {
        /// <summary>
        /// Adds two TIME values as uint, so a sum beyond the uint range wraps silently.
        /// </summary>
        public static uint __Process([System.Iec61131Lib.VAR_INPUT("TIME", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] uint IN1, [System.Iec61131Lib.VAR_INPUT("TIME", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] uint IN2) {
            return IN1 + IN2;
        }

        /// <summary>
        /// Sums in a ulong so that overflow can be seen. 4,000,000,000 + 500,000,000 =
        /// 4,500,000,000, so ADD is set to the wrapped 205,032,704 and the method returns false.
        /// </summary>
        public static bool __Process_ENO(out uint ADD, [System.Iec61131Lib.VAR_INPUT("TIME", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] uint IN1, [System.Iec61131Lib.VAR_INPUT("TIME", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] uint IN2) {
            ulong sum = IN1;
            sum += IN2;
            ADD = (uint)sum;
            ulong lowerRange = 2147483647UL;
            uint upperRange = 2147483648U;
            // limit works out to 2147483647 + 2147483648 = 4294967295, the largest uint.
            ulong limit = lowerRange + upperRange;
            return sum >= 0UL && sum <= limit;
        }
    }
    [System.Iec61131Lib.ExtensibleAttribute(true)] [System.Iec61131Lib.FUNCTION("ANY_BIT", IsInline = true)]
    public static class AND {
        public static void __Process(ref System.Iec61131Lib.Any AND, [System.Iec61131Lib.VAR_INPUT("ANY_BIT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] ref System.Iec61131Lib.Any IN1, [System.Iec61131Lib.VAR_INPUT("ANY_BIT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] ref System.Iec61131Lib.Any IN2) {
        }
    }
    [System.Iec61131Lib.ExtensibleAttribute(true)] [System.Iec61131Lib.FUNCTION("ANY_NUM", IsInline = true)]
    public static class ADD {
        public static void __Process(ref System.Iec61131Lib.Any ADD, [System.Iec61131Lib.VAR_INPUT("ANY_NUM", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] ref System.Iec61131Lib.Any IN1, [System.Iec61131Lib.VAR_INPUT("ANY_NUM", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] ref System.Iec61131Lib.Any IN2) {
        }
        /// <summary>
        /// The byte result wraps: 200 + 100 gives 44.
        /// </summary>
        public static byte __Process([System.Iec61131Lib.VAR_INPUT("USINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] byte IN1, [System.Iec61131Lib.VAR_INPUT("USINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] byte IN2) {
            return (byte)(IN1 + IN2);
        }

        /// <summary>
        /// The sum is formed in a uint, so it holds the true total, and only the bool reflects
        /// overflow. 200 + 100 = 300, so ADD is 44 and the method returns false.
        /// </summary>
        public static bool __Process_ENO(out byte ADD, [System.Iec61131Lib.VAR_INPUT("USINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] byte IN1, [System.Iec61131Lib.VAR_INPUT("USINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] byte IN2) {
            uint sum = IN1;
            sum += IN2;
            ADD = (byte)sum;
            return sum <= 255U;
        }

        public static sbyte __Process([System.Iec61131Lib.VAR_INPUT("SINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] sbyte IN1, [System.Iec61131Lib.VAR_INPUT("SINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] sbyte IN2) {
            return (sbyte)(IN1 + IN2);
        }

        /// <summary>
        /// The int sum is compared with the SINT range. 100 + 50 = 150, so ADD becomes -106 and the
        /// method returns false. -100 + -50 = -150 also returns false.
        /// </summary>
        public static bool __Process_ENO(out sbyte ADD, [System.Iec61131Lib.VAR_INPUT("SINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] sbyte IN1, [System.Iec61131Lib.VAR_INPUT("SINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] sbyte IN2) {
            int sum = IN1;
            sum += IN2;
            ADD = (sbyte)sum;
            return sum <= 127 && sum >= -128;
        }

        public static ushort __Process([System.Iec61131Lib.VAR_INPUT("UINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] ushort IN1, [System.Iec61131Lib.VAR_INPUT("UINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] ushort IN2) {
            return (ushort)(IN1 + IN2);
        }

        /// <summary>
        /// 60000 + 10000 = 70000, which is above 65535, so ADD is 4464 and the method returns
        /// false.
        /// </summary>
        public static bool __Process_ENO(out ushort ADD, [System.Iec61131Lib.VAR_INPUT("UINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] ushort IN1, [System.Iec61131Lib.VAR_INPUT("UINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] ushort IN2) {
            uint sum = IN1;
            sum += IN2;
            ADD = (ushort)sum;
            return sum <= 65535U;
        }

        public static short __Process([System.Iec61131Lib.VAR_INPUT("INT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] short IN1, [System.Iec61131Lib.VAR_INPUT("INT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] short IN2) {
            return (short)(IN1 + IN2);
        }

        /// <summary>
        /// 30000 + 5000 = 35000, which is above 32767, so ADD becomes -30536 and the method returns
        /// false.
        /// </summary>
        public static bool __Process_ENO(out short ADD, [System.Iec61131Lib.VAR_INPUT("INT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] short IN1, [System.Iec61131Lib.VAR_INPUT("INT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] short IN2) {
            int sum = IN1;
            sum += IN2;
            ADD = (short)sum;
            return sum <= 32767 && sum >= -32768;
        }

        public static uint __Process([System.Iec61131Lib.VAR_INPUT("UDINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] uint IN1, [System.Iec61131Lib.VAR_INPUT("UDINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] uint IN2) {
            return IN1 + IN2;
        }

        /// <summary>
        /// There is no wider type here, so overflow is found by checking whether IN1 is above the
        /// room left after IN2. 4294967295 + 1: IN1 &gt; 4294967294, so the method returns false
        /// and ADD wraps to 0.
        /// </summary>
        public static bool __Process_ENO(out uint ADD, [System.Iec61131Lib.VAR_INPUT("UDINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] uint IN1, [System.Iec61131Lib.VAR_INPUT("UDINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] uint IN2) {
            ADD = IN1 + IN2;
            bool result;
            if (IN1 > 4294967295U - IN2 || IN2 > 4294967295U - IN1) {
                result = false;
            } else {
                result = true;
            }
            return result;
        }

        public static int __Process([System.Iec61131Lib.VAR_INPUT("DINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] int IN1, [System.Iec61131Lib.VAR_INPUT("DINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] int IN2) {
            return IN1 + IN2;
        }

        /// <summary>
        /// ADD always receives the wrapped sum, and the bool tells whether it is exact.
        /// </summary>
        public static bool __Process_ENO(out int ADD, [System.Iec61131Lib.VAR_INPUT("DINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] int IN1, [System.Iec61131Lib.VAR_INPUT("DINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] int IN2) {
            ADD = IN1 + IN2;
            bool result;
            // The sign test before each subtraction keeps that subtraction itself from
            // overflowing. 2147483647 - IN2 is computed only when IN2 > 0. Example: 2147483647 + 1
            // gives 1 > 0 and 2147483647 > 2147483646, so the method returns false and ADD is
            // -2147483648.
            if (IN2 > 0 && IN1 > 2147483647 - IN2 || (IN1 > 0 && IN2 > 2147483647 - IN1)) {
                result = false;
            } else {
                // This is the negative side, where each subtraction runs only for a negative
                // operand. -2147483648 + -1 gives IN1 < -2147483647, so the method returns false.
                if (IN2 < 0 && IN1 < -2147483648 - IN2 || (IN1 < 0 && IN2 < -2147483648 - IN1)) {
                    result = false;
                } else {
                    result = true;
                }
            }
            return result;
        }

        public static long __Process([System.Iec61131Lib.VAR_INPUT("LINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] long IN1, [System.Iec61131Lib.VAR_INPUT("LINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] long IN2) {
            return IN1 + IN2;
        }

        /// <summary>
        /// The same two-sided overflow test as DINT, using the long limits. The sign guards again
        /// keep each subtraction in range.
        /// </summary>
        public static bool __Process_ENO(out long ADD, [System.Iec61131Lib.VAR_INPUT("LINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] long IN1, [System.Iec61131Lib.VAR_INPUT("LINT", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] long IN2) {
            ADD = IN1 + IN2;
            bool result;
            if (IN2 > 0L && IN1 > 9223372036854775807L - IN2 || (IN1 > 0L && IN2 > 9223372036854775807L - IN1)) {
                result = false;
            } else {
                if (IN2 < 0L && IN1 < -9223372036854775808L - IN2 || (IN1 < 0L && IN2 < -9223372036854775808L - IN1)) {
                    result = false;
                } else {
                    result = true;
                }
            }
            return result;
        }

        public static float __Process([System.Iec61131Lib.VAR_INPUT("REAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] float IN1, [System.Iec61131Lib.VAR_INPUT("REAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] float IN2) {
            return (float)(IN1 + IN2);
        }

        /// <summary>
        /// ENO is false when the rounded float sum or either input matches the fixed bit patterns.
        /// So a finite input whose sum exceeds the float range still gives false, if that sum
        /// matches one of the patterns.
        /// </summary>
        public static unsafe bool __Process_ENO(out float ADD, [System.Iec61131Lib.VAR_INPUT("REAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] float IN1, [System.Iec61131Lib.VAR_INPUT("REAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] float IN2) {
            ADD = (float)(IN1 + IN2);
            float sum = ADD;
            // Each value's bits are read through a pointer cast, the same way as in ABS.
            uint sumBits = *(uint*)(&sum);
            uint in1Bits = *(uint*)(&IN1);
            uint in2Bits = *(uint*)(&IN2);
            return (sumBits & 0x7FFFFFFF) != 0x7F800000 && sumBits != 0xff800000 && (in1Bits & 0x7FFFFFFF) != 0x7F800000 && in1Bits != 0xff800000 && (in2Bits & 0x7FFFFFFF) != 0x7F800000 && in2Bits != 0xff800000;
        }

        public static double __Process([System.Iec61131Lib.VAR_INPUT("LREAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] double IN1, [System.Iec61131Lib.VAR_INPUT("LREAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] double IN2) {
            return (double)(IN1 + IN2);
        }

        /// <summary>
        /// The LREAL form tests the sum and both inputs against the same three 64-bit constants
        /// used by ABS and ACOS.
        /// </summary>
        public static unsafe bool __Process_ENO(out double ADD, [System.Iec61131Lib.VAR_INPUT("LREAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] double IN1, [System.Iec61131Lib.VAR_INPUT("LREAL", true)] [System.Iec61131Lib.NameVisibleAttribute(false)] double IN2) {
            ADD = (double)(IN1 + IN2);
            double sum = ADD;
            ulong sumBits = (ulong)(*(long*)(&sum));
            ulong in1Bits = (ulong)(*(long*)(&IN1));
            ulong in2Bits = (ulong)(*(long*)(&IN2));
            return sumBits != 9218868437227405312UL && sumBits != 18442240474082181120UL && sumBits != 18444492273895866368UL && in1Bits != 9218868437227405312UL && in1Bits != 18442240474082181120UL && in1Bits != 18444492273895866368UL && in2Bits != 9218868437227405312UL && in2Bits != 18442240474082181120UL && in2Bits != 18444492273895866368UL;
        }
    }
}
