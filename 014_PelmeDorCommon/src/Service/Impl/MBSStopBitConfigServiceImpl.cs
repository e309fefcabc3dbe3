/*
 * Supplies the fixed stop-bit choices "1", "1.5" and "2" as strings, which keeps the fractional
 * value exact as text. The constructor builds the list, and each GetStopBitList call returns a new
 * JArray.
 */
using System.Collections.Generic;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Names = new string[] { "MBSStopBitConfigService" }, Types = new System.Type[] { typeof(IMBSStopBitConfigService) })]
    public class MBSStopBitConfigServiceImpl : IMBSStopBitConfigService
    {
        private List<string> StopBitList;

        public JArray GetStopBitList()
        {
            return JArray.FromObject(StopBitList);
        }

        public MBSStopBitConfigServiceImpl()
        {
            InitStopBitList();
        }

        private void InitStopBitList()
        {
            StopBitList = new List<string>();
            StopBitList.AddRange(new string[] { "1", "1.5", "2" });
        }
    }
}
