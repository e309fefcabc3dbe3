/*
 * Contract for fetching one resource record by its parent id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service {
	public interface IJsonResourceBDService {
        JToken GetResourceByParentId(string param);
	}
}
