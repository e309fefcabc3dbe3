/*
 * Contract for adding resource metadata remotely; returns the new id or null.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service {
	public interface IJsonResourceBAService {
        string AddResource(JToken param);
	}
}
