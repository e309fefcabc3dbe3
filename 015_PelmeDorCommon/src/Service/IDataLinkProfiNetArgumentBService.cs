using Mimevan.Tools.App.Local;
using Mimevan.Tools.Bus.Local;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.Service
{
    /// <summary>
    /// Declared from its implementation DataLinkProfiNetArgumentBServiceImpl.
    /// </summary>
    public interface IDataLinkProfiNetArgumentBService
    {
        void DeleteArgumentList(string param);
    }
}
