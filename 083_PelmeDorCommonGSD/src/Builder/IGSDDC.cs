namespace PelmeDor.Common.GSD.Builder
{
  /// <summary>
  /// Entry point for importing the stored files; GSDDCImpl implements it.
  /// </summary>
  public interface IGSDDC
  {
    void Decompile();
  }
}
