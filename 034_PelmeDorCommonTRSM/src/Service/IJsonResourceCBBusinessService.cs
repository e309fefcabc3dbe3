/*
 * Business-level contract for deleting every resource under a parent id.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service {
	public interface IJsonResourceCBBusinessService {
        void DeleteResourceList(string param);
	}
}
