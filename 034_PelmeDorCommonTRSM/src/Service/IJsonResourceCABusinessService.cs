/*
 * Business-level contract for adding a resource's metadata and JSON content.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service {
	public interface IJsonResourceCABusinessService {
        void AddResource(JToken param);
	}
}
