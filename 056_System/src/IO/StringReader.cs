using System;

namespace System.IO
{
    /// <summary>
    /// Provides a <see cref="TextReader"/> that reads from a string.
    /// </summary>
    public class StringReader : TextReader
    {
        /// <summary>
        /// A null text marks the reader as disposed.
        /// </summary>
        private string text;
        private int length;
        private int currentPos;

        /// <summary>
        /// Initializes a new instance of the <see cref="StringReader"/> class that reads from the specfied string.
        /// </summary>
        /// <param name="source">The string that the <see cref="StringReader"/> should read from.</param>
        /// <exception cref="ArgumentNullException"><paramref name="source"/> is <see langword="null"/>.</exception>
        public StringReader(string source)
        {
            if (source == null)
            {
                throw new ArgumentNullException();
            }

            text = source;
            currentPos = 0;
            // The length is cached when the reader is built, and every bounds check uses it.
            length = source.Length;
        }

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="TextReader"/> and optionally releases the
        /// managed resources, exclusively for when a derived class overrides this method.
        /// </summary>
        /// <param name="disposing"><see langword="true"/> to release both managed and unmanaged resources; 
        /// false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Setting text to null makes every later read throw ObjectDisposedException.
                text = null;
            }

            base.Dispose (disposing);
        }

        /// <summary>
        /// Reads the next character without changing the state of the reader or the character source, and returns
        /// it as an integer.
        /// </summary>
        /// <returns>An integer representing the next character to be read, or -1 if no more characters are available.</returns>
        /// <exception cref="ObjectDisposedException"><see cref="TextReader.Dispose"/> has been called.</exception>
        public override int Peek()
        {
            CheckDisposed();

            if (currentPos >= length)
            {
                return -1;
            }

            // Peek returns the char as an int without moving the position, so -1 can only mean end
            // of text.
            return text[currentPos];
        }

        /// <summary>
        /// Reads a character from the underlying string and returns it as an integer.
        /// </summary>
        /// <returns>An integer representing the character that has been read, or -1 if no more characters
        /// are available.</returns>
        /// <exception cref="ObjectDisposedException"><see cref="TextReader.Dispose"/> has been called.</exception>
        public override int Read()
        {
            CheckDisposed();

            if (currentPos >= length)
            {
                return -1;
            }

            // Post-increment: the current char is returned and the position moves past it.
            return text[currentPos++];
        }

        /// <summary>
        /// Reads a specified maximum number of characters from the current reader and writes the data to a buffer,
        /// beginning at the specfied index.
        /// </summary>
        /// <param name="buffer">When this method returns, contains the specfied character array with the values between
        /// <paramref name="index"/> and <code>(<paramref name="index"/> + <paramref name="count"/> -
        /// 1)</code> replaced by the characters read from the current reader.</param>
        /// <param name="index">The position in <paramref name="buffer"/> at which to begin writing.</param>
        /// <param name="count">The maximum number of characters to read.</param>
        /// <returns>The number of characters read. The number will be less than or equal to <paramref name="count"/>
        /// depending on whether the data is available within the reader; if the end of the reader is reached before
        /// any characters are read, zero is returned.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="buffer"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="buffer"/> is too small when taking the given values for
        /// <paramref name="count"/> and <paramref name="index"/>.
        /// </exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="index"/> or <paramref name="count"/> is negative.</exception>
        /// <exception cref="ObjectDisposedException"><see cref="TextReader.Dispose"/> has been called.</exception>
        public override int Read(char[] buffer, int index, int count)
        {
            CheckDisposed();

            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }

            // The size check runs before the sign checks. With a negative index, buffer.Length -
            // index can grow, so this check may pass and the range check below rejects it.
            if (buffer.Length - index < count)
            {
                throw new ArgumentException();
            }

            if (index < 0 || count < 0)
            {
                throw new ArgumentOutOfRangeException();
            }

            int charactersToRead;

            // The read is cut short at the end of text. For example, with length 10, position 8
            // and count 5, 10 - 5 = 5 < 8, so 2 chars are read.
            if (currentPos > length - count)
            {
                charactersToRead = length - currentPos;
            }
            else
            {
                charactersToRead = count;
            }

            // At the end of text this copies zero chars and the method returns 0.
            text.CopyTo(currentPos, buffer, index, charactersToRead);
            currentPos += charactersToRead;

            return charactersToRead;
        }

        /// <summary>
        /// Reads a line of characters from the current string and returns the data as a string.
        /// </summary>
        /// <returns>The next line from the reader.</returns>
        /// <exception cref="ObjectDisposedException"><see cref="TextReader.Dispose"/> has been called.</exception>
        public override string ReadLine()
        {
            CheckDisposed();

            // Null, not an empty string, signals the end. An empty line before the end yields an
            // empty string.
            if (currentPos >= length)
            {
                return null;
            }

            // The search stops at whichever of '\n' or '\r' comes first.
            int newLine = text.IndexOfAny(StringReader.newLine, currentPos);

            if (newLine == -1)
            {
                // A final line with no terminator returns the rest of the text.
                return ReadToEnd();
            }

            // "\r\n" counts as one break. For "a\r\nb" the first line is "a" and the position
            // jumps to 3. A lone '\r' or '\n' skips 1.
            bool crlf = text[newLine] == '\r' && newLine + 1 < length && text[newLine + 1] == '\n';
            string result = text.Substring(currentPos, newLine - currentPos);
            currentPos = newLine + (crlf ? 2 : 1);

            return result;
        }

        /// <summary>
        /// Reads all characters from the current position to the end of the text reader and returns them as one string.
        /// </summary>
        /// <returns>A string containing all characters from the current position to the end of the text reader.</returns>
        /// <exception cref="ObjectDisposedException"><see cref="TextReader.Dispose"/> has been called.</exception>
        public override string ReadToEnd()
        {
            CheckDisposed();

            // At the end of text this returns an empty string.
            string result = text.Substring(currentPos, length - currentPos);
            currentPos = length;

            return result;
        }

        private void CheckDisposed()
        {
            if (text == null)
            {
                throw new ObjectDisposedException(typeof(StringReader).FullName);
            }
        }

        /// <summary>
        /// Shared break characters for ReadLine's search.
        /// </summary>
        private static char[] newLine = { '\n', '\r' };
    }
}
