/*
 * Declares GetPoistion, which maps one JSON token to another; implementers and callers must match
 * that exact member name character for character.
 */
using System;
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NLog;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetPortSubModulePositionAReleaserImpl.
    /// </summary>
    public interface IDataLinkProfiNetPortSubModulePositionAReleaser
    {
        JToken GetPoistion(JToken param);
    }
}
