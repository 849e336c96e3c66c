/*
 * Small text-valued building blocks used by other X451 elements. X451Label can parse itself from
 * an <X451Label> element and write itself back as a plain element. X451Text and X451TimeStamp only
 * supply their XML text through ToXmlString. X451TimeStamp also converts its whole-second Unix
 * value to and from a local DateTime.
 */
using System;

using System.Xml;       // XmlWriter
using System.Xml.Serialization;

using System.IO;        // TextWriter

using PRIDALOR.LIB;

namespace PRIDALOR.SIA451
{
    [Serializable]
    public class X451Label : X451Element, X451IO, X451IObase
    {
        public string Label { get; set; }

        public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
        {
            while (!bElementEnds)
            {
                ReadAttributes(reader);
                // No list is passed, and the text is stored on this instance rather than on
                // refElement.
                refElement = GetElementReference(null) as X451Label;
                if ((reader.IsEmptyElement) && (reader.Name == "X451Label"))
                    bElementEnds = true;
                else
                {
                    reader.Read();
                    if (reader.IsStartElement())
                        switch (reader.Name)
                        {
                            case "X451Label":
                                Label = reader.ReadString();
                                break;

                            default:
                                log.Add(D5_Log.eTyp.Error, string.Format("X451Label: unexpected Keyword '{0}'", reader.Name), reader as IXmlLineInfo);
                                // Its text is read past, so it does not become the label.
                                reader.ReadString();
                                break;
                        }
                    else
                    {
                        // Example: for <X451Label>abc</X451Label>, the first Read lands on the
                        // text node, which is not a start tag, so "abc" becomes Label. The next
                        // Read reaches the closing tag, which has no value and ends the loop.
                        if (reader.HasValue) 
                            Label= reader.Value;

                        bElementEnds = (reader.Name == "X451Label");
                    }
                }
            }
        }

        public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
        {

            // Writes only the text element, bypassing WriteStartElementX451 and
            // WriteEndElementX451.
            writer.WriteElementString("X451Label", Label);
        }

        public string ToXmlString()
        {
            return Label;
        }
    }

    [Serializable]
    public class X451Text : X451IObase
    {
        public string Text { get; set; }

        public string ToXmlString()
        {
            return Text;
        }
    }


    [Serializable]
    public class X451TimeStamp : X451IObase
    {
        public long TimeStamp { get; set; }

        public DateTime DateTime
        {
            get
            {
                // E.g. 86400 gives 1970-01-02 00:00 UTC, then shown in local time.
                return DateTime.UnixEpoch.AddTicks(TimeStamp * TimeSpan.TicksPerSecond).ToLocalTime();
            }

            set
            {
                // ToUniversalTime treats values of unspecified kind as local time. The integer
                // division below truncates toward zero, so 00:00:01.9 UTC is stored as 1.
                TimeSpan ts = value.ToUniversalTime().Subtract(DateTime.UnixEpoch);

                TimeStamp = ts.Ticks / TimeSpan.TicksPerSecond;
            }
        }

        public string ToXmlString()
        {
            // XmlConvert gives culture-independent digits, for example "86400".
            return XmlConvert.ToString(TimeStamp);
        }
    }
}
