/*
 * Declares two void group deletions with different inputs. DeleteGroupList takes a single string,
 * while DeleteGroup takes a JToken.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetArgumentGroupBServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetArgumentGroupBService
    {
        void DeleteGroupList(string param);
        void DeleteGroup(JToken param);
    }
}
