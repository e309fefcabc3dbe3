/*
 * Data access contract returning the device access point view rows as a list of entities.
 */
using System.Collections.Generic;
using PelmeDor.Common.GSD.Entity;
namespace PelmeDor.Common.GSD.Dao
{
  public interface IGSDDeviceAccessPointItemViewMapper
  {
    List<GSDDeviceAccessPointItemViewEntity> SelectDeviceList();
  }
}
