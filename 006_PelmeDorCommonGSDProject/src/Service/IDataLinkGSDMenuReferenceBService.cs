/*
 * Contract for deleting all menu references under a parent id passed as a string.
 */
namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDMenuReferenceBService
    {
        /// <summary>
        /// 删除来自父对象id的菜单参考信息列表(根据id)
        /// </summary>
        /// <param name="param"></param>
        void DeleteReferenceList(string param);

    }
}
