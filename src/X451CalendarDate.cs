/*
 * Holds a day, month and year and reads or writes them as an X451CalendarDate element. The
 * constructor records on the shared X451 object which list the next read should resolve its
 * element reference against. ReadX451 then stores each component on the resolved refElement, which
 * need not be this instance. GetClassificationDate finds a date by eleId in a separate
 * classification list.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using PRIDALOR.LIB;
 
namespace PRIDALOR.SIA451
{
  [Serializable()]
  public class X451CalendarDate : X451Element, X451IO
  {
    // REQUIRED: Tag des Datums
    public int               DayComponent           { get; set; }
    public int               MonthComponent         { get; set; }
    public int               YearComponent          { get; set; }

    /// <summary>
    /// Only sets state on the shared X451 object. The most recently constructed date decides which
    /// list the next ReadX451 uses, so construction and reading must come in pairs.
    /// </summary>
    public X451CalendarDate(X451 x451, ArrayList refList)
    {
      x451.x451CurrentCalendarDateList = refList;
    }

    public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
    {
      // Follows the same node-by-node loop as the other readers: it ends on an empty element or on
      // the X451CalendarDate end tag.
      while (bElementEnds == false)
      {
        ReadAttributes(reader);
        // Resolves the reference against the list chosen by the constructor.
        refElement = GetElementReference(x451.x451CurrentCalendarDateList) as X451CalendarDate;
	      if (reader.IsEmptyElement && reader.Name == "X451CalendarDate")
	      {
	        bElementEnds = true;
	        continue;
	      }
	      reader.Read();
	      if (reader.IsStartElement())
        {
          switch(reader.Name)
          {
            case "DayComponent":
              (refElement as X451CalendarDate).DayComponent = XmlConvert.ToInt32(reader.ReadString());
              break;
            case "MonthComponent":
              (refElement as X451CalendarDate).MonthComponent = XmlConvert.ToInt32(reader.ReadString());
              break;
            case "YearComponent":
              (refElement as X451CalendarDate).YearComponent = XmlConvert.ToInt32(reader.ReadString());
              break;
	          default: 
				      log.Add(D5_Log.eTyp.ERROR, String.Format("X451CalendarDate: unexpected Keyword '{0}'", reader.Name), (IXmlLineInfo)reader);
	          break;
          }
        }
	      else if (reader.Name == "X451CalendarDate")
	        bElementEnds = true;
      }
    }
    
    public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
    {
      WriteStartElementX451(writer, log);
      // Writes this instance's own components, not those of refElement.
      WriteElementStringX451("DayComponent", DayComponent, writer, log);
      WriteElementStringX451("MonthComponent", MonthComponent, writer, log);
      WriteElementStringX451("YearComponent", YearComponent, writer, log);
      WriteEndElementX451(writer, textwriter, log);
    }

    /// <summary>
    /// Searches x451CalendarDateClassificationList in order and returns the first entry whose eleId
    /// equals the argument. It returns null when nothing matches or the list is empty.
    /// </summary>
    public static X451CalendarDate GetClassificationDate(X451 x451, string eleId)
    {
      for (int i = 0; i < x451.x451CalendarDateClassificationList.Count; i++)
      {
        X451CalendarDate calendarDate = x451.x451CalendarDateClassificationList[i] as X451CalendarDate;
        if (calendarDate.eleId == eleId)
          return calendarDate;
      }
      return null;
    }
	
  }
}
