using System;

namespace System.Iec61131Lib
{
    // IEC defines strings to have a max length, and we enforce that
    public partial struct IecStringEx
    {
        /// <summary>
        /// The capacity in bytes, not counting the terminating zero that every copy writes.
        /// </summary>
        public Int16 maximumLength;
        public Int16 currentLength;

        /// <summary>
        /// A string counts as empty by its current length only; the buffer contents are not
        /// checked.
        /// </summary>
        public Boolean IsEmpty { get { return (this.currentLength == 0); } }

        public static void Copy(ref IecStringEx Src, ref IecStringEx Dst)
        {
            // This overload aborts if the source is longer than the destination capacity.
            Copy(ref Src, ref Dst, true);
        }

        public unsafe static void Copy(ref IecStringEx Src, ref IecStringEx Dst, bool throwStringException)
        {
            byte* pSrc, pDst;
            Int16 nToCopy;
            Int16 i;

            // This operation is required by the IEC standard
            pSrc = Src.GetIecString();
            pDst = Dst.GetIecString();
            // When throwStringException is false, an over-long source is cut to fit. When it is
            // true, an over-long source logs an error and aborts instead.
            if(!throwStringException || Src.currentLength <= Dst.maximumLength)
            {
                
                nToCopy = Src.currentLength;
                if (nToCopy > Dst.maximumLength)
                    nToCopy = Dst.maximumLength;

                for (i = 0; i < nToCopy; i++)
                    pDst[i] = pSrc[i];

                // The terminator goes at index nToCopy, so the buffer needs maximumLength + 1
                // bytes. IecString80 has 80 bytes of data.
                pDst[nToCopy] = 0;
                Dst.currentLength = nToCopy;
            }
            else
            {
                Eclr.ErrorLog.SetError(0x8000,(ushort)ErrorLogLib._FACILITY.HARDWARE_ERROR, Eclr.Pcos.PcosDomain.GetHandle());
                Eclr.Pcos.PcosDomain.Abort(0x9);
            }
        }

        public static void Copy(String Src, ref IecStringEx Dst)
        {
            // This overload truncates silently, unlike the IecStringEx overload, which aborts.
            Copy(Src, ref Dst, false);
        }

        public unsafe static void Copy(String Src, ref IecStringEx Dst, bool throwStringException)
        {
            if(Src != null)
            {
                byte* p;
                Int16 i;
                // This operation is required by the IEC standard
                p = Dst.GetIecString();
                if (!throwStringException || Src.Length <= Dst.maximumLength)
                {
                    // Each character is narrowed to one byte, so characters above 0xFF lose their
                    // high bits.
                    Int16 nToCopy = (Int16)Src.Length;
                    if (nToCopy > Dst.maximumLength)
                        nToCopy = Dst.maximumLength;

                    for (i = 0; i < nToCopy; i++)
                        p[i] = (byte)Src[i];
                    p[nToCopy] = 0;
                    Dst.currentLength = nToCopy;
                }
                else
                {
                    Eclr.ErrorLog.SetError(0x8000, (ushort)ErrorLogLib._FACILITY.HARDWARE_ERROR, Eclr.Pcos.PcosDomain.GetHandle());
                    Eclr.Pcos.PcosDomain.Abort(0x9);
                }
            }
            else
            {
                // A null source gives an empty string with a terminating zero.
                byte* p;
                p = Dst.GetIecString();
                *p = 0;
                Dst.currentLength = 0;
            }
        }

        public unsafe static void Copy(byte* Src, ref IecStringEx Dst)
        {
            byte* p;

            // This operation is required by the IEC standard
            p = Dst.GetIecString();
            if (Src != null)
            {
                Int16 nCopied = 0;
                // Stops at the first zero byte or at maximumLength, whichever comes first. The
                // source must be readable up to that point.
                for (Int32 i = 0; i < Dst.maximumLength; i++)
                {
                    if (Src[i] == 0)
                        break;
                    p[i] = Src[i];
                    nCopied++;
                }
                p[nCopied] = 0;
                Dst.currentLength = nCopied;
            }
            else
            {
                *p = 0;
                Dst.currentLength = 0;
            }
        }

        public void Init(String sLiteral)
        {
            // Initialization from a literal truncates instead of aborting.
            Init(sLiteral, false);
        }

        public void Init(String sLiteral, bool throwStringException)
        {
            Copy(sLiteral, ref this, throwStringException);
        }
    }

    // This structs are not intended to be copied. Instead, they are used to acces memory that is tagged with
    // the STRING(x) data type. This will generate CSDATA which will initialize the memory for the string.
    // If a function is declared to take a value parameter of the type IecString x, then it will get a copy by value.
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit , Size=85)]
    public struct IecString80
    {
        /// <summary>
        /// The IecStringEx header sits at offset 0. The size of 85 holds the header, 80 data bytes
        /// and the terminator.
        /// </summary>
        [System.Runtime.InteropServices.FieldOffset(0)] public IecStringEx s;
        /// <summary>
        /// Either constructor only sets the capacity. The current length keeps its existing value.
        /// </summary>
        public void ctor()
        {
            s.maximumLength = 80;
        }
        public void rctor()
        {
            s.maximumLength = 80;
        }
    }
}
