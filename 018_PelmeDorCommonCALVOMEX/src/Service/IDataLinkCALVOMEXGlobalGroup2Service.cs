/*
 * Declares the group add, update, delete and clear operations, each taking JSON, plus a
 * parameterless check to call before deleting.
 */
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.CALVOMEX.Service
{
    public interface IDataLinkCALVOMEXGlobalGroup2Service
    {
        void AddGroup(JToken param);

        void UpdateGroup(JToken param);

        /// <summary>
        /// 删除变量分组之前判断是否可行
        /// </summary>
        bool BeforeDeleteGroupJudge();

        void DeleteGroup(JToken param);

        void ClearGroup(JToken param);
    }
}
