/*
 * Derives the module's integer code from the hash of "MQTTAzure".
 */
using System;

namespace PelmeDor.Common
{
    public static class MQTTAzureModule
    {
        public static Int32 GetCode()
        {
            return "MQTTAzure".GetHashCode();
        }
    }
}
