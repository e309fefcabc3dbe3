using System.Collections.Generic;
using PelmeDor.Common.Entity;

namespace PelmeDor.Common.Dao
{
    /// <summary>
    /// 串口数据视图数据库接口封装
    /// </summary>
    public interface IMBSCOMPortViewMapper
    {
        /// <summary>
        /// 通过Id查找符合条件的COM端口列表
        /// </summary>
        /// <param name="param">父节点的Id</param>
        /// <returns>符合条件的COM端口列表</returns>
        List<MBSCOMPortViewEntity> SelectPortList(string param);

        /// <summary>
        /// 通过握手参数查找符合条件的COM端口列表
        /// </summary>
        /// <param name="parentId">父节点的Id</param>
        /// <param name="portTypeNameList">握手参数的名称列表</param>
        /// <returns>符合条件的COM端口列表</returns>
        List<MBSCOMPortViewEntity> SelectPortListByPortTypeName(string parentId, List<string> portTypeNameList);

        /// <summary>
        /// 通过path相似查询获取对应的COM参数
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="path"></param>
        /// <returns></returns>
        MBSCOMPortViewEntity SelectPortByPath(string parentId, string path);
    }
}
