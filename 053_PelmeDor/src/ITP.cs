using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace PelmeDor
{
    /// <summary>
    /// The open host project: one agent per resource with a factory.
    /// </summary>
    public interface ITP : IEnumerable<ITRAgent>
    {
        string ProjectPath { get; set; }

        string ProjectName { get; set; }

        string ProjectDataPath { get; set; }

        System.Windows.Forms.Control GetExplorer();

        void AddTR(JToken param);

        void DeleteTR(JToken param);

        void SwitchTR(JToken param);

        ITRAgent GetTR(JToken param);

        void Open();

        void Close();
    }
}
