/*
 * Holds one chunk of file bytes with the byte offset where it begins.
 */
namespace TorvoLin.Common.TATK
{
    public class FileDataFrame
    {
        public long FileSeek; //当前帧在文件中的顺序
        public byte[] DataContent; //当前帧内容
    }
}
