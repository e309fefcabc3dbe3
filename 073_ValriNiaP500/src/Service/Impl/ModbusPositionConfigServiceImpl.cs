/*
 * Generates the list of position numbers on each call from a start index and count set in the
 * constructor. The numbers are returned as strings in a JSON array.
 */
using System;
using System.Collections.Generic;
using ValriNia.P500.Service;
using Mimevan.Tools.Bus.Local;

using Newtonsoft.Json.Linq;

namespace ValriNia.P500.Service.Impl
{
    [AppService(Name = "ModbusPositionConfigService", Type = typeof(IModbusPositionConfigService))]
    public class ModbusPositionConfigServiceImpl : IModbusPositionConfigService
    {

        private int StartIndex = 0;
        private int Count = 0;

        public JArray GetPositionList()
        {

            JArray data = null;


            List<string> positions = new List<string>();
            // With StartIndex 1 and Count 255 the loop yields "1" through "255". A Count of 0
            // gives an empty array rather than null.
            for(int i = 0; i < this.Count; ++i)
            {

                int iid = this.StartIndex + i;

                string sid = iid.ToString();

                positions.Add(sid);

            }

            data = JArray.FromObject(positions);

            return data;
        }


        public ModbusPositionConfigServiceImpl()
        {
            // The constructor overwrites the field initialisers of 0, so these two values alone
            // decide the range.
            this.StartIndex = 1;
            this.Count = 255;
        }

    }
}
