/*
 * Lists the selectable positions as decimal strings, starting at StartIndex and numbering Count of
 * them. The constructor sets these to 1 and 255, so each GetPositionList call builds a new array
 * "1", "2", … "255".
 */
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace PelmeDor.Common.Service.Impl
{
    [AppService(Name = "MBSPositionConfigService", Type = typeof(IMBSPositionConfigService))]
    public class MBSPositionConfigServiceImpl : IMBSPositionConfigService
    {
        private int StartIndex;
        private int Count;

        public JArray GetPositionList()
        {
            JArray returnArray = null;
            List<string> indexList = new List<string>();
            for (int i = 0; i < Count; i++)
            {
                // When i is 254, this gives 255, the last entry.
                int finalIndex = StartIndex + i;
                string finalIndexStr = finalIndex.ToString();
                indexList.Add(finalIndexStr);
            }
            returnArray = JArray.FromObject(indexList);
            return returnArray;
        }

        public MBSPositionConfigServiceImpl()
        {
            StartIndex = 1;
            Count = 255;
        }
    }
}
