using Mimevan.Tools.App.Local;
using System.Collections.Generic;

namespace Mimevan.Tools.Server
{
    /// <summary>
    /// Builds applications from the factories a scanner put into the reptile: each application
    /// gets its own objects, made by those factories under their ids and names.
    /// </summary>
    public class BaseApplicationFactory : IApplicationFactory
    {
        private IAppFactoryReptile FactoryReptile;

        public BaseApplicationFactory(IAppFactoryReptile param)
        {
            FactoryReptile = param;
        }

        public IApplication GenerateApplication()
        {
            IAppReptile reptile = new BaseAppReptile();
            foreach (KeyValuePair<string, IAppFactory> factory in FactoryReptile.FactoryManager.FactoryList)
            {
                IAppObject appObject = factory.Value.GenerateAppObject(reptile);
                if (appObject != null)
                {
                    reptile.AddObjectById(appObject, factory.Key);
                }
            }
            foreach (KeyValuePair<string, string> name in FactoryReptile.NamesManager.NameList)
            {
                reptile.AddName(name.Key, name.Value);
            }
            return new BaseApplication(reptile);
        }

        public void Dispose()
        {
            if (FactoryReptile != null)
            {
                FactoryReptile.Dispose();
                FactoryReptile = null;
            }
        }
    }
}
