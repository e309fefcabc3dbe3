/*
 * Presentation-layer contract for replacing a Modbus RTU device's variable list from a JSON
 * request.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using PelmeDor.Common.Service;

namespace PelmeDor.P500.Service
{
    public interface IPresentationModBusRTUVariableService
    {
        void UpdateVariableList(JToken param);
    }
}
