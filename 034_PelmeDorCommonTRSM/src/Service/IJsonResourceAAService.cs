/*
 * Contract for saving JSON content to a file named by resource id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service {
	public interface IJsonResourceAAService {
        void AddResource(string resourceId, JToken jtoken);
	}
}
