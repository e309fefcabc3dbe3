/*
 * Data-access contract returning module view entities selected by a parent id and a GSD file id.
 */
using System;
using System.Collections.Generic;
using PelmeDor.Common.GSD.Project.Entity;

namespace PelmeDor.Common.GSD.Project.Dao
{
    public interface IGSDModuleViewMapper
    {

        List<GSDModuleViewEntity> SelectModuleList(String parentId, String gsdFileId);
    }
}
