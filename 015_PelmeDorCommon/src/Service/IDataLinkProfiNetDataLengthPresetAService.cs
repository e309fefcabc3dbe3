/*
 * Declares AddPreset, which receives a parameter token and a preset token as two JSON values and
 * returns a string.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetDataLengthPresetAServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetDataLengthPresetAService
    {
        string AddPreset(JToken addPresetParam, JToken presetJToken);
    }
}
