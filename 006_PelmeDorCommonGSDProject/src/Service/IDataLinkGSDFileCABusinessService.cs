/*
 * Adds a GSD file given its name, returning a string result.
 */
using System;

namespace PelmeDor.Common.GSD.Project.Service
{
    public interface IDataLinkGSDFileCABusinessService
    {

        String AddFileByName(String param);
    }
}
