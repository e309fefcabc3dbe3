/*
 * Supplies the fixed data-bit choices "5" to "8" as a JSON array of strings; the constructor
 * builds the list once, and each GetDataBitList call converts it into a new JArray.
 */
using System.Collections.Generic;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Names = new string[] { "MBSDataBitConfigService" }, Types = new System.Type[] { typeof(IMBSDataBitConfigService) })]
    public class MBSDataBitConfigServiceImpl : IMBSDataBitConfigService
    {
        private List<string> DataBitList;

        public JArray GetDataBitList()
        {
            return JArray.FromObject(DataBitList);
        }

        public MBSDataBitConfigServiceImpl()
        {
            InitDataBitList();
        }

        private void InitDataBitList()
        {
            DataBitList = new List<string>();
            DataBitList.AddRange(new string[] { "5", "6", "7", "8" });
        }
    }
}
