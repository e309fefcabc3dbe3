namespace PelmeDor.P600.Service
{
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Declares one operation that adds a group from JSON and returns a string.
    /// </summary>
    public interface IDataLinkCPUAAMemoryHelper
    {
        string AddGroup(JToken param);
    }
}
