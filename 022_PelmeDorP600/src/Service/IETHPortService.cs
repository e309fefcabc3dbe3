/*
 * Declares the Ethernet port operations behind ETHPortController. Unlike the COM service, AddPort
 * returns nothing, and there are two IP address updates: one for a single port and one that works
 * by parent id.
 */
namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;

    public interface IETHPortService
    {
        void AddPort(JToken param);

        void UpdatePort(JToken param);

        void UpdateIPAddress(JToken param);

        void UpdateEnable(JToken param);

        void DeletePortList(string param);

        JToken GetPort(string param);

        JArray GetPortList(string param);

        void UpdateIPAddressByParentId(JToken param);
    }
}
