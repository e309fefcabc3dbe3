using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Service
{
    /// <summary>
    /// Both calls read and write the same context token, so the backup target is expected to be
    /// placed there first.
    /// </summary>
    public interface IDataLinkGSDFileAAService
    {
        /// <summary>
        /// 获取备份目标
        /// </summary>
        /// <param name="contextJToken"></param>
        void GetBackUpTarget(JToken contextJToken);

        /// <summary>
        /// 备份
        /// </summary>
        /// <param name="contextJToken"></param>
        void BackUp(JToken contextJToken);
    }
}
