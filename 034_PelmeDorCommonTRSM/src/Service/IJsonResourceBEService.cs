/*
 * Contract for fetching one resource record by parent id and category.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service {
	public interface IJsonResourceBEService {
        JToken GetResourceByKey(JToken param);
	}
}
