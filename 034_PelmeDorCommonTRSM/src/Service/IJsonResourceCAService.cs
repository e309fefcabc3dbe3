/*
 * Contract for adding a resource's record first, then its content file.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service {
	public interface IJsonResourceCAService {
        void AddResource(JToken param);
	}
}
