/*
 * Copies a STRING into a destination buffer while keeping its length field and NUL terminator in
 * step. Move rejects a source longer than DEST.maximumLength or with a negative length by setting
 * an error identifier and qualifier and emptying DEST; otherwise it copies the bytes, terminates
 * them and sets the length. The _ENO overload wraps Move.
 */
using System.Iec61131Lib;
using Eclr;

namespace JalsaRix
{
    [FUNCTION("ANY", IsInline = true)]
    public static class MOVE
    {
        public static void __Process(
            ref Any MOVE,
            [VAR_INPUT("ANY", true)]
            [NameVisible(false)]
            ref Any IN
            )
        {

        }

        public static bool __Process_ENO(
            ref IecStringEx DEST,
            [VAR_INPUT("STRING", true)]
            ref IecStringEx SOURCE
            )
        {
            ushort errorID = 0;
            ushort errorQ = 0;
            Move(ref DEST, ref SOURCE, out errorID, out errorQ);
            // errorQ is discarded; only the identifier decides ENO.
            return errorID == 0;
        }

        public unsafe static void Move(ref IecStringEx DEST, [VAR_INPUT("STRING", true)]ref IecStringEx SOURCE, out ushort errorID, out ushort errorQ)
        {
            var dest_ptr = DEST.GetIecString();
            errorID = 0;
            errorQ = 0;
            short source_length = SOURCE.currentLength;
            if (source_length > DEST.maximumLength)
            {
                errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrOutputTooShortQualifier;
                errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrOutputTooShortIdentifier;
            }
            else if (source_length < 0)
            {
                errorQ = (ushort)Eclr.Pcos.ErrorCodes.StrErrInvParQualifier;
                errorID = (ushort)Eclr.Pcos.ErrorCodes.StrErrInvParIdentifier;
            }
            else
            {
                var source_ptr = SOURCE.GetIecString();
                // Distinct buffers use Helper.Copy; when source and destination are the same
                // buffer, FWUtils.MemCopy is used instead.
                if (dest_ptr != source_ptr)
                {
                    Helper.Copy(dest_ptr, source_ptr, (uint)source_length);
                }
                else
                {
                    FWUtils.MemCopy(dest_ptr, source_ptr, source_length);
                }
                // The terminator goes right after the copied bytes, e.g. a 5-byte source gets its
                // NUL at offset 5.
                dest_ptr[source_length] = (byte)'\0';
                DEST.currentLength = source_length;
            }
            // Both error paths leave DEST empty, e.g. 30 characters into a 20-character DEST
            // yields length 0.
            if (errorID != 0)
            {
                DEST.currentLength = 0;
                dest_ptr[0] = (byte)'\0';
            }
        }
    }
}
