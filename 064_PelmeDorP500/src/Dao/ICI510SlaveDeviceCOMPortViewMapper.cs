/*
 * Data-access contract returning CI510SlaveDeviceCOMPortViewEntity rows, either as lists or as a
 * single entity.
 */
using System;
using System.Collections.Generic;
using PelmeDor.P500.Entity;

namespace PelmeDor.P500.Dao
{
    public interface ICI510SlaveDeviceCOMPortViewMapper
    {
        List<CI510SlaveDeviceCOMPortViewEntity> SelectPortList(string param);
        /// <summary>
        /// Filters by a parent id together with a list of port type names.
        /// </summary>
        List<CI510SlaveDeviceCOMPortViewEntity> SelectPortListByPortTypeName(string parentId, List<String> portTypeNameList);
        /// <summary>
        /// Returns one entity rather than a list, looked up by parent id and path.
        /// </summary>
        CI510SlaveDeviceCOMPortViewEntity SelectPortByPath(string parentId, string path);
    }
}
