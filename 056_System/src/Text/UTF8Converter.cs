namespace System.Text {
    //========================================================================
    // Class UTF8Converter  -  Implements the UTF8 Unicode Transformation Format
    //========================================================================
    //
    // Defined in RFC 2279.
    //
    // The UTF8 encoding for Unicode defines three encoding group sizes.
    //
    // Description      Unicode Range       UTF-8 binary format
    // ------------------------------------------------------------
    // Single Byte:     0x00000 - 0x00007F  0xxxxxxx
    // Double Byte:     0x00080 - 0x0007FF  110xxxxx 10xxxxxx
    // Three Byte:      0x00800 - 0x00FFFF  1110xxxx 10xxxxxx 10xxxxxx
    // 
    // Surrogate pairs are encoded as four bytes.
    //
    internal static class UTF8Converter {
        #region Internal Data ***********************************************

        //Bits or-ed into the first byte of a sequence, indexed by its length.
        //Using a lookup table avoids a branch.
        private static readonly byte[] firstByteBits = { 0 /*Invalid*/, 0x00, 0xC0, 0xE0, 0xF0, 0xF8, 0xFC };
        private enum BitMasks {
            Low6Bits = 0x3F,
            High2Bits = 0xC0,
            ContinueBit = 0x80,
            ByteMask = 0xBF,

            BOM = 0xFEFF,
            HighBOM = 0xFE,
            LowBOM = 0xFF,

            HighSurrogateBits = 0xD800,
            LowSurrogateBits = 0xDC00,
        };
        #endregion Internal Data

        //Checks whether the two bytes form the byte order mark.
        private static bool IsBOM(byte high, byte low) {
            return (high == (byte)BitMasks.HighBOM) && (low == (byte)BitMasks.LowBOM);
        }
        
        /// <summary>
        /// Returns how many UTF-8 bytes the input needs. When dst is non-null it also writes them.
        /// A null dst means counting only, whatever dstCount is. When the output cannot hold the
        /// next whole sequence, it returns early and the rest of the input is left for a later
        /// call.
        /// </summary>
        internal unsafe static int Encode(char* src, int srcCount, byte* dst, int dstCount,
                                          EncoderBase encoder, bool throwOnErrors ) {
            // A null or empty source gives 0. So does a non-null destination of size zero.
            if (src == null || srcCount == 0 || (dstCount == 0 && dst != null))
                return 0;

            // In counting mode nothing is written, and pDestEnd and dstPtr are never dereferenced.
            bool getLength = (dst == null);
            int byteCount = 0;

            int iCurrentCount = 1;
            char* pSrcEnd = src + srcCount;            //ending pointer in the input buffer

            byte* pDestEnd = dst + dstCount;
            byte* dstPtr = dst;
            // A high surrogate left over from the previous call is carried in the encoder. '\0'
            // here means nothing is pending.
            char remainingChar = (encoder != null && encoder.HasRemainingChar ? encoder.RemainingChar : '\0');
            char* pSrc = src;

            while( pSrc < pSrcEnd) {
                long availableChars = pSrcEnd - pSrc;
                iCurrentCount = 1;
                char w1 = *pSrc;

                // The carried char is handled before *pSrc. iCurrentCount becomes 0 so pSrc is not
                // advanced past a char it did not read. availableChars counts the carried char, so
                // pSrc[0] is then read as its partner.
                if (remainingChar != '\0') {
                    w1 = remainingChar;
                    remainingChar = '\0';
                    iCurrentCount = 0;
                    availableChars++;
                    // When only counting, the encoder is left untouched, so a later real encode
                    // still sees the pending char.
                    if (encoder != null && !getLength) {
                        encoder.ResetRemainingChar();
                    }
                }

                if( Char.IsHighSurrogate( w1 ) )  {
                    // According to the Unicode standard 3.2 Conformance Requirements, an sequence not following
                    // the surrogate standard of high surrogate followed by a low surrogate may spawn a
                    // ArgumentException.
                
                    if(availableChars < 2) {
                        //Not enough input left, keep the high surrogate for the next call.
                        if( encoder != null && !getLength) {
                            // The high surrogate is stored only when writing. The loop still steps
                            // past it, producing no bytes for it yet.
                            encoder.RemainingChar = w1;
                        }
                    } else {
                        // ok, we have enough input left
                        char w2 = pSrc[iCurrentCount];
                        // A high surrogate followed by anything but a low surrogate throws
                        // ArgumentException.
                        if( Char.IsLowSurrogate( w2 ) )  {
                            // It's also a low surrogate, so we're cool.
                            iCurrentCount++;
                            
                            // These surrogates always take four bytes
                            byteCount += 4;
                            
                            // Make sure we have space in our output buffer to copy to                            
                            if (!getLength) {
                                // Space for all four bytes is checked before any is written, so a
                                // pair is never split across calls.
                                if(pDestEnd - dstPtr < 4) {
                                    if (encoder != null && iCurrentCount == 1) {
                                        encoder.RemainingChar = w1;
                                    }
                                    return byteCount - 4;
                                }
                                
                                // The bits at (1 << 16) through (1 << 20) are used.
                                // First figure out the plane from the high surrogate.
                                byte iFirstByte = (byte) (((w1 >> 6) & 0x0F) + 1);                                    
                                // The second byte gets the rest of w1 and the four high bits of w2
                                // the rest of w2 then gets placed in the next byte

                                //Compute the first byte
                                // Put the high bits of iFirstByte after the 11110 prefix
                                byte uFirstByte = (byte) ((iFirstByte >> 2) | 0xF0);
                                
                                //Compute the second byte
                                // Take the lower two bits of the first byte, and put them in bits 4, 5 of the 2nd byte
                                // All the bits of w1 from 2-5 go in the next 4 bits
                                byte uSecondByte = (byte) ((((iFirstByte & 0x03) << 4) | ((w1 >> 2) & 0x0F ) + 0x80) & 0xBF);

                                //Compute the third byte
                                // Take the lower two bits of w1, plus four bits from the low surrogate
                                byte uThirdByte = (byte) ((((w1 & 0x03) << 4) | ((w2 >> 6) & 0x0F ) + 0x80) & 0xBF);
                                
                                // Last byte has the six bits in it that are left over.
                                byte uFourthByte = (byte) ((w2 & 0x3f) + 0x80);
                                
                                *dstPtr = uFirstByte;
                                *(dstPtr + 1) = uSecondByte;
                                *(dstPtr + 2) = uThirdByte;
                                *(dstPtr + 3) = uFourthByte;
                                // '+' binds tighter than '|' above. Example: D83D DE00 (U+1F600)
                                // gives plane 1 and the bytes F0 9F 98 80.
                                dstPtr += 4;
                            }
                        }
                        else {
                            // This is an illegal surrogate pair
                            throw new ArgumentException();
                        }
                    }
                }
                else if( Char.IsLowSurrogate( w1 ) ) {                
                    // A low surrogate with no high surrogate before it throws ArgumentException.
                    throw new ArgumentException();
                }
                else {
                    // Not a surrogate,
                    //Check to see how big a buffer we're going to need for it to fit in UTF-8.
                    int bytesUsed = 0;
                    // Up to 0x7F takes 1 byte, up to 0x7FF takes 2, and any other non-surrogate
                    // takes 3.
                    if( w1 <= 0x7F) {
                        bytesUsed = 1;
                    }
                    else if( w1 <= 0x7FF) {
                        bytesUsed = 2;
                    }
                    else {
                        bytesUsed = 3;
                    }
                
                    byteCount += bytesUsed;

                    if (!getLength) {
                        // Nothing is written and pSrc is not advanced, so this char is retried on
                        // the next call.
                        if(pDestEnd - dstPtr < bytesUsed) {
                            //Stop here, so that we'll be able to handle the rest of this guy
                            //next time.
                            return byteCount - bytesUsed;
                        }
                    
                        //Each loop creates one output byte, the first one is handled specially
                        dstPtr += bytesUsed;                        
                        // Bytes are written backwards from the end of the sequence. Each pass
                        // takes the low 6 bits of w1 as a continuation byte, then shifts them off.
                        for(int i = 0; i < bytesUsed - 1; i++) {
                            // First extract encoded bits (0x3f == 0011 1111)
                            // Then make sure that the high bit is set
                            uint uTemp = ( w1 & (uint)BitMasks.Low6Bits ) | (uint)BitMasks.ContinueBit;
                            // make sure that we don't produce illegal UTF8
                            uTemp &= (uint)BitMasks.ByteMask; 

                            *--dstPtr = (byte)uTemp;
                            
                            //For each byte, shift off what we translated.  
                            w1 >>= 6;
                        }

                        //Now do the first byte's formatting.  
                        *--dstPtr = (byte)(w1 | firstByteBits[ bytesUsed ]);

                        // Moves back past the sequence, since the writes above walked dstPtr down
                        // to its start.
                        dstPtr += bytesUsed;
                    }
                }
                // iCurrentCount is 0, 1 or 2: the number of chars taken from the buffer this pass.
                pSrc += iCurrentCount;
            }
                    
            return byteCount;
        }
    
        /// <summary>
        /// Counts leading continuation bytes (10xxxxxx). Bytes from encoderBytes, starting at
        /// encoderBytesIndex, come first, then pSrc. Counting stops at the first byte that is not a
        /// continuation.
        /// </summary>
        private unsafe static int GetContinueBytesCount(byte* pSrc, int srcCount,
                                              byte[] encoderBytes, int encoderBytesIndex) {
            // Num of bytes that could have high bit of 1 and follow by high bit of 0
            int iNumContinueBytes = 0;
            int ByteRemain = (encoderBytes == null) ? 0 : encoderBytes.Length; // Number of additional bytes
            int src = 0; // Stores the index into the source buffer.
            byte bCodes;
            for(int i = 0; i < srcCount + ByteRemain; i++) {
                if (encoderBytesIndex < ByteRemain) { 
                    bCodes = encoderBytes[encoderBytesIndex]; // byte set by Client Encoder
                    encoderBytesIndex++;
                } else {
                    bCodes = pSrc[src]; // byte passed in by dst
                    src++;
                }
                // Example: 0xBF & 0xC0 = 0x80, which counts. 0xC3 & 0xC0 = 0xC0, which stops the
                // count.
                if ((bCodes & (byte)BitMasks.High2Bits) != (byte)BitMasks.ContinueBit) 
                    break;
                iNumContinueBytes++;
            }
            return iNumContinueBytes;
        }
    }
    /// <summary>
    /// Adds nothing to EncoderBase beyond passing the encoding to it.
    /// </summary>
    internal class DefaultEncoder : EncoderBase {
        internal DefaultEncoder(Encoding encoding) : base(encoding) {
        }
    }
}
