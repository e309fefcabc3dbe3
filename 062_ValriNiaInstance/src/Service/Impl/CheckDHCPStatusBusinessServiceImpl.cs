/*
 * Backs the controller's DHCP CheckStatus URI. It sends the parameter string to
 * /DHCP/DHCPServerOpened through the event server client and turns the reply into a boolean,
 * logging before the call, on success and on failure.
 */
namespace ValriNia.Instance.Service.Impl
{
    [Mimevan.Tools.Bus.Local.AppService(Name = "CheckDHCPStatusBusinessService", Type = typeof(ValriNia.Instance.Service.ICheckDHCPStatusBusinessService))]
    public class CheckDHCPStatusBusinessServiceImpl : ValriNia.Instance.Service.ICheckDHCPStatusBusinessService
    {
        [Mimevan.Tools.App.Local.AppResource]
        public Mimevan.Tools.CSS.Local.IEventServerClient ServerClient;

        private static NLog.Logger log = NLog.LogManager.GetCurrentClassLogger();

        // 已经在控制器的URI控制接口上添加了AppParameter的注解
        public bool CheckStatus(string param)
        {
            log.Debug("调用公共模块获取DHCP状态");
            // Starts false, which stays the answer when the Error callback runs instead of
            // Success.
            bool check = false;
            ServerClient
                    .CreateRequest("/DHCP/DHCPServerOpened", param)
                    .Success(
                        (checkObject) =>
                        {
                            log.Debug("公共模块成功获取DHCP状态");
                            // The success payload is cast directly to bool, so it must arrive as a
                            // boxed boolean.
                            check = (bool)checkObject;
                        }
                    )
                    .Error(
                        (ex) =>
                        {
                            log.Error(ex, "公共模块未能成功获取DHCP状态");
                        }
                    )
                    .Request();
            // Holds true only if the Success callback assigned it before this line is reached.
            return check;
        }
    }
}
