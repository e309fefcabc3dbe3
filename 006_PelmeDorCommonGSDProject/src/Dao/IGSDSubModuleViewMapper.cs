/*
 * Data-access contract returning submodule view entities for a given parent id and GSD file id.
 */
using System;
using System.Collections.Generic;
using PelmeDor.Common.GSD.Project.Entity;

namespace PelmeDor.Common.GSD.Project.Dao
{
    public interface IGSDSubModuleViewMapper
    {

        List<GSDSubModuleViewEntity> SelectModuleList(String parentId, String gsdFileId);
    }
}
