using System;

namespace PRIDALOR.CRB
{
  /// <summary>
  /// Unit of quantity, made from its abbreviation; KuerzelXML is the form read from and written to
  /// the X451 file.
  /// </summary>
  [Serializable]
  public class Mengeneinheit
  {
    public string KuerzelXML { get; set; }

    public Mengeneinheit(string kuerzel)
    {
      KuerzelXML = kuerzel;
    }
  }
}
