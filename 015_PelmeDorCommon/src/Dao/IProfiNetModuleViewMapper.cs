/*
 * Reads module view entities, either as a List or as a single entity, from a string parameter.
 */
using System.Collections.Generic;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET模块视图映射器
    /// </summary>
    public interface IProfiNetModuleViewMapper
    {
        List<ProfiNetModuleViewEntity> SelectModuleList(string param);
        ProfiNetModuleViewEntity SelectModule(string param);
    }
}
