/*
 * Contract for listing a parent's resource records; null when none exist.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service {
	public interface IJsonResourceBCService {
        JArray GetResourceList(string param);
	}
}
