/*
 * Class-only, non-inherited attribute that marks a repository for scanning and can name its data
 * source.
 */
#pragma warning disable
using Mimevan.Tools.App.Local;
using System;

namespace Mimevan.Tools.Db.Local
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class AppRepositoryAttribute : AppNamesAttribute
    {
        public string DataSource;
    }
}
