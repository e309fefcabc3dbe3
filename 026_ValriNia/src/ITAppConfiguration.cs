/*
 * Extends the TorvoLin ITAppConfiguration with four read-only directory path strings and an
 * IsAdministrator flag that, unlike them, can also be set.
 */
using System;
using Mimevan.Tools;
using Mimevan.Tools.Config;

namespace ValriNia
{
    public interface ITAppConfiguration : global::TorvoLin.ITAppConfiguration
    {
        String TempDirectory
        {
            get;
        }

        String DocumentDirectory
        {
            get;
        }

        String StaticDataDirectory
        {
            get;
        }

        String ConfigDirectory
        {
            get;
        }

        Boolean IsAdministrator
        {
            get;
            set;
        }
    }
}
