/*
 * Reads and writes one condition element and finds conditions by number. ReadX451 reads the id
 * attributes once and resolves refElement to an already listed condition with the same eleId, or
 * to itself. It then stores each child element's converted text on that object and logs unknown
 * child names. WriteX451 emits the fields in a fixed order, skipping nulls, and GetByID looks a
 * condition up in x451CatConditionList by ConditionID.
 */
using System;
using System.Xml;
using System.IO;

using PRIDALOR.LIB;

namespace PRIDALOR.SIA451
{
  [Serializable()]
  public class X451CatCondition : X451Element, X451IO
  {
    public X451ConditionTypeEnum ConditionType { get; set; }
    /// <summary>
    /// Non-nullable, like Level and ConditionValue: if the element is absent the value stays 0 and
    /// is still written, e.g. as &lt;ConditionID&gt;0&lt;/ConditionID&gt;.
    /// </summary>
    public int ConditionID { get; set; }
    public int Level { get; set; }
    /// <summary>
    /// Nullable fields such as RefLevel are written only when their element was read; absent means
    /// no output.
    /// </summary>
    public int? RefLevel { get; set; }
    public string Name { get; set; }
    public string Considered { get; set; }
    public decimal? NetConditionValue { get; set; }
    public decimal ConditionValue { get; set; }
    public string CalcType { get; set; }
    public decimal? GrossConditionValue { get; set; }
    public X451TimeStamp ValidDate { get; set; }
    public uint? ValidPeriod { get; set; }


    //X451
    public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
    {
      while (bElementEnds == false)
      {
        ReadAttributes(reader);
        // Repeated each pass, but once refElement is set GetElementReference returns it unchanged.
        // The first pass may pick an earlier list entry with the same eleId, so the values below
        // fill that entry instead of this new object.
        refElement = GetElementReference(x451.x451CatConditionList) as X451CatCondition;

        // A self-closing condition has no children and no end tag, so the loop must stop here, or
        // it would read on into the following elements.
        if (reader.IsEmptyElement && reader.Name == "X451CatCondition")
        {
          bElementEnds = true;
        }
        else
        {
          reader.Read();
          if (reader.IsStartElement())
          {
            switch (reader.Name)
            {
              case "ConditionType":
                ((X451CatCondition)refElement).ConditionType = new X451ConditionTypeEnum();
                ((X451CatCondition)refElement).ConditionType.Condition = reader.ReadString();
                break;
              case "ConditionID":
                ((X451CatCondition)refElement).ConditionID = XmlConvert.ToInt32(reader.ReadString());
                break;
              case "Level":
                ((X451CatCondition)refElement).Level = XmlConvert.ToInt32(reader.ReadString());
                break;
              case "RefLevel":
                ((X451CatCondition)refElement).RefLevel = XmlConvert.ToInt32(reader.ReadString());
                break;
              case "Name":
                ((X451CatCondition)refElement).Name = reader.ReadString();
                break;
              case "Considered":
                ((X451CatCondition)refElement).Considered = reader.ReadString();
                break;

              case "NetConditionValue":
                ((X451CatCondition)refElement).NetConditionValue = XmlConvert.ToDecimal(reader.ReadString());
                break;
              case "ConditionValue":
                // exception u.U. bei 
                //  <ConditionValue><ALLG ref="d3_entity_111" xsi:nil="true"></ALLG></ConditionValue> hier wird decimal erwartet
                ((X451CatCondition)refElement).ConditionValue = Convert.ToDecimal(XmlConvert.ToDouble(reader.ReadString()));
                break;
              case "CalcType":
                ((X451CatCondition)refElement).CalcType = reader.ReadString();
                break;

              case "GrossConditionValue":
                ((X451CatCondition)refElement).GrossConditionValue = XmlConvert.ToDecimal(reader.ReadString());
                break;

              case "ValidDate":
                ((X451CatCondition)refElement).ValidDate = new X451TimeStamp();
                ((X451CatCondition)refElement).ValidDate.TimeStamp = XmlConvert.ToInt64(reader.ReadString());
                break;

              case "ValidPeriod":
                ((X451CatCondition)refElement).ValidPeriod = XmlConvert.ToUInt32(reader.ReadString());
                break;

              default:
                log.Add(D5_Log.eTyp.FEHLER, string.Format("X451CatCondition: unexpected Keyword '{0}'", reader.Name), reader as IXmlLineInfo);
                break;
            }
          }
          else
          {
            // The child elements' own end tags, such as </Name>, pass through here without ending
            // the loop.
            bElementEnds = (reader.Name == "X451CatCondition"); // end of loop!
          }
        }
      }
    }


    public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
    {
      WriteStartElementX451(writer, log);

      WriteElementStringX451("ConditionType", ConditionType.ToXmlString(), writer, log);
      WriteElementStringX451("ConditionID", ConditionID, writer, log);
      WriteElementStringX451("Level", Level, writer, log);
      WriteElementStringX451("RefLevel", RefLevel, writer, log);
      WriteElementStringX451("Name", Name, writer, log);
      WriteElementStringX451("Considered", Considered, writer, log);
      WriteElementStringX451("NetConditionValue", NetConditionValue, null, writer, log);
      WriteElementStringX451("ConditionValue", ConditionValue, null, writer, log);
      
      // Exact string match: only this URL pads, so an empty CalcType becomes one space; any other
      // schema trims, so " A " becomes "A" and an empty value stays empty.
      if (x451.x451SchemaURL == "http://model.sia451.ch/SIA451v2009.xsd")
      {
        // im Schema 451 2009 LengthOfString="1"
        if (CalcType != null) WriteElementStringX451("CalcType", CalcType.PadRight(1, ' '), writer, log);
      }
      else
      {
        // wichtig
        if (CalcType != null) WriteElementStringX451("CalcType", CalcType.Trim(), writer, log);
      }
      
      // Unlike the other decimals, written with exactly five decimal places in de-CH formatting
      // (12.3 gets four trailing zeros) instead of the invariant XmlConvert form.
      WriteElementStringX451("GrossConditionValue", GrossConditionValue, "F5", writer, log);

      if (ValidDate != null)
      {
        // A ValidDate whose day is the zero DateTime value is treated as unset and omitted.
        if (ValidDate.DateTime.Date.Ticks != 0)
        {
          WriteElementStringX451("ValidDate", ValidDate, writer, log);
        }
      }
      // Written through the decimal? writer; null writes nothing.
      WriteElementStringX451("ValidPeriod", ValidPeriod, null, writer, log);

      WriteEndElementX451(writer, textwriter, log);
    }

    /// <summary>
    /// Linear scan in list order; with duplicate ConditionIDs the first one wins, and no match
    /// returns null.
    /// </summary>
    public static X451CatCondition GetByID(int ConditionID, X451 x451)
    {
      for (int i = 0; i < x451.x451CatConditionList.Count; i++)
      {
        X451CatCondition cond = x451.x451CatConditionList[i] as X451CatCondition;
        if (cond.ConditionID == ConditionID)
        {
          return cond;
        }
      }
      return null;
    }
  }
}
