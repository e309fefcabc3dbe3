/*
 * Read-only item contract. TMSIManagerImpl keys items by TName, groups them under TParentName and
 * sorts siblings by TOrderNumber.
 */
using System;
using Mimevan.Tools;

namespace ValriNia
{
    public interface ITMSI
    {
        String TParentName
        {
            get;
        }

        String TName
        {
            get;
        }


        Int32 TOrderNumber
        {
            get;
        }
    }
}
