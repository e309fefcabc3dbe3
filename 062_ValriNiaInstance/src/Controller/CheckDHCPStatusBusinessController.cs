/*
 * Maps the CheckStatus URI under /Business/DHCP. The parameter string goes unchanged to the
 * injected CheckDHCPStatusBusinessService, and the boolean that service returns is passed back as
 * is.
 */
namespace ValriNia.Instance.Controller
{
    [Mimevan.Tools.CSS.Local.AppController("/Business/DHCP")]
    public class CheckDHCPStatusBusinessController
    {
        [Mimevan.Tools.App.Local.AppResource("CheckDHCPStatusBusinessService")]
        public Service.ICheckDHCPStatusBusinessService DHCPService;
        
        // 在控制器的URI控制接口上添加AppParameter的注解
        [Mimevan.Tools.CSS.Local.AppUri("CheckStatus")]
        public bool CheckStatus([Mimevan.Tools.CSS.Local.AppParameter] string param)
        {
            return DHCPService.CheckStatus(param);
        }
    }
}
