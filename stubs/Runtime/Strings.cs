// Stand-in for the controller runtime's C string services: the native bodies of Eclr.Helper.StrCmp,
// StrStr, Move, StoF2, StoD2, DTNow, and ItoS, FtoS, DtoS, DTtoS (C printf formats).
using System;
using System.Globalization;

namespace Runtime
{
    static unsafe class Strings
    {
        public static void Install()
        {
            Type helper = typeof(Eclr.Helper);
            foreach (string name in new[] { "StrCmp", "StrStr", "Move", "StoF2", "StoD2", "DTNow", "DTtoS", "FtoS", "DtoS" })
                Services.Patch(helper.GetMethod(name), typeof(Strings), name);
            Services.Patch(helper.GetMethod("ItoS", new[] { typeof(byte*), typeof(byte*), typeof(int) }), typeof(Strings), "ItoS32");
            Services.Patch(helper.GetMethod("ItoS", new[] { typeof(byte*), typeof(byte*), typeof(long) }), typeof(Strings), "ItoS64");
            Services.Patch(helper.GetMethod("ItoS", new[] { typeof(byte*), typeof(byte*), typeof(int), typeof(ushort) }), typeof(Strings), "ItoS32Typed");
            Services.Patch(helper.GetMethod("ItoS", new[] { typeof(byte*), typeof(byte*), typeof(long), typeof(ushort) }), typeof(Strings), "ItoS64Typed");
        }

        /// <summary>A zero-terminated string of the runtime.</summary>
        public static string Text(byte* s)
        {
            int n = 0;
            while (s[n] != 0) n++;
            return new string((sbyte*)s, 0, n);
        }

        // Eclr.Helper.StrCmp(byte* string1, byte* string2)
        static bool StrCmp(ref int __result, byte* string1, byte* string2)
        {
            while (*string1 != 0 && *string1 == *string2) { string1++; string2++; }
            __result = *string1 - *string2;
            return false;
        }

        // Eclr.Helper.StrStr(byte* buffer, byte* search): the first occurrence, or null
        static bool StrStr(ref byte* __result, byte* buffer, byte* search)
        {
            int at = Text(buffer).IndexOf(Text(search), StringComparison.Ordinal);
            __result = at < 0 ? null : buffer + at;
            return false;
        }

        // Eclr.Helper.Move(void* dst, void* src, UInt32 size): a copy that may overlap
        static bool Move(void* dst, void* src, uint size)
        {
            byte* d = (byte*)dst, s = (byte*)src;
            if (d > s) for (uint i = size; i > 0; i--) d[i - 1] = s[i - 1];
            else for (uint i = 0; i < size; i++) d[i] = s[i];
            return false;
        }

        // Eclr.Helper.StoF2(byte* buffer, Boolean* bConversionPerformed)
        static bool StoF2(ref float __result, byte* buffer, bool* bConversionPerformed)
        {
            double value = 0;
            *bConversionPerformed = double.TryParse(Text(buffer).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            __result = (float)value;
            return false;
        }

        // Eclr.Helper.StoD2(byte* buffer, Boolean* bConversionPerformed)
        static bool StoD2(ref double __result, byte* buffer, bool* bConversionPerformed)
        {
            double value = 0;
            *bConversionPerformed = double.TryParse(Text(buffer).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
            __result = value;
            return false;
        }

        // Eclr.Helper.ItoS(byte* buffer, byte* format, Int32/Int64 value[, UInt16 type]): the value
        // in the format's one %-conversion; the type code (Eclr.TypeCode) gives the width of u, x, X, o
        static bool ItoS32(byte* buffer, byte* format, int value) { Put(buffer, Printf(Text(format), value, 32)); return false; }
        static bool ItoS64(byte* buffer, byte* format, long value) { Put(buffer, Printf(Text(format), value, 64)); return false; }
        static bool ItoS32Typed(byte* buffer, byte* format, int value, ushort type) { Put(buffer, Printf(Text(format), value, Bits(type))); return false; }
        static bool ItoS64Typed(byte* buffer, byte* format, long value, ushort type) { Put(buffer, Printf(Text(format), value, Bits(type))); return false; }

        // Eclr.Helper.FtoS(byte* buffer, byte* format, Single value) and DtoS(..., Double value)
        static bool FtoS(byte* buffer, byte* format, float value) { Put(buffer, Printf(Text(format), value, 0)); return false; }
        static bool DtoS(byte* buffer, byte* format, double value) { Put(buffer, Printf(Text(format), value, 0)); return false; }

        static int Bits(ushort type)
        {
            switch ((Eclr.TypeCode)type)
            {
                case Eclr.TypeCode.SByte: case Eclr.TypeCode.Byte: return 8;
                case Eclr.TypeCode.Int16: case Eclr.TypeCode.UInt16: return 16;
                case Eclr.TypeCode.Int64: case Eclr.TypeCode.UInt64: return 64;
                default: return 32;
            }
        }

        static void Put(byte* buffer, string text)
        {
            for (int i = 0; i < text.Length; i++) buffer[i] = (byte)text[i];
            buffer[text.Length] = 0;
        }

        /// <summary>C printf of one value: %[-+ 0#][width][.precision][h|l|ll|L](d|i|u|o|x|X|c|e|E|f|g|G), %%.</summary>
        static string Printf(string format, object value, int bits)
        {
            return Printf(format, new[] { value }, bits);
        }

        /// <summary>C printf of values in the order of the conversions; the last serves the conversions beyond them.</summary>
        static string Printf(string format, object[] values, int bits)
        {
            var text = new System.Text.StringBuilder();
            int next = 0;
            for (int i = 0; i < format.Length; i++)
            {
                if (format[i] != '%') { text.Append(format[i]); continue; }
                if (i + 1 < format.Length && format[i + 1] == '%') { text.Append('%'); i++; continue; }
                string flags = "";
                while (++i < format.Length && "-+ 0#".IndexOf(format[i]) >= 0) flags += format[i];
                int width = 0, precision = -1;
                while (i < format.Length && char.IsDigit(format[i])) width = width * 10 + format[i++] - '0';
                if (i < format.Length && format[i] == '.') { precision = 0; while (++i < format.Length && char.IsDigit(format[i])) precision = precision * 10 + format[i] - '0'; }
                while (i < format.Length && "hlL".IndexOf(format[i]) >= 0) i++;
                if (i >= format.Length) break;
                // The precision reaches only the real conversions here and the integer ones drop
                // it, unlike C printf, where %.3d gives at least three digits, so 7 comes out as
                // 007.
                string digits = Convert(format[i], values[Math.Min(next++, values.Length - 1)], bits, precision, flags);
                // The # flag counts only for g and G here, while C printf also makes it put 0x
                // before x, 0X before X and a leading 0 before o.
                bool left = flags.Contains("-"), zero = flags.Contains("0") && !left && "cs".IndexOf(format[i]) < 0;
                if (zero && digits.Length < width)
                {
                    int sign = digits.StartsWith("-") || digits.StartsWith("+") || digits.StartsWith(" ") ? 1 : 0;
                    digits = digits.Substring(0, sign) + new string('0', width - digits.Length) + digits.Substring(sign);
                }
                text.Append(left ? digits.PadRight(width) : digits.PadLeft(width));
            }
            return text.ToString();
        }

        static string Convert(char conversion, object value, int bits, int precision, string flags)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            bool real = value is float || value is double;
            double d = System.Convert.ToDouble(value, c);
            long l = real ? (long)d : System.Convert.ToInt64(value, c);
            ulong u = bits >= 64 ? (ulong)l : (ulong)l & ((1UL << bits) - 1);
            string sign = flags.Contains("+") ? "+" : flags.Contains(" ") ? " " : "";
            switch (conversion)
            {
                case 'd': case 'i': return (l < 0 ? "-" : sign) + (l < 0 ? ((ulong)(-(l + 1)) + 1).ToString(c) : l.ToString(c));
                case 'u': return u.ToString(c);
                case 'o': return System.Convert.ToString((long)u, 8);
                case 'x': return u.ToString("x", c);
                case 'X': return u.ToString("X", c);
                case 'c': return ((char)(byte)l).ToString();
                case 'f': case 'F': return (d < 0 ? "" : sign) + d.ToString("F" + (precision < 0 ? 6 : precision), c);
                case 'e': case 'E': return (d < 0 ? "" : sign) + Exponent(d, precision < 0 ? 6 : precision, conversion);
                case 'g': case 'G':
                    int p = precision < 0 ? 6 : precision == 0 ? 1 : precision;
                    int exp = d == 0 ? 0 : (int)Math.Floor(Math.Log10(Math.Abs(d)));
                    string g = exp < -4 || exp >= p ? Exponent(d, p - 1, conversion == 'g' ? 'e' : 'E') : d.ToString("F" + Math.Max(p - 1 - exp, 0), c);
                    if (!flags.Contains("#") && g.Contains("."))
                    {
                        int e = g.IndexOfAny(new[] { 'e', 'E' });
                        string mantissa = (e < 0 ? g : g.Substring(0, e)).TrimEnd('0').TrimEnd('.');
                        g = mantissa + (e < 0 ? "" : g.Substring(e));
                    }
                    return (d < 0 ? "" : sign) + g;
                // Any other conversion letter comes out as the letter itself, so %s writes a plain
                // s where C printf would print a string argument.
                default: return conversion.ToString();
            }
        }

        /// <summary>d.dddE+xx, with at least two exponent digits as C writes it.</summary>
        static string Exponent(double d, int precision, char e)
        {
            int exp = d == 0 ? 0 : (int)Math.Floor(Math.Log10(Math.Abs(d)));
            double mantissa = d / Math.Pow(10, exp);
            string m = mantissa.ToString("F" + precision, CultureInfo.InvariantCulture);
            if (m.TrimStart('-').StartsWith("10")) { exp++; m = (d / Math.Pow(10, exp)).ToString("F" + precision, CultureInfo.InvariantCulture); }
            return m + e + (exp < 0 ? "-" : "+") + Math.Abs(exp).ToString("00", CultureInfo.InvariantCulture);
        }

        // Eclr.Helper.DTNow(ref System.DateTime dateTime): the controller's clock
        static bool DTNow(ref DateTime dateTime)
        {
            dateTime = DateTime.Now;
            return false;
        }

        // Eclr.Helper.DTtoS(byte* buffer, byte* format, ref System.DateTime dateTime): year, month,
        // day, hour, minute, second and millisecond in the format's conversions
        static bool DTtoS(byte* buffer, byte* format, ref DateTime dateTime)
        {
            Put(buffer, Printf(Text(format), new object[] { dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond }, 32));
            return false;
        }
    }
}
