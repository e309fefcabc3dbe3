/*
 * Declares a single operation that refreshes the global variable list.
 */
using System.Runtime.Remoting.Messaging;

namespace PelmeDor.Common.CALVOMEX.Remoter
{
    public interface IRefreshVariableListRemoter
    {
        void RefreshVariableList();
    }
}
