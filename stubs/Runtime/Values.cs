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
        /// <summary>The length of a STRING the runtime lays out without a given one.</summary>
        public const int StringLength = 80;

        static readonly Dictionary<string, Type> iecTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
        {
            { "BOOL", typeof(bool) }, { "SINT", typeof(sbyte) }, { "INT", typeof(short) }, { "DINT", typeof(int) },
            { "LINT", typeof(long) }, { "USINT", typeof(byte) }, { "UINT", typeof(ushort) }, { "UDINT", typeof(uint) },
            { "ULINT", typeof(ulong) }, { "BYTE", typeof(byte) }, { "WORD", typeof(ushort) }, { "DWORD", typeof(uint) },
            { "LWORD", typeof(ulong) }, { "REAL", typeof(float) }, { "LREAL", typeof(double) }, { "TIME", typeof(uint) },
            { "T", typeof(uint) }, { "STRING", typeof(IecStringEx) },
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
            if (!text.Contains("#") && (text.Contains(".") || text.Contains("E") || text.Contains("e")))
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
                return Convert.ChangeType(unchecked(Type.GetTypeCode(type) == TypeCode.Int64 ? (long)v : v), type, CultureInfo.InvariantCulture);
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

        /// <summary>Makes an ANY variable of the kind a literal shows, in memory the runtime owns.</summary>
        public static unsafe Any NewAny(AnyType type)
        {
            IntPtr p = Marshal.AllocHGlobal(type.Size);
            for (int i = 0; i < type.Size; i++) Marshal.WriteByte(p, i, 0);
            if (type.Type == typeof(IecStringEx))
                for (int i = 0; i < Math.Max(type.Length, 1); i++) WriteString(p + i * type.ElementSize, StringLength, "");
            return new Any((void*)p, (uint)type.Size, Services.TypeHandle(type.Type, type.Length));
        }

        public static unsafe void WriteAny(Any any, AnyType type, string literal)
        {
            IntPtr p = (IntPtr)any.pValue;
            if (type.Length < 0) WriteElement(p, type, literal);
            else if (type.Items(literal) != null)
            {
                string[] values = type.Items(literal);
                for (int i = 0; i < values.Length; i++) WriteElement(p + i * type.ElementSize, type, values[i]);
            }
        }

        static void WriteElement(IntPtr p, AnyType type, string literal)
        {
            if (type.Type == typeof(IecStringEx)) WriteString(p, StringLength, Unquote(literal));
            else WriteSlot(p, Parse(literal, type.Type));
        }

        public static unsafe string FormatAny(Any any, AnyType type)
        {
            IntPtr p = (IntPtr)any.pValue;
            Func<int, string> element = i => Format(type.Type == typeof(IecStringEx) ? ReadString(p + i * type.ElementSize)
                : ReadSlot(p + i * type.ElementSize, type.Type), type.IecType);
            if (type.Length < 0) return element(0);
            var items = new string[type.Length];
            for (int i = 0; i < items.Length; i++) items[i] = element(i);
            return "[" + string.Join(",", items) + "]";
        }
    }

    /// <summary>
    /// What an ANY variable holds, read off its literal: an elementary value (DINT#5, 1.5), a
    /// STRING ('text'), or an array, BYTE[8] with eight zeros or BYTE[16#12;16#34] with its values.
    /// </summary>
    public class AnyType
    {
        public Type Type;
        public string IecType;
        public int Length = -1;

        public AnyType(string literal)
        {
            int open = literal.IndexOf('[');
            string iecType;
            if (literal.StartsWith("'")) { Type = typeof(IecStringEx); IecType = "STRING"; }
            else if (open > 0 && literal.EndsWith("]"))
            {
                Type = Values.TypeOfLiteral(literal.Substring(0, open) + "#0", out iecType);
                IecType = iecType;
                string[] values = Items(literal);
                Length = values != null ? values.Length : int.Parse(literal.Substring(open + 1, literal.Length - open - 2), CultureInfo.InvariantCulture);
            }
            else { Type = Values.TypeOfLiteral(literal, out iecType); IecType = iecType; }
        }

        /// <summary>The element values of an array literal, or null where it gives only a length.</summary>
        public string[] Items(string literal)
        {
            int open = literal.IndexOf('[');
            if (open < 0 || !literal.Contains(";")) return null;
            return literal.Substring(open + 1, literal.Length - open - 2).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public unsafe int ElementSize
        {
            get { return Type == typeof(bool) ? 1 : Type == typeof(IecStringEx) ? sizeof(IecStringEx) + Values.StringLength + 1 : Marshal.SizeOf(Type); }
        }

        public int Size { get { return ElementSize * Math.Max(Length, 1); } }
    }
}
