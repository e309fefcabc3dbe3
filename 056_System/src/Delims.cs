namespace System {
    using System;
    using System.Globalization;
    using System.Runtime.Serialization.Formatters;
    using System.Runtime.Remoting;

    ///////////////////////////////////////////////////////////////////////////
    // Definitions for other types referenced during the bootstrap of the runtime.
    ///////////////////////////////////////////////////////////////////////////

    //// The Base64FormattingOptions enumeration is used to determine whether the ToBase64String
    //// methods insert line breaks every 76 characters or not.
    public enum Base64FormattingOptions {
        //// Indicates no line breaks. Identical to false.
        None = (int)0,
        //// Indicates to insert a line break every 76 characters. Identical to true.
        InsertLineBreaks = (int)1
    }

    internal enum CultureIDInternal {
        // These are for use by CultureInfo.cs.
        Culture_Invariant = 0x7F,

        /// <summary>
        /// A specific culture shares the low byte of its neutral culture. De is 0x0007 and DeDE is
        /// 0x0407.
        /// </summary>
        Culture_De    = 0x0007,
        Culture_DeDE  = 0x0407,

        /// <summary>
        /// En is 0x0009, and both EnUS (0x0409) and EnGB (0x0809) end in 09.
        /// </summary>
        Culture_En    = 0x0009,
        Culture_EnUS  = 0x0409,
        Culture_EnGB  = 0x0809,
    };

    //// The Comparison<T> is a delegate that is used to compare two objects.
    public delegate int Comparison<T>(T x, T y);

    // This delegate is used to convert one type instance to another type instance.
    public delegate TOutput Converter<TInput,TOutput>(TInput input);
}
