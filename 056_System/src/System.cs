/*
 * Supplies string comparers as shared static instances, and every one is an OrdinalComparer, so
 * even the culture-named properties compare ordinally. The object overloads of Compare, Equals and
 * GetHashCode settle identity and null first, send string pairs to the abstract string overloads,
 * and otherwise fall back to IComparable or the object's own Equals and GetHashCode.
 */
using System.Collections;

namespace System {
	public abstract class StringComparer : System.Collections.Generic.IComparer<string>, System.Collections.Generic.IEqualityComparer<string>, System.Collections.IComparer, System.Collections.IEqualityComparer {
        /// <summary>
        /// Each field holds its own instance; the invariant ones are ordinal comparers with the
        /// matching case flag, and CurrentCulture shares the ordinal instance.
        /// </summary>
        private static StringComparer invariantCultureIgnoreCase = new OrdinalComparer(true);
        private static StringComparer invariantCulture = new OrdinalComparer(false);
        private static StringComparer ordinalIgnoreCase = new OrdinalComparer(true);
        private static StringComparer ordinal = new OrdinalComparer(false);

        public static StringComparer CurrentCulture
        {
            get
            {
                return StringComparer.ordinal;
            }
        }

        public static StringComparer CurrentCultureIgnoreCase
        {
            get
            {
                return StringComparer.ordinalIgnoreCase;
            }
        }

        public static StringComparer InvariantCulture
        {
            get
            {
                return StringComparer.invariantCulture;
            }
        }

        public static StringComparer InvariantCultureIgnoreCase
        {
            get
            {
                return StringComparer.invariantCultureIgnoreCase;
            }
        }

        public static StringComparer Ordinal
        {
            get
            {
                return StringComparer.ordinal;
            }
        }

        public static StringComparer OrdinalIgnoreCase
        {
            get
            {
                return StringComparer.ordinalIgnoreCase;
            }
        }

        protected internal StringComparer()
        {
        }

        public int Compare(object x, object y)
        {
            // Reference-equal arguments, including two nulls, compare as 0, and null sorts first,
            // so Compare(null, "a") is -1.
            if (x == y)
            {
                return 0;
            }
            if (x == null)
            {
                return -1;
            }
            if (y == null)
            {
                return 1;
            }
            string left;
            string right;
            if (((left = x as string) != null) && ((right = y as string) != null))
            {
                return this.Compare(left, right);
            }
            // When not both are strings, x decides through IComparable, and an x that does not
            // implement it throws ArgumentException.
            IComparable comparable = x as IComparable;
            if (comparable == null)
            {
                throw new ArgumentException();
            }
            return comparable.CompareTo(y);
        }

        public abstract int Compare(string x, string y);
        public bool Equals(object x, object y)
        {
            // Two nulls are equal through the identity check, while exactly one null is unequal;
            // non-string pairs use x's own Equals.
            if (x == y)
            {
                return true;
            }
            if ((x == null) || (y == null))
            {
                return false;
            }
            string left;
            string right;
            if (((left = x as string) != null) && ((right = y as string) != null))
            {
                return this.Equals(left, right);
            }
            return x.Equals(y);
        }

        public abstract bool Equals(string x, string y);
        public int GetHashCode(object obj)
        {
            // Null has no hash here and throws, unlike Equals, which accepts null.
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            string str = obj as string;
            if (str != null)
            {
                return this.GetHashCode(str);
            }
            return obj.GetHashCode();
        }

        public abstract int GetHashCode(string obj);
	}

	/// <summary>
	/// The ignoreCase flag picks between the ordinal and ordinal-ignore-case comparison and the
	/// matching hash.
	/// </summary>
	internal sealed class OrdinalComparer : StringComparer {
		readonly bool ignoreCase;

		internal OrdinalComparer(bool ignoreCase)
		{
			this.ignoreCase = ignoreCase;
		}

        public override int Compare(string x, string y)
        {
            return string.Compare(x, y, this.ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
        }

        public override int GetHashCode(string s)
        {
            if (s == null)
            {
                throw new ArgumentNullException("s");
            }
            // When case is ignored, the hash is case-insensitive too, matching the comparison mode
            // chosen for Compare.
            if (this.ignoreCase)
            {
                return s.GetCaseInsensitiveHashCode();
            }
            return s.GetHashCode();
        }
	}
}
