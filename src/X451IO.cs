using System.IO;
using System.Xml;

using PRIDALOR.LIB;

namespace PRIDALOR.SIA451
{
  /// <summary>
  /// Interface für das Lesen und Schreiben
  /// von Xml/taggemischten Dateien im X451-Format.
  /// </summary>
  /// <include file='Documents/condoc.xml' path='filedesc/file[last()]/fileposition/*'/>
  public interface X451IO
  {
    /// <summary>
    /// Fills x451 from reader; problems go to log.
    /// </summary>
    void ReadX451(X451 x451, XmlReader reader, D5_Log log);
    /// <summary>
    /// Writes x451 to the XML writer and also takes a plain text writer for the mixed tagged form.
    /// </summary>
    void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log);

  }
}
