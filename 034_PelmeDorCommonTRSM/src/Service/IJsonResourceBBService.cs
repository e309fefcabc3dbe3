/*
 * Contract for deleting a resource's database record remotely by its id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service {
	public interface IJsonResourceBBService {
        void DeleteResource(string param);
	}
}
