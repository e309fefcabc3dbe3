/*
 * Static console output helpers that reduce each argument form to a single string. The Write
 * overloads pass that string to EnvironmentInternal.ConsoleWrite, and the WriteLine overloads pass
 * it to EnvironmentInternal.ConsoleWriteLine.
 */
namespace System {
    using System;
    public static class Console {
        public static void Write(System.String s) {
            EnvironmentInternal.ConsoleWrite(s);
        }
        /// <summary>
        /// Formats with String.Format first, so a placeholder such as {0} is replaced by o's text.
        /// </summary>
        public static void Write(System.String format, System.Object o) {
            EnvironmentInternal.ConsoleWrite(System.String.Format(format, o));
        }
        /// <summary>
        /// Builds one string from every character in the array.
        /// </summary>
        public static void Write(System.Char[] buffer) {
            EnvironmentInternal.ConsoleWrite(new System.String(buffer));
        }
        /// <summary>
        /// A null value is written as an empty string instead of calling ToString on null; any
        /// other value uses its ToString.
        /// </summary>
        public static void Write(System.Object value) {
            if (value == null) {
                EnvironmentInternal.ConsoleWrite("");
                return;
            }
            EnvironmentInternal.ConsoleWrite(value.ToString());
        }
        /// <summary>
        /// The params array goes straight to String.Format, so {0}, {1} and so on index into args.
        /// </summary>
        public static void Write(System.String format, params System.Object[] args) {
            EnvironmentInternal.ConsoleWrite(System.String.Format(format, args));
        }
        /// <summary>
        /// Only the slice of count characters starting at index is written; the String constructor
        /// rejects a slice outside the buffer.
        /// </summary>
        public static void Write(System.Char[] buffer, System.Int32 index, System.Int32 count) {
            EnvironmentInternal.ConsoleWrite(new System.String(buffer, index, count));
        }
        public static void Write(System.String format, System.Object arg0, System.Object arg1) {
            EnvironmentInternal.ConsoleWrite(System.String.Format(format, arg0, arg1));
        }
        public static void Write(System.String format, System.Object arg0, System.Object arg1, System.Object arg2) {
            EnvironmentInternal.ConsoleWrite(System.String.Format(format, arg0, arg1, arg2));
        }
        /// <summary>
        /// Four arguments are packed into an array for String.Format's params overload.
        /// </summary>
        public static void Write(System.String format, System.Object arg0, System.Object arg1, System.Object arg2, System.Object arg3) {
            EnvironmentInternal.ConsoleWrite(System.String.Format(format, new System.Object[] { arg0, arg1, arg2, arg3 }));
        }
        public static void WriteLine(System.String s) {
            EnvironmentInternal.ConsoleWriteLine(s);
        }
        public static void WriteLine(System.String format, System.Object o) {
            EnvironmentInternal.ConsoleWriteLine(System.String.Format(format, o));
        }
        /// <summary>
        /// Passes an empty string, so the output is only what ConsoleWriteLine itself adds.
        /// </summary>
        public static void WriteLine() {
            EnvironmentInternal.ConsoleWriteLine("");
        }
        public static void WriteLine(System.Char[] buffer) {
            EnvironmentInternal.ConsoleWriteLine(new System.String(buffer));
        }
        /// <summary>
        /// Same null rule as Write(Object): null becomes an empty line rather than a ToString call.
        /// </summary>
        public static void WriteLine(System.Object value) {
            if (value == null) {
                EnvironmentInternal.ConsoleWriteLine("");
                return;
            }
            EnvironmentInternal.ConsoleWriteLine(value.ToString());
        }
        public static void WriteLine(System.String format, params System.Object[] args) {
            EnvironmentInternal.ConsoleWriteLine(System.String.Format(format, args));
        }
        public static void WriteLine(System.Char[] buffer, System.Int32 index, System.Int32 count) {
            EnvironmentInternal.ConsoleWriteLine(new System.String(buffer, index, count));
        }
        public static void WriteLine(System.String format, System.Object arg0, System.Object arg1) {
            EnvironmentInternal.ConsoleWriteLine(System.String.Format(format, arg0, arg1));
        }
        public static void WriteLine(System.String format, System.Object arg0, System.Object arg1, System.Object arg2) {
            EnvironmentInternal.ConsoleWriteLine(System.String.Format(format, arg0, arg1, arg2));
        }
        /// <summary>
        /// Packs the four arguments into an array, as the matching Write overload does.
        /// </summary>
        public static void WriteLine(System.String format, System.Object arg0, System.Object arg1, System.Object arg2, System.Object arg3) {
            EnvironmentInternal.ConsoleWriteLine(System.String.Format(format, new System.Object[] { arg0, arg1, arg2, arg3 }));
        }
    }
}
