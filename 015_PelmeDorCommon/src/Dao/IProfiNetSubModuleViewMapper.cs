/*
 * Reads sub-module view entities, as a List for list queries or as one entity, from a string
 * parameter.
 */
using System.Collections.Generic;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET子模块视图映射器
    /// </summary>
    public interface IProfiNetSubModuleViewMapper
    {
        List<ProfiNetSubModuleViewEntity> SelectModuleList(string param);
        ProfiNetSubModuleViewEntity SelectModule(string param);
    }
}
