using System;
using System.Collections.Generic;
using System.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using PelmeDor.Common.Service;

namespace PelmeDor.Common.Controller
{
    /// <summary>
    /// The checks the variable screens ask for before they add, update or delete variables: the device's
    /// variables, with the change made, must still fit in MAX_GROUP variable groups, grouped as the
    /// presentation services group them when they flush a storage area (a group takes a variable while it
    /// holds 128 or fewer and the gap from its end is 2 bytes at most).
    /// </summary>
    public abstract class PLCVariableCheckBusinessController
    {
        [AppResource]
        public IEventServerClient ServerClient;

        [AppResource("PLCVariableService")]
        public IPLCVariableService VariableService;

        /// <summary>
        /// True where the brand gives each address of the storage area a group of its own.
        /// </summary>
        protected abstract bool GroupsByAddress(string storageArea);

        [AppUri("CheckAddVariable")]
        public bool CheckAddVariable([AppParameter] JToken param) => Check(param.Value<string>("ParentId"), new[] { param }, new string[0]);

        [AppUri("CheckAddVariableList")]
        public bool CheckAddVariableList([AppParameter] JToken param) => Check(param.Value<string>("ParentId"), param["VariableList"], new string[0]);

        [AppUri("CheckUpdateVariable")]
        public bool CheckUpdateVariable([AppParameter] JToken param) => CheckUpdateVariableList(new JArray(param));

        [AppUri("CheckUpdateVariableList")]
        public bool CheckUpdateVariableList([AppParameter] JArray param) => Check(param[0].Value<string>("ParentId"), param, param.Select(v => v.Value<string>("Id")));

        [AppUri("CheckDeleteVariable")]
        public bool CheckDeleteVariable([AppParameter] string param) => CheckDeleteVariableList(new JArray(VariableService.GetVariable(param)));

        [AppUri("CheckDeleteVariableList")]
        public bool CheckDeleteVariableList([AppParameter] JArray param) => Check(param[0].Value<string>("ParentId"), new JToken[0], param.Select(v => v.Value<string>("Id")));

        private bool Check(string parentId, IEnumerable<JToken> added, IEnumerable<string> removed)
        {
            var sizes = new Dictionary<string, int>();
            int groups = 0;
            var variables = ((IEnumerable<JToken>)VariableService.GetVariableList(parentId) ?? new JToken[0]).Where(v => !removed.Contains(v.Value<string>("Id"))).Concat(added);
            foreach (var area in variables.GroupBy(v => v.Value<string>("StorageArea")))
            {
                int start = 0, end = 0, count = 0;
                foreach (JToken variable in area.OrderBy(v => v.Value<int>("AddrOffset")).ThenBy(v => v.Value<int>("BitOffset")))
                {
                    int offset = variable.Value<int>("AddrOffset");
                    if (count == 0 || count > PLCConstantClass.MAX_VARIABLE || (GroupsByAddress(area.Key) ? offset != start : offset - end > 2))
                    {
                        groups++;
                        start = offset;
                        count = 0;
                    }
                    string dataType = variable.Value<string>("DataType");
                    if (!sizes.ContainsKey(dataType))
                        ServerClient.CreateRequest("/TRSM/GetDataTypeByName", dataType).Success(type => sizes[dataType] = ((JToken)type).Value<int>("Size")).Request();
                    // Sizes are in bits; a value under a byte still takes one.
                    end = offset + Math.Max(1, sizes[dataType] / 8);
                    count++;
                }
            }
            return groups <= PLCConstantClass.MAX_GROUP;
        }
    }
}
