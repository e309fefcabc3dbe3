/*
 * Contract for deleting a resource's content file by its id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service {
	public interface IJsonResourceABService {
        void DeleteResource(string param);
	}
}
