using System.Collections;
using System.Xml;

namespace PRIDALOR.LIB
{
  /// <summary>
  /// Log that the readers and writers report to. Each entry keeps its type, its text and, when the
  /// line info has them, the line and position, in the order they were added.
  /// </summary>
  public class D5_Log
  {
    public enum eTyp
    {
      Info,
      Warning,
      Error,
      ERROR,
      FEHLER
    }

    public class Eintrag
    {
      public eTyp Typ;
      public string Text;
      public int LineNumber;
      public int LinePosition;
    }

    public ArrayList Eintraege = new ArrayList();

    public void Add(eTyp typ, string text)
    {
      Add(typ, text, null);
    }

    public void Add(eTyp typ, string text, IXmlLineInfo lineInfo)
    {
      Eintrag eintrag = new Eintrag();
      eintrag.Typ = typ;
      eintrag.Text = text;
      if (lineInfo != null && lineInfo.HasLineInfo())
      {
        eintrag.LineNumber = lineInfo.LineNumber;
        eintrag.LinePosition = lineInfo.LinePosition;
      }
      Eintraege.Add(eintrag);
    }
  }
}
