/*
 * Routes the three DHCP operations under /DHCP to the IDHCPService held in DHCPService, which the
 * AppResource attribute names "DHCPService". Each route passes its adapter-id parameter through
 * unchanged and returns whatever the service returns.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using ValriNia.Common.DHCP.Service;

namespace ValriNia.Common.DHCP.Controller
{
    /// <summary>
    /// <para>名称:DHCP操作控制器</para>
    /// <para>说明:DHCP操作模块功能控制器</para>
    /// <para>日期:2024-08-10</para>
    /// </summary>
    [AppController("/DHCP")]
    public class DHCPController
    {
        /// <summary>
        /// DHCP服务对象
        /// </summary>
        [AppResource("DHCPService")]
        public IDHCPService DHCPService;

        /// <summary>
        /// 打开DHCP服务器功能控制方法
        /// </summary>
        /// <param name="param">开启DHCP服务器的参数：网卡ID</param>
        [AppUri("OpenDHCPServer")]
        public void OpenDHCPServer([AppParameter]string param)
        {
            // No checks happen here, so a null or empty adapter id reaches the service as it is,
            // and any exception from the service goes back to the caller.
            DHCPService.OpenDHCPServer(param);
        }

        /// <summary>
        /// 查看DHCP服务器是否已打开控制方法
        /// </summary>
        /// <param name="param">查看DHCP服务器是否已打开的参数：网卡ID</param>
        /// <returns></returns>
        [AppUri("DHCPServerOpened")]
        public bool DHCPServerOpened([AppParameter] string param)
        {
            return DHCPService.DHCPServerOpened(param);
        }

        /// <summary>
        /// 关闭DHCP服务器功能控制方法
        /// </summary>
        /// <param name="param">关闭DHCP服务器的参数：网卡ID</param>
        [AppUri("CloseDHCPServer")]
        public void CloseDHCPServer([AppParameter] string param)
        {
            DHCPService.CloseDHCPServer(param);
        }
    }
}
