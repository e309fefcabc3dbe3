/*
 * Contract whose AddCPUByName takes a string and returns a String.
 */
using Newtonsoft.Json.Linq;
using System;

namespace PelmeDor.P500.Service
{
    public interface IDataLinkCPUCService
    {
        String AddCPUByName(string param);
    }
}
