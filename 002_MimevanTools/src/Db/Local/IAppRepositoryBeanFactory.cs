/*
 * Internal repository factory contract with a settable factory id, bean Type and data source
 * string.
 */
using Mimevan.Tools.App.Local;
using System;

namespace Mimevan.Tools.Db.Local
{
    internal interface IAppRepositoryBeanFactory : IAppBeanFactory, IAppFactory
    {
        string FactoryId { get; set; }

        Type BeanType { get; set; }

        string DataSource { get; set; }
    }
}
