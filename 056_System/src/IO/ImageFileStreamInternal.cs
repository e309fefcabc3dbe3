/*
 * Declares file-access entry points that do no work: OpenRead returns null, Close returns false,
 * and Seek and Read return 0.
 */
namespace System.IO
{
    internal static class ImageFileStreamInternal
    {
        internal unsafe static void* OpenRead(byte[] path)
        {
            return null;
        }
        internal unsafe static bool Close(void* pFile)
        {
            return false;
        }
        internal unsafe static int Seek(void* pFile, int offset, int origin)
        {
            return 0;
        }
        internal unsafe static int Read(void* pFile, byte* pData, int length)
        {
            return 0;
        }
    }
}
