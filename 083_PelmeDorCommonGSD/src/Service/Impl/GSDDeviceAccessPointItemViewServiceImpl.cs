/*
 * Reads the device access point item view rows through the injected mapper and returns them as a
 * JSON array, or null when the mapper yields nothing.
 */
using System;
using System.Collections.Generic;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using PelmeDor.Common.GSD.Dao;
using PelmeDor.Common.GSD.Entity;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Service.Impl
{
    [AppService(Name = "GSDDeviceAccessPointItemViewService", Type = typeof(IGSDDeviceAccessPointItemViewService))]
    public class GSDDeviceAccessPointItemViewServiceImpl : IGSDDeviceAccessPointItemViewService
    {
        [AppResource("GSDDeviceAccessPointItemViewMapper")]
        public IGSDDeviceAccessPointItemViewMapper DeviceMapper;

        public JArray GetDeviceList()
        {
            JArray view = null;

            List<GSDDeviceAccessPointItemViewEntity> entityList = DeviceMapper.SelectDeviceList();
            if (entityList != null && entityList.Count > 0)
            {
                view = JArray.FromObject(entityList);
            }

            // A null list and an empty list both end as null rather than an empty array, so
            // callers only need to test for null.
            if(view != null && view.Count > 0)
            {
                return view;
            }

            return null;
        }
    }
}
