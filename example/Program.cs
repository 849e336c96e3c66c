/*
 * Reads an X451 XML file into an X451 object, prints how many objects each list holds and the
 * number, unit and text of each catalogue position, then writes the same document to a second
 * file. The caller does the work around the library calls. It checks the root element and takes
 * the schema location from it before ReadX451 reads the children. For writing, it opens the root
 * element and declares the xsi namespace before WriteX451 writes the children, and closes the root
 * afterwards. Read and write both report to one D5_Log, which is printed last.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

using PRIDALOR.LIB;
using PRIDALOR.SIA451;

namespace PRIDALOR.SIA451.Example
{
  /// <summary>
  /// Reads an X451 file, prints a summary and the log, and writes the document back out.
  /// Usage: Example input.xml output.xml
  /// </summary>
  public class Program
  {
    /// <summary>
    /// Namespace in which the schema location attribute is both looked up on reading and written on
    /// output.
    /// </summary>
    const string xsi = "http://www.w3.org/2001/XMLSchema-instance";

    public static int Main(string[] args)
    {
      // Exit codes: 2 for wrong usage, 1 when the root is not X451, 0 after the output is written.
      if (args.Length != 2)
      {
        Console.Error.WriteLine("Usage: Example input.xml output.xml");
        return 2;
      }

      X451 x451 = new X451();
      D5_Log log = new D5_Log();

      using (XmlReader reader = XmlReader.Create(args[0]))
      {
        // MoveToContent skips the declaration, comments and whitespace, so Name and GetAttribute
        // below refer to the root element.
        reader.MoveToContent();
        if (reader.Name != "X451")
        {
          Console.Error.WriteLine("No X451 root element in " + args[0]);
          return 1;
        }
        // GetAttribute gives null when the root has no schema location; the writer below then
        // leaves the attribute out.
        x451.x451SchemaURL = reader.GetAttribute("noNamespaceSchemaLocation", xsi);
        // The reader stands on the root; unexpected keywords end up as log entries rather than
        // stopping the read.
        x451.ReadX451(x451, reader, log);
      }

      // Project and award stay null when the file has no such element, so they are printed as "-".
      Console.WriteLine("Project: " + (x451.x451Project == null ? "-" : x451.x451Project.Name));
      Console.WriteLine("Award:   " + (x451.x451Award == null ? "-" : x451.x451Award.Name));
      Console.WriteLine("Applications: " + x451.x451ApplicationList.Count);
      Console.WriteLine("Organizations: " + x451.x451OrganizationList.Count);
      Console.WriteLine("Persons: " + x451.x451PersonList.Count);
      Console.WriteLine("PersonsAndOrganizations: " + x451.x451PersonAndOrganizationList.Count);
      Console.WriteLine("PostalAddresses: " + x451.x451PostalAddressList.Count);
      Console.WriteLine("TelecomAddresses: " + x451.x451TelecomAddressList.Count);
      Console.WriteLine("CalendarDates: " + x451.x451CalendarDateList.Count);
      Console.WriteLine("OwnerHistories: " + x451.x451OwnerHistoryList.Count);
      Console.WriteLine("Classifications: " + x451.x451ClassificationList.Count);
      Console.WriteLine("ClassificationDates: " + x451.x451CalendarDateClassificationList.Count);
      Console.WriteLine("ClassificationItems: " + x451.x451ClassificationItemList.Count);
      Console.WriteLine("ClassificationItemRelationships: " + x451.x451ClassificationItemRelationshipList.Count);
      Console.WriteLine("RelAssociatesClassifications: " + x451.x451RelAssociatesClassificationList.Count);
      Console.WriteLine("CatChapters: " + x451.x451CatChapterList.Count);
      Console.WriteLine("CatPositions: " + x451.x451CatPosList.Count);
      Console.WriteLine("Quantities: " + x451.x451QuantityList.Count);
      Console.WriteLine("RelAssociatesCatPos: " + x451.x451RelAssociatesCatPosList.Count);
      Console.WriteLine("CatConditions: " + x451.x451CatConditionList.Count);
      Console.WriteLine("RelAssociatesConditions: " + x451.x451RelAssociatesConditionList.Count);

      // MakeNummer joins chapter number, language digit, version year and position number, e.g.
      // "241116111100"; with no award it falls back to the German digit and adds an Info entry to
      // the log.
      foreach (X451CatPos x451CatPos in x451.x451CatPosList)
      {
        Console.WriteLine("  " + X451CatPos.MakeNummer(x451CatPos.CatChapter, x451CatPos, x451, log)
          + "  " + x451CatPos.QuantityUnit.KuerzelXML + "  " + x451CatPos.PosTxt);
      }

      // false overwrites an existing file; UTF8Encoding(false) writes no byte order mark.
      using (StreamWriter textwriter = new StreamWriter(args[1], false, new UTF8Encoding(false)))
      {
        XmlTextWriterX451 writer = new XmlTextWriterX451(textwriter);
        writer.Formatting = Formatting.Indented;
        writer.WriteStartDocument();
        // WriteX451 writes only the content of the root, so the root element and the xsi prefix it
        // uses must be opened here first.
        writer.WriteStartElement("X451");
        writer.WriteAttributeString("xmlns", "xsi", null, xsi);
        if (x451.x451SchemaURL != null)
          writer.WriteAttributeString("noNamespaceSchemaLocation", xsi, x451.x451SchemaURL);
        // WriteX451 can add log entries for missing project or award parts and fills in a default
        // DocCode and DocState on the award it writes.
        x451.WriteX451(x451, writer, textwriter, log);
        writer.WriteEndElement();
        writer.WriteEndDocument();
        writer.Flush();
      }

      // Printed after writing so that entries from both reading and writing appear; line and
      // position stay 0 for entries made without line info.
      foreach (D5_Log.Eintrag eintrag in log.Eintraege)
      {
        Console.WriteLine(string.Format("{0}: line {1}, position {2}: {3}", eintrag.Typ, eintrag.LineNumber, eintrag.LinePosition, eintrag.Text));
      }
      Console.WriteLine("Written: " + args[1]);
      return 0;
    }
  }
}
