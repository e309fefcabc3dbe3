/*
 * Pairs a batch add with a single add. AddGroupList takes a parameter token and a JArray and
 * returns nothing. AddGroup takes one group token and returns a string.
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
    /// Declared from its implementation DataLinkProfiNetArgumentGroupAServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetArgumentGroupAService
    {
        void AddGroupList(JToken addGroupListParam, JArray groupJArray);
        string AddGroup(JToken addGroupParam, JToken groupJToken);
    }
}
