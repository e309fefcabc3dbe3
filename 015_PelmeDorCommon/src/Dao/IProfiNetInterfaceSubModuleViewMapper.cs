/*
 * Reads interface IO module view entities, either as a List or as a single entity; both lookups
 * take a string parameter.
 */
using System.Collections.Generic;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// PROFINET接口IO模块视图映射器
    /// </summary>
    public interface IProfiNetInterfaceSubModuleViewMapper
    {
        List<ProfiNetInterfaceSubModuleViewEntity> SelectModuleList(string param);
        ProfiNetInterfaceSubModuleViewEntity SelectModule(string param);
    }
}
