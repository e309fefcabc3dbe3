/*
 * Offers the full data type list and a lookup by string name.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TRSM.Service {
    public interface IPresentationTRSMDataTypeService {
        JArray GetDataTypeList();

        JToken GetDataTypeByName(string param);
    }
}
