/*
 * Disposable object that accepts JSON data and renders a JSON view.
 */
using Newtonsoft.Json.Linq;
using System;
namespace PelmeDor.Common.GSD.Pojo
{
  public interface IPojo : IDisposable
  {
    void AddData(JToken param);

    JToken ToView();
  }
}
