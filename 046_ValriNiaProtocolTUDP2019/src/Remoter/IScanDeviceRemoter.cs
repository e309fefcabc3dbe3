/*
 * Contract for starting a device scan from JSON parameters and for shutting it down.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.Protocol.TUDP2019.Remoter
{
	public interface IScanDeviceRemoter
	{
        void Scan(JToken param);

        void Shutdown();
	}
}
