/*
 * Extends IDisposable, so callers should dispose implementations after fetching data types.
 */
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.Common.TRSM.Service {
    public interface IDataLinkTRSMDataTypeService : IDisposable {
        JArray GetDataTypeList();
    }
}
