/*
 * Data access contract listing slave COM protocol view entities for a parameter.
 */
using System.Collections.Generic;
using PelmeDor.P700.Entity;

namespace PelmeDor.P700.Dao
{
    public interface ISlaveCOMProtocolViewMapper
    {
        List<SlaveCOMProtocolViewEntity> SelectProtocolList(string param);
    }
}
