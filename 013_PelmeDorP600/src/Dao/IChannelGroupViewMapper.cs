/*
 * Declares a query returning ChannelGroupViewEntity rows for a string parameter.
 */
using System.Collections.Generic;
using PelmeDor.P600.Entity;

namespace PelmeDor.P600.Dao
{
    public interface IChannelGroupViewMapper
    {
        List<ChannelGroupViewEntity> SeleteModuleList(string param);
    }
}
