/*
 * Holds the symbols, separators, digit counts, group sizes and pattern numbers for plain numbers,
 * currency and percent values, and hands itself out through IFormatProvider.GetFormat. Fields
 * start from the initializers below. Each setter throws InvalidOperationException when
 * m_bIsReadOnly is true, and then validates nulls and ranges before storing. InvariantInfo builds
 * a read-only instance through the bool constructor, Clone goes through the copy constructor, and
 * GetInstance resolves any provider by asking GetFormat, falling back to the current culture's
 * instance.
 */
using System;

namespace System.Globalization
{
    public class NumberFormatInfo : IFormatProvider, ICloneable
    {
        /// <summary>
        /// The four pattern fields above default to 0, which is the lowest value their setters
        /// accept.
        /// </summary>
        int  m_iCurrNegativePattern = 0;
        int  m_iCurrPositivePattern = 0;
        /// <summary>
        /// Internal, so only the bool constructor, the copy constructor and other assembly code
        /// change it. Every setter here tests it first.
        /// </summary>
        internal bool m_bIsReadOnly = false;
        int  m_iPercentNegativePattern = 0;
        int  m_iPercentPositivePattern = 0;
        private int  m_iCurrDecDigits    = 2;
        private string m_strCurrDecSeparator   = ".";
        private string m_strCurrGroupSeparator = ",";
        /// <summary>
        /// A single group size of 3 means the integer digits are grouped in threes.
        /// </summary>
        private int[] m_arCurrGroupSizes = { 3 };
        private String m_strCurrSymbol = "\x00a4"; // Unicode for generic currency sign
        /// <summary>
        /// The DigitSubstitution setter accepts only None, so this value never changes through the
        /// public API.
        /// </summary>
        private DigitShapes m_DigitSubst = DigitShapes.None;
        private String m_strNaNSymbol = "NaN";
        /// <summary>
        /// Cannot be replaced through NativeDigits, whose setter always throws.
        /// </summary>
        private String[] m_arNativeDigits = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
        private String m_strNegativeInfinitySymbol = "-Infinity";
        private String m_strPositiveInfinitySymbol = "Infinity";
        private String m_strNegativeSign = "-";
        private int  m_iNumberDecDigits = 2;
        private String m_strNumberDecSeparator   = ".";
        private String m_strNumberGroupSeparator = ",";
        private int[] m_arNumberGroupSizes = { 3 };
        /// <summary>
        /// Unlike the other negative patterns, this one defaults to 1.
        /// </summary>
        private int  m_iNumberNegativePattern = 1;
        private int  m_iPercentDecDigits = 2;
        private String m_strPercentDecSeparator   = ".";
        private String m_strPercentGroupSeparator = ",";
        private int[] m_arPercentGroupSizes = { 3 };
        private String m_strPerMilleSymbol = "‰";
        private String m_strPercentSymbol = "%";
        private String m_strPositiveSign = "+";

        /// <summary>
        /// Leaves every field at its initializer value, and the instance is writable.
        /// </summary>
        public NumberFormatInfo()
        {
        }

        /// <summary>
        /// Sets only the read-only flag, so every other field keeps its initializer default.
        /// InvariantInfo uses this constructor with true.
        /// </summary>
        internal NumberFormatInfo(bool bIsReadOnly)
        {
            m_bIsReadOnly = bIsReadOnly;
        }

        /// <summary>
        /// Copies every field of arg, and Clone relies on it. arg must be non-null, or the first
        /// field read throws NullReferenceException.
        /// </summary>
        internal NumberFormatInfo(NumberFormatInfo arg)
        {
            m_iCurrDecDigits       = arg.m_iCurrDecDigits;
            m_strCurrDecSeparator     = arg.m_strCurrDecSeparator;
            m_strCurrGroupSeparator   = arg.m_strCurrGroupSeparator;
            m_arCurrGroupSizes        = arg.m_arCurrGroupSizes;
            m_iCurrNegativePattern = arg.m_iCurrNegativePattern;
            m_iCurrPositivePattern = arg.m_iCurrPositivePattern;
            m_strCurrSymbol = arg.m_strCurrSymbol;
            // The read-only flag is copied too, so the copy is read-only exactly when arg is. For
            // example, cloning InvariantInfo gives another read-only instance.
            m_bIsReadOnly = arg.m_bIsReadOnly;
            m_DigitSubst = arg.m_DigitSubst;
            m_strNaNSymbol = arg.m_strNaNSymbol;
            // These two arrays are cloned, so later element changes in arg's NativeDigits or
            // NumberGroupSizes do not reach this copy.
            m_arNativeDigits = (String[])arg.m_arNativeDigits.Clone();
            m_strNegativeInfinitySymbol = arg.m_strNegativeInfinitySymbol;
            m_strPositiveInfinitySymbol = arg.m_strPositiveInfinitySymbol;
            m_strNegativeSign = arg.m_strNegativeSign;
            m_iNumberDecDigits       = arg.m_iNumberDecDigits;
            m_strNumberDecSeparator     = arg.m_strNumberDecSeparator;
            m_strNumberGroupSeparator   = arg.m_strNumberGroupSeparator;
            m_arNumberGroupSizes        = (int[])arg.m_arNumberGroupSizes.Clone();
            m_iNumberNegativePattern = arg.m_iNumberNegativePattern;
            m_iPercentDecDigits       = arg.m_iPercentDecDigits;
            m_strPercentDecSeparator     = arg.m_strPercentDecSeparator;
            m_strPercentGroupSeparator   = arg.m_strPercentGroupSeparator;
            m_arPercentGroupSizes        = arg.m_arPercentGroupSizes;
            m_iPercentNegativePattern = arg.m_iPercentNegativePattern;
            m_iPercentPositivePattern = arg.m_iPercentPositivePattern;
            m_strPerMilleSymbol = arg.m_strPerMilleSymbol;
            m_strPercentSymbol = arg.m_strPercentSymbol;
            m_strPositiveSign = arg.m_strPositiveSign;
        }

        public int CurrencyDecimalDigits
        {           
            set {
                //
                // Note: This setter limits the max length of digits to 99.
                //
                if (m_bIsReadOnly) throw new InvalidOperationException();
                // Checked only after the read-only test, so a read-only instance reports
                // InvalidOperationException even when the value is out of range.
                if (value<0 || value>99) throw new ArgumentOutOfRangeException();
                m_iCurrDecDigits = value;
            }

            get {
                return (m_iCurrDecDigits);
            }                        
        }

        public String CurrencyDecimalSeparator
        {
            // There is no setter, so the separator keeps the value it was constructed or copied
            // with.
            get {
                return (m_strCurrDecSeparator);
            }
        }

        public String CurrencyGroupSeparator
        {
            set {                
                if (m_bIsReadOnly) throw new InvalidOperationException();
                if (value == null) throw new ArgumentNullException();
                m_strCurrGroupSeparator = value;
            }
            get { 
                return (m_strCurrGroupSeparator); 
            }
        }

        public int[] CurrencyGroupSizes
        {            
            set {
                if (m_bIsReadOnly) throw new InvalidOperationException();
                if (value == null) throw new ArgumentNullException();

                // Each size must be 0 to 9, and 0 may appear only as the last entry. For example,
                // {3, 2} and {3, 0} pass, {0, 3} and {10} throw ArgumentException, and an empty
                // array passes because the loop never runs.
                for (int i=0; i < value.Length; i++)
                {
                    if (value[i] < 0 || value[i] > 9) throw new ArgumentException();
                    if (value[i] == 0 && (i != value.Length-1)) throw new ArgumentException();
                }                            
                
                // Stores the caller's array without copying it, and the getter returns that same
                // array.
                m_arCurrGroupSizes = value;
            }

            get {
                return (m_arCurrGroupSizes);
            }            
        }

        public int CurrencyNegativePattern
        {
            set {                                    
                if (m_bIsReadOnly) throw new InvalidOperationException();
                // Accepts 0 to 15.
                if (value<0 || value>15) throw new ArgumentOutOfRangeException();
                m_iCurrNegativePattern = value;
            }
            get {
                return (m_iCurrNegativePattern);
            }
        }

        public int CurrencyPositivePattern
        {
            set {
                if (m_bIsReadOnly) throw new InvalidOperationException();
                // Accepts only 0 to 3, a narrower range than the negative pattern allows.
                if (value<0 || value>3) throw new ArgumentOutOfRangeException();
                m_iCurrPositivePattern = value;
            }
            get {
                return (m_iCurrPositivePattern);
            }
        }

        public String CurrencySymbol
        {
            set {                
                if (m_bIsReadOnly) throw new InvalidOperationException();
                if (value == null) throw new ArgumentNullException();
                m_strCurrSymbol = value;
            }

            get {
                return (m_strCurrSymbol);
            }
        }

        public DigitShapes DigitSubstitution
        {
            set {
                if (m_bIsReadOnly) throw new InvalidOperationException();                
                // Any value other than None throws NotSupportedException, but only after the
                // read-only check.
                if (value != DigitShapes.None) throw new NotSupportedException();
                m_DigitSubst = value;
            }
            
            get {
                return (m_DigitSubst);
            }
        }

        public bool IsReadOnly
        {
            get {
                return (m_bIsReadOnly);
            }
        }

        public String NaNSymbol
        {
            set {
                if (m_bIsReadOnly) throw new InvalidOperationException();
                if (value == null) throw new ArgumentNullException();
                m_strNaNSymbol = value;
            }
            
            get {
                return (m_strNaNSymbol);
            }
        }	

        public String[] NativeDigits {
            set { 
                // Throws on every call, whether or not the instance is read-only.
                throw new NotSupportedException();
            }

            get { 
                return (m_arNativeDigits);
            }
        }

        public String NegativeInfinitySymbol
        {
            set {
                if (m_bIsReadOnly) throw new InvalidOperationException();
                if (value == null) throw new ArgumentNullException();
                m_strNegativeInfinitySymbol = value;
            }

            get {
                return (m_strNegativeInfinitySymbol);
            }
        }

        public String NegativeSign
        {
            set {
                if (m_bIsReadOnly) throw new InvalidOperationException();
                if (value == null) throw new ArgumentNullException();
                m_strNegativeSign = value;
            }

            get {
                return (m_strNegativeSign);                                   
            }
        }

        public int NumberDecimalDigits
        {
            set {
                //
                // Note: This setter limits the max length of digits to 99.
                //
                if (m_bIsReadOnly) throw new InvalidOperationException();
                // Accepts the same 0 to 99 range as the currency setter, with the read-only test
                // running first.
                if (value<0 || value>99) throw new ArgumentOutOfRangeException();
                m_iNumberDecDigits = value;
            }

            get {
                return (m_iNumberDecDigits);
            }
        }

        public String NumberDecimalSeparator
        {
            // There is no setter, so this stays at the value set by the initializer or copied from
            // another instance.
            get {
                return (m_strNumberDecSeparator);
            }
        }

        public String NumberGroupSeparator
        {
            set {
                if (m_bIsReadOnly) throw new InvalidOperationException();
                if (value == null) throw new ArgumentNullException();
                m_strNumberGroupSeparator = value;
            }
            get { 
                return (m_strNumberGroupSeparator); 
            }
        }

        public int[] NumberGroupSizes
        {
            set {
                if (m_bIsReadOnly) throw new InvalidOperationException();
                if (value == null) throw new ArgumentNullException();

                // The same size rules apply as for CurrencyGroupSizes: each entry 0 to 9, and zero
                // only in the last position.
                for (int i=0; i < value.Length; i++)
                {
                    if (value[i] < 0 || value[i] > 9) throw new ArgumentException();
                    if (value[i] == 0 && (i != value.Length-1)) throw new ArgumentException();
                }                                    

                m_arNumberGroupSizes = value;
            }

            get {
                return (m_arNumberGroupSizes);
            }            
        }

        public int NumberNegativePattern
        {
            set {
                if (m_bIsReadOnly) throw new InvalidOperationException();
                // Accepts 0 to 15, while the field's own default is 1.
                if (value<0 || value>15) throw new ArgumentOutOfRangeException();
                m_iNumberNegativePattern = value;
            }

            get {
                return (m_iNumberNegativePattern);                
            }
        }

        public int PercentDecimalDigits
        {
            set {
                //
                // Note: This setter limits the max length of digits to 99.
                //
                if (m_bIsReadOnly) throw new InvalidOperationException();
                if (value<0 || value>99) throw new ArgumentOutOfRangeException();
                m_iPercentDecDigits = value;
            }
            get {
                return (m_iPercentDecDigits);
            }
        }

        public String PercentDecimalSeparator
        {
            // Read-only like the other decimal separators, with no setter in this class.
            get {
                return (m_strPercentDecSeparator);
            }
        }

        public String PercentGroupSeparator
        {
            set {
                if (m_bIsReadOnly) throw new InvalidOperationException();
                if (value == null) throw new ArgumentNullException();
                m_strPercentGroupSeparator = value;
            }
            get { 
                return (m_strPercentGroupSeparator); 
            }
        }

        public int[] PercentGroupSizes
        {
            set {
                if (m_bIsReadOnly) throw new InvalidOperationException();
                if (value == null) throw new ArgumentNullException();

                // The same validation as the other group-size setters; for example, {3, 0} passes
                // and {0} passes as a single last entry.
                for (int i=0; i < value.Length; i++)
                {
                    if (value[i] < 0 || value[i] > 9) throw new ArgumentException();
                    if (value[i] == 0 && (i != value.Length-1)) throw new ArgumentException();
                }                    

                m_arPercentGroupSizes = value;
            }

            get {
                return (m_arPercentGroupSizes);
            }
        }

        public int PercentNegativePattern
        {
            set {
                if (m_bIsReadOnly) throw new InvalidOperationException();
                if (value<0 || value>15) throw new ArgumentOutOfRangeException();
                m_iPercentNegativePattern = value;
            }

            get {
                return (m_iPercentNegativePattern);
            }
        }

        public int PercentPositivePattern
        {
            set {
                if (m_bIsReadOnly) throw new InvalidOperationException();
                // Accepts 0 to 15, unlike CurrencyPositivePattern, which stops at 3.
                if (value<0 || value>15) throw new ArgumentOutOfRangeException();
                m_iPercentPositivePattern = value;
            }
            get {
                return (m_iPercentPositivePattern);
            }
        }

        public String PercentSymbol
        {
            set {
                if (m_bIsReadOnly) throw new InvalidOperationException();
                if (value == null) throw new ArgumentNullException();
                m_strPercentSymbol = value;
            }

            get {
                return (m_strPercentSymbol);
            }
        }

        public String PerMilleSymbol
        {
            set {                
                if (m_bIsReadOnly) throw new InvalidOperationException();
                if (value == null) throw new ArgumentNullException();
                m_strPerMilleSymbol = value;
            }

            get {
                return (m_strPerMilleSymbol);
            }
        }

        public String PositiveInfinitySymbol
        {
            set {                
                if (m_bIsReadOnly) throw new InvalidOperationException();
                if (value == null) throw new ArgumentNullException();
                m_strPositiveInfinitySymbol = value;
            }

            get {
                return (m_strPositiveInfinitySymbol);
            }
        }	

        public String PositiveSign
        {
            set {                
                if (m_bIsReadOnly) throw new InvalidOperationException();
                if (value == null) throw new ArgumentNullException();
                m_strPositiveSign = value;
            }

            get {
                return (m_strPositiveSign);
            }
        }		

        //////////////////////////////////////////////////////////////////////
        //
        // CurrentInfo
        //
        // Returns the number format of the current culture.
        //
        //////////////////////////////////////////////////////////////////////
        public static NumberFormatInfo CurrentInfo
        {
            get
            {
                // Reads CultureInfo.CurrentCulture on each access, so the result follows whatever
                // culture is current at the moment of the call.
                return (CultureInfo.CurrentCulture.NumberFormat);
            }
        }

        //////////////////////////////////////////////////////////////////////
        //
        // Get a read-only instance which is invariant.
        //
        //////////////////////////////////////////////////////////////////////
        public static NumberFormatInfo InvariantInfo
        {
            get
            {
                // Each call builds a new read-only instance with default values, so every setter
                // on the result throws InvalidOperationException.
                return (new NumberFormatInfo(true));
            }
        }

        //
        // Get the appropriate object to handle IFormatProvider.
        //
        public Object GetFormat(Type formatType)
        {
            Object objRet = null;
            // Only an exact match with typeof(NumberFormatInfo) returns this instance; any other
            // requested type gets null.
            if (formatType == typeof(NumberFormatInfo))
            {
                objRet = this;
            }
            return (objRet);
        }

        //////////////////////////////////////////////////////////////////////
        //
        // Create a copy of the object.
        //
        //////////////////////////////////////////////////////////////////////
        public Object Clone()
        {
            // Goes through the copy constructor, so the result keeps this instance's read-only
            // flag.
            return (new NumberFormatInfo(this));
        }

        //////////////////////////////////////////////////////////////////////
        //
        // GetInstance
        //
        // Convert an IFormatProvider into a NumberFormatInfo by asking
        // GetFormat for the appropriate info.
        //
        //////////////////////////////////////////////////////////////////////
        internal static NumberFormatInfo GetInstance(IFormatProvider formatProvider)
        {
            if (formatProvider != null)
            {
                // The cast throws InvalidCastException if a provider answers this request with an
                // object of another type.
                NumberFormatInfo temp = (NumberFormatInfo)(formatProvider.GetFormat(typeof(NumberFormatInfo)));
                // A null answer falls through to the current culture. For example, passing a
                // DateTimeFormatInfo returns null here, so CurrentInfo is used.
                if (temp != null)
                    return (temp);
            }

            //
            // Default to current culture's number format info.
            //
            return (NumberFormatInfo.CurrentInfo);
        }
    }
}
