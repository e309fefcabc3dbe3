/*
 * Contract for reading a resource's stored JSON content by its id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service {
	public interface IJsonResourceACService {
        JToken GetResource(string param);
	}
}
