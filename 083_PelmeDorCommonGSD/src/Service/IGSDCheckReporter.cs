/*
 * Collects check reports: add one, clear all, or read them as a JArray.
 */
using Newtonsoft.Json.Linq;
namespace PelmeDor.Common.GSD.Service
{
  public interface IGSDCheckReporter
  {
    void AddReport(JToken param);

    void ClearReportList();

    JArray GetReportList();
  }
}
