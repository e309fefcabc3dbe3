/*
 * Disposable holder that collects JSON data through AddData and renders a view.
 */
using System;
using Newtonsoft.Json.Linq;

namespace PelmeDor.Common.GSD.Project.Pojo
{
    public interface IPojo : IDisposable
    {

        void AddData(JToken param);

        JToken ToView();
    }
}
