/*
 * Contract offering both a string-to-JArray list lookup and a JToken-to-JToken single lookup.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.P500.Builder
{
    public interface ICOMPortBuilder
    {
        JArray GetPortList(string param);
        JToken GetPort(JToken param);
    }
}
