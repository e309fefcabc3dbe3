/*
 * Reads port IO module view entities; both the list lookup and the single lookup are keyed by a
 * string parameter.
 */
using System.Collections.Generic;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET端口IO模块视图映射器
    /// </summary>
    public interface IProfiNetPortSubModuleViewMapper
    {
        List<ProfiNetPortSubModuleViewEntity> SelectModuleList(string param);
        ProfiNetPortSubModuleViewEntity SelectModule(string param);
    }
}
