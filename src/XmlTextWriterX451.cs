/*
 * XmlTextWriter that keeps its TextWriter so WriteLine can put bare line breaks between elements.
 */
using System.IO;
using System.Xml;

namespace PRIDALOR.SIA451
{
  public class XmlTextWriterX451:XmlTextWriter
  {
    TextWriter textwriter;

    public XmlTextWriterX451(TextWriter tw):base(tw)
    {
      textwriter = tw;
    }

    public void WriteLine()
    {
      textwriter.WriteLine();
    }
  }
}
