/*
 * Helpers the tests share, doing what a calling program does around X451.ReadX451 and
 * X451.WriteX451, but on strings instead of files. Text loads the sample document, Read parses XML
 * text into a new X451, and Write turns an X451 back into text. Wrap puts hand-written child
 * elements under a root, so tests can read small fragments. Write produces no XML declaration,
 * which lets its results be compared as plain strings.
 */
using System.IO;
using System.Xml;

using PRIDALOR.LIB;

namespace PRIDALOR.SIA451.Tests
{
  /// <summary>
  /// Does the caller's part around X451.ReadX451 and X451.WriteX451, as a program using the
  /// library would.
  /// </summary>
  public static class TestDoc
  {
    public const string xsi = "http://www.w3.org/2001/XMLSchema-instance";

    public static string Text()
    {
      // test.xml is read from the output directory, so it has to be copied there with the build.
      return File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "test.xml"));
    }

    public static X451 Read(string xml, D5_Log log)
    {
      X451 x451 = new X451();
      using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
      {
        // Unlike the example program, there is no check of the root name; the reader is simply put
        // on the root element.
        reader.MoveToContent();
        x451.x451SchemaURL = reader.GetAttribute("noNamespaceSchemaLocation", xsi);
        x451.ReadX451(x451, reader, log);
      }
      return x451;
    }

    /// <summary>
    /// Formatting.None gives output with no whitespace between elements, which tests use to read
    /// fields that follow each other directly.
    /// </summary>
    public static string Write(X451 x451, D5_Log log, Formatting formatting = Formatting.Indented)
    {
      StringWriter textwriter = new StringWriter();
      XmlTextWriterX451 writer = new XmlTextWriterX451(textwriter);
      writer.Formatting = formatting;
      writer.WriteStartElement("X451");
      writer.WriteAttributeString("xmlns", "xsi", null, xsi);
      if (x451.x451SchemaURL != null)
        writer.WriteAttributeString("noNamespaceSchemaLocation", xsi, x451.x451SchemaURL);
      x451.WriteX451(x451, writer, textwriter, log);
      writer.WriteEndElement();
      // Flush is needed before ToString, or output still buffered in the XML writer would be
      // missing.
      writer.Flush();
      return textwriter.ToString();
    }

    /// <summary>
    /// Wraps child elements into an indented X451 root.
    /// </summary>
    public static string Wrap(string children)
    {
      return "<X451 xmlns:xsi=\"" + xsi + "\">\n" + children + "\n</X451>";
    }
  }
}
