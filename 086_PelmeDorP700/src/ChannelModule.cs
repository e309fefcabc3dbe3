namespace PelmeDor.P700
{
    /// <summary>
    /// 通道模块: names the P700 channel assembly for the plug-in's scanner.
    /// </summary>
    public static class ChannelModule
    {
        public static int GetCode()
        {
            return "P700Channel".GetHashCode();
        }
    }
}
