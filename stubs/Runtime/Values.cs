// Stand-in for the controller runtime's data handling: reads IEC literals (TRUE, T#500ms, 16#FF,
// DINT#5, 1.5) into the values of a block's variables and prints them back in IEC form.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Iec61131Lib;

namespace Runtime
{
    public static class Values
    {
        static readonly Dictionary<string, Type> iecTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
        {
            { "BOOL", typeof(bool) }, { "SINT", typeof(sbyte) }, { "INT", typeof(short) }, { "DINT", typeof(int) },
            { "LINT", typeof(long) }, { "USINT", typeof(byte) }, { "UINT", typeof(ushort) }, { "UDINT", typeof(uint) },
            { "ULINT", typeof(ulong) }, { "BYTE", typeof(byte) }, { "WORD", typeof(ushort) }, { "DWORD", typeof(uint) },
            { "LWORD", typeof(ulong) }, { "REAL", typeof(float) }, { "LREAL", typeof(double) }, { "TIME", typeof(uint) },
            { "T", typeof(uint) },
        };

        /// <summary>The type a literal names (DINT#5, T#1s) or shows (TRUE, 1.5, 7).</summary>
        public static Type TypeOfLiteral(string text, out string iecType)
        {
            int hash = text.IndexOf('#');
            Type t;
            if (hash > 0 && iecTypes.TryGetValue(text.Substring(0, hash), out t))
            {
                iecType = text.Substring(0, hash).ToUpperInvariant();
                if (iecType == "T") iecType = "TIME";
                return t;
            }
            if (text.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || text.Equals("FALSE", StringComparison.OrdinalIgnoreCase))
            { iecType = "BOOL"; return typeof(bool); }
            if (text.Contains(".") || text.Contains("E") || text.Contains("e"))
            { iecType = "REAL"; return typeof(float); }
            iecType = "DINT";
            return typeof(int);
        }

        /// <summary>Reads a literal as a value of the given type; TIME literals give milliseconds.</summary>
        public static object Parse(string text, Type type)
        {
            string iecType;
            TypeOfLiteral(text, out iecType);
            int hash = text.IndexOf('#');
            if (hash > 0 && iecTypes.ContainsKey(text.Substring(0, hash)))
                text = text.Substring(hash + 1);
            text = text.Replace("_", "");
            if (type == typeof(bool))
            {
                if (text.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || text == "1") return true;
                if (text.Equals("FALSE", StringComparison.OrdinalIgnoreCase) || text == "0") return false;
                throw new FormatException("not a BOOL: " + text);
            }
            if (type == typeof(float) || type == typeof(double))
                return Convert.ChangeType(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
            if (iecType == "TIME")
                return Convert.ChangeType(Milliseconds(text), type, CultureInfo.InvariantCulture);
            if (type.IsEnum)
                return Enum.Parse(type, text, true);
            int radix = text.IndexOf('#');
            if (radix > 0)
            {
                ulong v = Convert.ToUInt64(text.Substring(radix + 1), int.Parse(text.Substring(0, radix), CultureInfo.InvariantCulture));
                return Convert.ChangeType(unchecked(Type.GetTypeCode(type) == TypeCode.Int64 ? (object)(long)v : v), type, CultureInfo.InvariantCulture);
            }
            return Convert.ChangeType(decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
        }

        /// <summary>1h2m3s4ms, 1.5s, 500ms or a plain number of milliseconds.</summary>
        static long Milliseconds(string text)
        {
            double total = 0;
            string s = text.ToLowerInvariant();
            int i = 0;
            while (i < s.Length)
            {
                int start = i;
                while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                double n = double.Parse(s.Substring(start, i - start), CultureInfo.InvariantCulture);
                string unit = "ms";
                if (i < s.Length)
                {
                    if (s.Substring(i).StartsWith("ms")) { unit = "ms"; i += 2; }
                    else { unit = s.Substring(i, 1); i++; }
                }
                switch (unit)
                {
                    case "d": total += n * 86400000; break;
                    case "h": total += n * 3600000; break;
                    case "m": total += n * 60000; break;
                    case "s": total += n * 1000; break;
                    case "ms": total += n; break;
                    default: throw new FormatException("not a TIME: " + text);
                }
            }
            return (long)Math.Round(total);
        }

        /// <summary>A value in IEC form: TRUE, T#500ms, 1.5, 42.</summary>
        public static string Format(object value, string iecType)
        {
            if (value is bool) return (bool)value ? "TRUE" : "FALSE";
            if (value is string) return "'" + value + "'";
            if (string.Equals(iecType, "TIME", StringComparison.OrdinalIgnoreCase)) return "T#" + Convert.ToUInt64(value) + "ms";
            if (value is float) return ((float)value).ToString("R", CultureInfo.InvariantCulture);
            if (value is double) return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>Memory the runtime owns for a variable passed by reference, zeroed.</summary>
        public static IntPtr NewSlot(Type type)
        {
            int size = type == typeof(bool) ? 1 : Marshal.SizeOf(type);
            IntPtr p = Marshal.AllocHGlobal(size);
            for (int i = 0; i < size; i++) Marshal.WriteByte(p, i, 0);
            return p;
        }

        public static void WriteSlot(IntPtr p, object value)
        {
            if (value is bool) Marshal.WriteByte(p, (bool)value ? (byte)1 : (byte)0);
            else Marshal.StructureToPtr(value, p, false);
        }

        public static object ReadSlot(IntPtr p, Type type)
        {
            return type == typeof(bool) ? Marshal.ReadByte(p) != 0 : Marshal.PtrToStructure(p, type);
        }

        /// <summary>A STRING variable: the IecStringEx head, room for the characters and the terminating zero.</summary>
        public static unsafe IntPtr NewString(int capacity, string text)
        {
            IntPtr p = Marshal.AllocHGlobal(sizeof(IecStringEx) + capacity + 1);
            WriteString(p, capacity, text);
            return p;
        }

        /// <summary>Writes a STRING variable of the given capacity; longer text is cut.</summary>
        public static unsafe void WriteString(IntPtr p, int capacity, string text)
        {
            IecStringEx* s = (IecStringEx*)p;
            int length = Math.Min(capacity, text.Length);
            s->maximumLength = (short)capacity;
            s->currentLength = (short)length;
            byte* chars = s->GetIecString();
            for (int i = 0; i < length; i++) chars[i] = (byte)text[i];
            chars[length] = 0;
        }

        public static unsafe string ReadString(IntPtr p)
        {
            IecStringEx* s = (IecStringEx*)p;
            byte* chars = s->GetIecString();
            var text = new char[Math.Max((int)s->currentLength, 0)];
            for (int i = 0; i < text.Length; i++) text[i] = (char)chars[i];
            return new string(text);
        }

        /// <summary>A structure holding a STRING(n) (IecString80 ...): its IecStringEx s at offset 0 and n + 1 bytes behind it.</summary>
        public static bool IsStringType(Type t)
        {
            FieldInfo s = t.IsValueType ? t.GetField("s") : null;
            return s != null && s.FieldType == typeof(IecStringEx);
        }

        public static unsafe int Capacity(Type stringType)
        {
            return Marshal.SizeOf(stringType) - sizeof(IecStringEx) - 1;
        }

        public static string Unquote(string literal)
        {
            return literal.Length >= 2 && literal[0] == '\'' && literal[literal.Length - 1] == '\'' ? literal.Substring(1, literal.Length - 2) : literal;
        }

        /// <summary>An ANY parameter: the value in memory the runtime owns, with its type handle.</summary>
        public static unsafe Any NewAny(object value, Type type)
        {
            int size = type == typeof(bool) ? 1 : Marshal.SizeOf(type);
            IntPtr p = Marshal.AllocHGlobal(size);
            for (int i = 0; i < size; i++) Marshal.WriteByte(p, i, 0);
            Any any = new Any((void*)p, (uint)size, Services.TypeHandle(type));
            if (value != null) WriteAny(any, value);
            return any;
        }

        public static unsafe void WriteAny(Any any, object value)
        {
            if (value is bool) *(byte*)any.pValue = (bool)value ? (byte)1 : (byte)0;
            else Marshal.StructureToPtr(value, (IntPtr)any.pValue, false);
        }

        public static unsafe object ReadAny(Any any, Type type)
        {
            if (type == typeof(bool)) return *(byte*)any.pValue != 0;
            return Marshal.PtrToStructure((IntPtr)any.pValue, type);
        }
    }
}
