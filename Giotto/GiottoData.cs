namespace ASCOM.Giotto
  {
  /// <summary>
  /// Cached panel data; SharedResources declares two fields of this type and reads neither.
  /// </summary>
  public class GiottoData
    {
    }
  }
