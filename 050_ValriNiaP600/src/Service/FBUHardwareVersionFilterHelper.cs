/*
 * Keeps only the devices whose HardwareVersion appears in a list of supported versions, and
 * returns deep copies so the input array is left untouched. The JArray overload converts the
 * version array to strings and hands off to the List overload. Both overloads return null, never
 * an empty array, when either input is null or empty or when no device matches.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ValriNia.P600.Service
{
    public static class FBUHardwareVersionFilterHelper
    {
        public static JArray Filter(JArray deviceJArray, JArray hardwareVersionJArray)
        {
            JArray _result = null;

            if (deviceJArray == null)
            {
                // intentional empty
            }
            else if (deviceJArray.Count < 1)
            {
                // intentional empty
            }
            else if (hardwareVersionJArray == null)
            {
                // intentional empty
            }
            else if (hardwareVersionJArray.Count < 1)
            {
                // intentional empty
            }
            else
            {
                // ToObject turns each element into a string, so ["A1","B2"] becomes a two-item
                // list used for exact, case-sensitive lookups.
                List<string> _hardwareVersionList = hardwareVersionJArray.ToObject<List<string>>();
                _result = Filter(deviceJArray, _hardwareVersionList);
            }

            return _result;
        }

        public static JArray Filter(JArray deviceJArray, List<string> hardwareVersionList)
        {
            JArray _result = null;

            if (deviceJArray == null)
            {
                // intentional empty
            }
            else if (deviceJArray.Count < 1)
            {
                // intentional empty
            }
            else if (hardwareVersionList == null)
            {
                // intentional empty
            }
            else if (hardwareVersionList.Count < 1)
            {
                // intentional empty
            }
            else
            {
                _result = new JArray();

                foreach (JToken _dToken in deviceJArray)
                {
                    // A device without a HardwareVersion property, or with an empty one, never
                    // matches and is skipped without any log.
                    string hardwareVersion = _dToken.Value<string>("HardwareVersion");

                    if (string.IsNullOrEmpty(hardwareVersion))
                    {
                        // intentional empty
                    }
                    else if (hardwareVersionList.Contains(hardwareVersion))
                    {
                        // Example: devices [{HardwareVersion:"A1"},{HardwareVersion:"C3"}] with
                        // list ["A1"] give a result holding one clone of the first device.
                        JToken add = _dToken.DeepClone();
                        _result.Add(add);
                    }
                }
            }

            if (_result != null && _result.Count > 0)
            {
                return _result;
            }
            else
            {
                // intentional empty
            }

            return null;
        }
    }
}
