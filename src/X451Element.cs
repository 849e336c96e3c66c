using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Globalization;

using PRIDALOR.LIB;

namespace PRIDALOR.SIA451
{
  /// <summary>
  /// Base of every X451 element: it holds the id/ref pair that links elements across the file.
  /// </summary>
  [Serializable()]
  public class X451Element
  {
    [NonSerialized]
    public bool bElementEnds;

    public string eleId { get; set; }
    public string refId { get; set; }
    public X451Element refElement;

    [NonSerialized]
    public IXmlLineInfo LineInfo;
        
    //Methods ---------------------------------------------------------------
    public void AddToList(ArrayList list)
    {
      bool bFind = false;
      for (int i = 0; i < list.Count && bFind == false; i++)
      {
        X451Element element = list[i] as X451Element;
        if (element.eleId == eleId) bFind = true;
      }
      if (bFind == false) list.Add(this);
    }

    public void ReadAttributes(XmlReader reader)
    {
      IXmlLineInfo info = reader as IXmlLineInfo;

      // Only the first call records a position and reads the attributes; ReadX451 loops call this
      // on every read step, so the element keeps its start line and its own id and ref.
      if (LineInfo == null)
      {
        LineInfo = new XmlLineInfo();
        ((XmlLineInfo)LineInfo).LineNumber = info.LineNumber;
        ((XmlLineInfo)LineInfo).LinePosition = info.LinePosition;
      }
      else return;
 
      if (reader.HasAttributes)
      {
        while (reader.MoveToNextAttribute())
        {
          if (reader.Name == "id")
          {
            // A ref read before the id was taken as eleId: it is the foreign link.
            if (eleId != null) refId = eleId;
            eleId = reader.Value;
          }
          else if (reader.Name == "ref")
          {
            // An element that carries only ref is keyed by the referenced id, so it resolves to
            // the element it points to. With both id and ref, in either order, ref becomes a
            // foreign link in refId.
            if (eleId == null) eleId = reader.Value;
            else refId = reader.Value;
          }
        }

        // Move the reader back to the element node.
        reader.MoveToElement();
      }
    }

    /// <summary>
    /// Returns the first element in the given lists with the same eleId, so data read from a later
    /// occurrence is merged into that instance. Returns this when there is no id, no list or no
    /// match; a refElement already set wins over any search.
    /// </summary>
    public X451Element GetElementReference(params ArrayList[] list)
    {
      if (eleId == null) return this;
      if (refElement != null) return refElement;
      if (list == null) return this;
      
      for (int i = 0; i < list.Length; i++)
      {
        if (list[i] != null)
        {
          for (int j = 0; j < list[i].Count; j++)
          {
            X451Element element = list[i][j] as X451Element;
            if (element.eleId == eleId) return element;
          }
        }
      }
      return this;
    }
    /// <summary>
    /// Resolves refId, the foreign link, rather than eleId; null when no list holds it.
    /// </summary>
    public X451Element GetForeignReference(params ArrayList[] list)
    {
      if (list == null) return null;
      for (int i = 0; i < list.Length; i++)
      {
        if (list[i] != null)
        {
          for (int j = 0; j < list[i].Count; j++)
          {
            X451Element element = list[i][j] as X451Element;
            if (element.eleId == refId) return element;
          }
        }
      }
      return null;
    }


    //X451-----------------------------------------------------------------------------
    public void WriteStartElementX451(XmlWriter writer, D5_Log log)
    {
      Type type = this.GetType();
      writer.WriteStartElement(type.Name);

      // Attribute: id
      if (eleId != null) writer.WriteAttributeString("id", eleId);
    }

    public void WriteStartElementX451(string refId, XmlWriter writer, D5_Log log)
    {
      WriteStartElementX451(writer, log);

      // Attribute: ref
      if (refId != null) writer.WriteAttributeString("ref", refId);
    }
        
    public void WriteEndElementX451(XmlWriter writer, TextWriter textwriter, D5_Log log)
    {
      writer.WriteEndElement();
      textwriter.WriteLine();
    }

    //
    // Verlinkung
    //
    private void WriteRefX451(string elementname, string elementtypename, XmlWriter writer, D5_Log log)
    {
      if (elementname != "") writer.WriteStartElement(elementname);

      writer.WriteStartElement(elementtypename);
      writer.WriteAttributeString("xsi", "nil", "http://www.w3.org/2001/XMLSchema-instance", XmlConvert.ToString(true));
      writer.WriteAttributeString("ref", eleId);
      writer.WriteEndElement();

      if (elementname != "") writer.WriteEndElement();
    }
    public void WriteRefX451(string elementname, X451Element value, XmlWriter writer, D5_Log log)
    {
      if (value != null)
      {
        // Element:
        Type type = value.GetType();   
        // Called on value, so the ref written is value.eleId and the tag is the runtime type name
        // of value.
        value.WriteRefX451(elementname, type.Name, writer, log);
      }
    }

    //
    // Schreiben von Basisdatentypen
    //
    public void WriteElementStringX451(string elementname, string value, XmlWriter writer, D5_Log log)
    {
      if (value != null)
      {
        writer.WriteElementString(elementname, value);
      }
    }

    public void WriteElementRawStringX451(string elementname, string value, XmlWriter writer, D5_Log log)
    {
      if (value != null)
      {
        // http://msdn.microsoft.com/en-us/library/system.xml.xmlwriter.writestring.aspx
        // In XML, lines are terminated with a single line feed ('\n') character. This is fine for lines ending on Unix machines, 
        // but lines do not end this way on Windows machines. It is necessary to preserve the carriage return (#xD) it enters as a 
        // character entity reference as &#xD;. Otherwise newlines are normalized to \n by the parser, and your carriage return is lost. That is:
        value = value.Replace("&#xA;", "\n");

        // replace XML content by entities, otherwise the reader will translate back those characters
        value = value.Replace("&", "&amp;");
        value = value.Replace("'", "&apos;");
        value = value.Replace("<", "&lt;");
        value = value.Replace(">", "&gt;");
        value = value.Replace("\"", "&quot;");

        writer.WriteStartElement(elementname);
        // but carriage return should be preserved
        writer.WriteRaw(value.Replace("\r", "&#xD;").Replace("\n", "&#xA;"));
        writer.WriteEndElement();
      }
    }

    //
    // Schreiben von Komplexwert in Attribut value
    //
    public void WriteElementStringX451(string elementname, X451IObase value, XmlWriter writer, D5_Log log)
    {
      if (value != null)
      {
        WriteElementStringX451(elementname, value.ToXmlString(), writer, log);
      }
    }

    //
    // Schreiben von Basisdatentypen
    //
    public void WriteElementStringX451(string elementname, decimal? value, string format, XmlWriter writer, D5_Log log)
    {
      if (value != null)
      {
        // Without a format the value is written invariantly by XmlConvert; with a format it goes
        // through the de-CH culture.
        if (format == null)
          WriteElementStringX451(elementname, XmlConvert.ToString(value.Value), writer, log);
        else
          WriteElementStringX451(elementname, value.Value.ToString(format, CultureInfo.CreateSpecificCulture("de-CH")), writer, log);
      }
    }
    public void WriteElementStringX451(string elementname, bool? value, XmlWriter writer, D5_Log log)
    {
      if (value != null)
      {
        WriteElementStringX451(elementname, XmlConvert.ToString(value.Value), writer, log);
      }
    }
    public void WriteElementStringX451(string elementname, int? value, XmlWriter writer, D5_Log log)
    {
      if (value != null)
      {
        WriteElementStringX451(elementname, XmlConvert.ToString(value.Value), writer, log);
      }
    }
  }
}
