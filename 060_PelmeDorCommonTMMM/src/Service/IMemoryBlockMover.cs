/*
 * Defines a movability check, a move attempt that returns a bool, and a move returning nothing,
 * all taking the same JToken parameter.
 */
using Mimevan.Tools.App.Local;
using Mimevan.Tools.DataBase;
using PelmeDor.Common.TMMM.Dao;
using PelmeDor.Common.TMMM.Entity;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.TMMM.Service
{
    public interface IMemoryBlockMover
    {
        /**
         * 是否能够移动
         */
        bool IsMovable(JToken param);

        /**
         * 尝试移动
         */
        bool TryMove(JToken param);

        /**
         * 移动
         */
        void Move(JToken param);
    }
}
