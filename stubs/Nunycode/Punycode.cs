// Stand-in for Nunycode (not served): Punycode (RFC 3492) for device names, label by label with the "xn--" prefix.
using System;
using System.Linq;
using System.Text;

namespace Nunycode
{
    public static class Punycode
    {
        private const int Base = 36, TMin = 1, TMax = 26, Skew = 38, Damp = 700, InitialBias = 72, InitialN = 128;
        private const string Prefix = "xn--";

        /// <summary>Encodes each label that holds non-ASCII characters as "xn--" + Punycode.</summary>
        public static string ToAscii(string text)
        {
            if (text == null) throw new ArgumentNullException(nameof(text));
            return string.Join(".", text.Split('.').Select(l => l.All(ch => ch < 0x80) ? l : Prefix + Encode(l)));
        }

        /// <summary>Decodes each label that starts with "xn--".</summary>
        public static string ToUnicode(string text)
        {
            if (text == null) throw new ArgumentNullException(nameof(text));
            return string.Join(".", text.Split('.').Select(l => l.StartsWith(Prefix, StringComparison.OrdinalIgnoreCase) ? Decode(l.Substring(Prefix.Length)) : l));
        }

        private static int Adapt(int delta, int numPoints, bool first)
        {
            delta = first ? delta / Damp : delta / 2;
            delta += delta / numPoints;
            int k = 0;
            for (; delta > ((Base - TMin) * TMax) / 2; k += Base) delta /= Base - TMin;
            return k + (Base - TMin + 1) * delta / (delta + Skew);
        }

        private static char Digit(int d) => (char)(d < 26 ? 'a' + d : '0' + d - 26);

        private static int DigitValue(char c)
        {
            if (c >= '0' && c <= '9') return c - '0' + 26;
            if (c >= 'a' && c <= 'z') return c - 'a';
            if (c >= 'A' && c <= 'Z') return c - 'A';
            throw new FormatException("bad Punycode digit '" + c + "'");
        }

        private static string Encode(string label)
        {
            int[] cps = Enumerable.Range(0, label.Length).Where(i => !char.IsLowSurrogate(label[i])).Select(i => char.ConvertToUtf32(label, i)).ToArray();
            var o = new StringBuilder();
            foreach (int c in cps) if (c < 0x80) o.Append((char)c);
            int b = o.Length, h = b, n = InitialN, bias = InitialBias, delta = 0;
            if (b > 0) o.Append('-');
            while (h < cps.Length)
            {
                int m = cps.Where(c => c >= n).Min();
                delta = checked(delta + (m - n) * (h + 1));
                n = m;
                foreach (int c in cps)
                {
                    if (c < n) delta = checked(delta + 1);
                    if (c != n) continue;
                    int q = delta;
                    for (int k = Base; ; k += Base)
                    {
                        int t = k <= bias ? TMin : k >= bias + TMax ? TMax : k - bias;
                        if (q < t) break;
                        o.Append(Digit(t + (q - t) % (Base - t)));
                        q = (q - t) / (Base - t);
                    }
                    o.Append(Digit(q));
                    bias = Adapt(delta, h + 1, h == b);
                    delta = 0;
                    h++;
                }
                delta++;
                n++;
            }
            return o.ToString();
        }

        private static string Decode(string input)
        {
            int n = InitialN, i = 0, bias = InitialBias;
            int last = input.LastIndexOf('-');
            var output = input.Substring(0, Math.Max(last, 0)).Select(c => (int)c).ToList();
            for (int pos = last > 0 ? last + 1 : 0; pos < input.Length;)
            {
                int oldi = i, w = 1;
                for (int k = Base; ; k += Base)
                {
                    if (pos >= input.Length) throw new FormatException("truncated Punycode");
                    int d = DigitValue(input[pos++]);
                    i = checked(i + d * w);
                    int t = k <= bias ? TMin : k >= bias + TMax ? TMax : k - bias;
                    if (d < t) break;
                    w = checked(w * (Base - t));
                }
                bias = Adapt(i - oldi, output.Count + 1, oldi == 0);
                n = checked(n + i / (output.Count + 1));
                i %= output.Count + 1;
                output.Insert(i++, n);
            }
            return string.Concat(output.Select(char.ConvertFromUtf32));
        }
    }
}
