/*
 * Data-access contract returning port submodule view entities for a parent id and a GSD file id.
 */
using System;
using System.Collections.Generic;
using PelmeDor.Common.GSD.Project.Entity;

namespace PelmeDor.Common.GSD.Project.Dao
{
    public interface IGSDPortSubModuleViewMapper
    {

        List<GSDPortSubModuleViewEntity> SelectModuleList(String parentId, String gsdFileId);
    }
}
