/*
 * Contract with a single Startup call that takes a string parameter; NTPRemoterImpl implements it.
 */
using Newtonsoft.Json.Linq;

namespace ValriNia.Protocol.TUDP2019.Remoter
{
	public interface INTPRemoter
	{
        void Startup(string param);
	}
}
