/*
 * Exposes two read-only routes under /TRSM. One returns the whole data type list and the other
 * returns one data type looked up by the name in the request parameter. Both return exactly what
 * the injected presentation service gives, with no state or checks of their own.
 */
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using Mimevan.Tools.App.Local;

namespace PelmeDor.Common.TRSM.Controller
{
    [AppController("/TRSM")]
    public class TRSMDataTypeController
    {

        [AppResource("PresentationTRSMDataTypeService")]
        public PelmeDor.Common.TRSM.Service.IPresentationTRSMDataTypeService DataTypeService;

        [AppUri("GetDataTypeList")]
        public JArray GetDataTypeList()
        {
            return DataTypeService.GetDataTypeList();
        }

        [AppUri("GetDataTypeByName")]
        public JToken GetDataTypeByName([AppParameter] string param)
        {
            return DataTypeService.GetDataTypeByName(param);
        }

    }

}
