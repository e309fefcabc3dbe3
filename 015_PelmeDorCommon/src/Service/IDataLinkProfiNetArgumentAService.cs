/*
 * Declares two void add operations. AddArgumentList takes a parameter token and a JArray of
 * arguments. AddArgument takes a parameter token and one argument token.
 */
using System;
using System.Linq;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetArgumentAServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetArgumentAService
    {
        void AddArgumentList(JToken addArgListParam, JArray argJArray);
        void AddArgument(JToken addArgParam, JToken argJToken);
    }
}
