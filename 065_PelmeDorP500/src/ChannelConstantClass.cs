/*
 * Shared channel constants; the sole member is MAX_LOC, valued 5.
 */
namespace PelmeDor.P500
{
    public static class ChannelConstantClass
    {
        //通道控制器最大数量
        public const int MAX_LOC = 5;
    }
}
