namespace ValriNia.Common.DHCP.Service
{
    /// <summary>
    /// <para>名称:DHCP服务接口</para>
    /// <para>说明:负责对DHCP服务器的操作</para>
    /// <para>日期:2024-08-10</para>
    /// </summary>
    public interface IDHCPService
    {
        /// <summary>
        /// <para>名称:打开DHCP服务器功能</para>
        /// <para>说明:打开DHCP服务器</para>
        /// <para>日期:2024-08-10</para>
        /// </summary>
        /// <param name="param">开启DHCP服务器的参数：网卡ID</param>
        void OpenDHCPServer(string param);

        /// <summary>
        /// <para>名称:DHCP服务器是否已打开</para>
        /// <para>说明:查看DHCP服务器是否已打开</para>
        /// <para>日期:2024-08-10</para>
        /// </summary>
        /// <param name="param">查看DHCP服务器是否已打开的参数：网卡ID</param>
        /// <returns></returns>
        bool DHCPServerOpened(string param);

        /// <summary>
        /// <para>名称:关闭DHCP服务器功能</para>
        /// <para>说明:关闭DHCP服务器</para>
        /// <para>日期:2024-08-10</para>
        /// </summary>
        /// <param name="param">关闭DHCP服务器的参数：网卡ID</param>
        void CloseDHCPServer(string param);
    }
}
