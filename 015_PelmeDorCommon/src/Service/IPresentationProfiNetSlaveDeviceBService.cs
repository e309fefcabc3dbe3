/*
 * Declares a device list lookup by string whose signature matches the business contract.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    public interface IPresentationProfiNetSlaveDeviceBService
    {
        JArray GetDeviceList(string param);
    }
}
