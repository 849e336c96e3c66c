namespace PRIDALOR.CRB
{
  /// <summary>
  /// Position number of the catalogue, as X451CatPos.MakeNummer gives it.
  /// </summary>
  public interface IPositionsnummer
  {
  }

  /// <summary>
  /// Keeps the number it is made from and gives it back from ToString(), e.g. "241116111100".
  /// </summary>
  public class Positionsnummer : IPositionsnummer
  {
    private string _nummer;

    public Positionsnummer(string nummer)
    {
      _nummer = nummer;
    }

    public override string ToString()
    {
      return _nummer;
    }
  }
}
