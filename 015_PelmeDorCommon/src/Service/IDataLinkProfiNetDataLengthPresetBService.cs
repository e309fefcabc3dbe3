/*
 * Declares DeletePresetByParentId, a void operation that takes a single String. No JSON types
 * appear in this contract.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Mimevan.Tools.CSS.Local;
using NLog;
using System;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetDataLengthPresetBServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetDataLengthPresetBService
    {
        void DeletePresetByParentId(String param);
    }
}
