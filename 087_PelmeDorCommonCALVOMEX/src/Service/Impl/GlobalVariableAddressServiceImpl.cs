/*
 * Takes DataId, AddrOffset and BitOffset from a JSON record and passes them to the address mapper,
 * which stores a variable's position. Both offsets are converted to int by Newtonsoft before the
 * call, and the mapper's result is discarded.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json.Linq;
using System;
using PelmeDor.Common.CALVOMEX.Dao;

namespace PelmeDor.Common.CALVOMEX.Service.Impl
{
    [AppService(Name = "GlobalVariableAddressService", Type = typeof(IGlobalVariableAddressService))]
    public class GlobalVariableAddressServiceImpl: IGlobalVariableAddressService
    {
        [AppResource("GlobalVariableAddressMapper")]
        public IGlobalVariableAddressMapper VariableMapper;

        public void UpdateAddress(JToken param)
        {
            string dataId = param.Value<string>("DataId");
            int addrOffset = param.Value<int>("AddrOffset");
            int bitOffset = param.Value<int>("BitOffset");
            VariableMapper.UpdateAddress(dataId, addrOffset, bitOffset);
        }
    }
}
