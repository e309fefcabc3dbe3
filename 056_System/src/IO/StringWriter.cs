using System;
using System.IO;
using System.Text;
using System.Globalization;

namespace System.IO
{
    /// <summary>
    /// Provides a class for writing information to a string. 
    /// </summary>
    public class StringWriter : TextWriter
    {
        /// <summary>
        /// Null after disposal. Writes then throw, and ToString returns empty.
        /// </summary>
        private StringBuilder buffer;

        /// <summary>
        /// Initializes a new instance of the <see cref="StringWriter"/> class. 
        /// </summary> 
        public StringWriter()
            : this(new StringBuilder(), CultureInfo.CurrentCulture)
        {
        }

        /// <summary> 
        /// Initializes a new instance of the <see cref="StringWriter"/> class and uses the specified format control.
        /// </summary>
        /// <param name="formatProvider">An <see cref="IFormatProvider"/> that controls the current <see cref="StringWriter"/> format.</param>
        public StringWriter(IFormatProvider formatProvider)
            : this(new StringBuilder(), formatProvider)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringWriter"/> class with the specified string buider. 
        /// </summary>
        /// <param name="buffer">The SteingBuilder object to write to.</param>
        public StringWriter(StringBuilder buffer)
            : this(buffer, CultureInfo.CurrentCulture)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringWriter"/> class with the specified string builder and format contorl. 
        /// </summary>
        /// <param name="buffer">The <see cref="StringBuilder"/> object to write to. </param>
        /// <param name="formatProvider">An <see cref="IFormatProvider"/> that controls the formatting. If is null then the current culture is used</param>
        public StringWriter(StringBuilder buffer, IFormatProvider formatProvider)
            : base(formatProvider == null ? CultureInfo.CurrentCulture : formatProvider)
        {
            // The builder is stored as passed, so the caller sees everything written to it.
            this.buffer = buffer;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the reference is dropped, and the caller's StringBuilder keeps its text.
                this.buffer = null;
            }
        }
 
        /// <summary>
        /// Gets the <see cref="System.Text.Encoding"/> in which the output is written.
        /// </summary>
        /// <returns>The Encoding in which the output is written.</returns>
        public override Encoding Encoding
        {
            // Always reports UTF-16 Unicode, whatever the format provider.
            get { return Encoding.Unicode; }
        }

        /// <summary>
        /// Returns the underlying StringBuilder object.
        /// </summary>
        public virtual StringBuilder GetStringBuilder()
        {
            CheckDisposed();
            // The live builder is returned, so appending to it changes this writer's output.
            return this.buffer;
        }

        /// <summary>
        /// Writes a char to the string.
        /// </summary>
        /// <param name="value">The char to write.</param>
        /// <exception cref="ObjectDisposedException"><see cref="StringWriter.Dispose(bool)"/> has been called. </exception>
        public override void Write(char value)
        {
            CheckDisposed();
            this.buffer.Append(value);
            
        }

        /// <summary>
        /// Writes a string to the string writer's buffer.
        /// </summary>
        /// <param name="value">The string to write.</param>
        /// <exception cref="ObjectDisposedException"><see cref="StringWriter.Dispose(bool)"/> has been called. </exception>
        public override void Write(string value)
        {
            CheckDisposed();
            this.buffer.Append(value);
        }

        /// <summary>
        /// Writes a part of a character array to the string.
        /// </summary>
        /// <param name="buffer">The character array to write.</param>
        /// <param name="index">The start position of the writing operation in the buffer.</param>
        /// <param name="count">The number of char to write in the string.</param>
        /// <exception cref="ObjectDisposedException"><see cref="StringWriter.Dispose(bool)"/> has been called.</exception>
        public override void Write(char[] buffer, int index, int count)
        {
            CheckDisposed();
            // The range checks for buffer, index and count fall to StringBuilder.Append.
            this.buffer.Append(buffer, index, count);
        }
 
        /// <summary>
        /// Returns the text written so far.
        /// </summary>
        /// <returns>The buffer content, or an empty string after disposal.</returns>
        public override string ToString()
        {
            // No disposal check here, so ToString is safe to call after disposal and returns
            // empty.
            if (this.buffer == null)
                return String.Empty;

            return this.buffer.ToString();
        }

        private void CheckDisposed()
        {
            if (this.buffer == null)
            {
                throw new ObjectDisposedException(typeof(StringWriter).FullName);
            }
        }
    }
}
