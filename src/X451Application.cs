/*
 * Reads and writes the X451Application element of an X451 document. ReadX451 walks the reader one
 * node at a time until the closing X451Application tag and routes each child tag through a switch.
 * The nested ApplicationDeveloper block is handed to X451Organization.ReadX451; the resulting
 * organization is linked in and added to the document's organization list. All parsed values are
 * stored on refElement, the object returned from the document's application list, rather than on
 * this instance. WriteX451 emits the same children in a fixed order between the base start and end
 * helpers.
 */
using System;

using System.Xml;       // XmlWriter
using System.Xml.Serialization;

using System.IO;        // TextWriter

using PRIDALOR.LIB;

namespace PRIDALOR.SIA451
{
    [Serializable]
    public class X451Application : X451Element, X451IO
    {
        public X451Organization ApplicationDeveloper { get; set; }

        public string Version { get; set; }

        public string ApplicationFullName { get; set; }

        public string ApplicationIdentifier { get; set; }

        public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
        {
            // Each pass advances the reader by at most one node. The ApplicationDeveloper branch
            // also sets this flag, to abandon the whole element after an error.
            while (!bElementEnds)
            {
                ReadAttributes(reader);
                // Looked up again on every pass, after the attributes are read. If the result is
                // not an X451Application it is null, and the assignments below then throw.
                refElement = GetElementReference(x451.x451ApplicationList) as X451Application;
                // A self-closing <X451Application/> has no children and no end tag, so the loop
                // must stop here; otherwise the next Read would move into whatever follows.
                if ((reader.IsEmptyElement) && (reader.Name == "X451Application"))
                    bElementEnds = true;
                else
                {
                    reader.Read();
                    // IsStartElement first skips whitespace. A node that is not a start tag ends
                    // the loop only when it is the closing X451Application tag.
                    if (reader.IsStartElement())
                        switch (reader.Name)
                        {
                            case "ApplicationDeveloper":
                                bool bAD = false;
                                // Consumes everything up to </ApplicationDeveloper>. Each
                                // X451Organization found overwrites the previous one, so when
                                // there are two, the second becomes the developer.
                                while (!bAD)
                                {
                                    reader.Read();
                                    if (reader.IsStartElement())
                                    {
                                        if (reader.Name == "X451Organization")
                                        {
                                            X451Organization x451Organization = new X451Organization();
                                            x451Organization.ReadX451(x451, reader, log);
                                            ((X451Application)refElement).ApplicationDeveloper = (X451Organization)x451Organization.refElement;
                                            ((X451Application)refElement).ApplicationDeveloper.AddToList(x451.x451OrganizationList);
                                        }
                                        else // error
                                        {
                                            // An unexpected tag stops both loops, so any remaining
                                            // children of this application are left unread.
                                            log.Add(D5_Log.eTyp.Error, string.Format("X451Application: unexpected Keyword '{0}' while reading 'ApplicationDeveloper'", reader.Name), reader as IXmlLineInfo);
                                            bAD = true;
                                            bElementEnds = true;
                                        }
                                    }
                                    else // end of ApplicationDeveloper
                                        bAD = reader.Name == "ApplicationDeveloper";
                                }
                                break;

                            // ReadString takes the element's text and leaves the reader on its
                            // closing tag. The next pass's Read then moves on to the following
                            // sibling.
                            case "Version":
                                ((X451Application)refElement).Version = reader.ReadString();
                                break;

                            case "ApplicationFullName":
                                ((X451Application)refElement).ApplicationFullName = reader.ReadString();
                                break;

                            case "ApplicationIdentifier":
                                ((X451Application)refElement).ApplicationIdentifier = reader.ReadString();
                                break;

                            default:
                                // Unknown tags are only logged; the loop keeps running from the
                                // next node.
                                log.Add(D5_Log.eTyp.Error, string.Format("X451Application: unexpected Keyword '{0}'", reader.Name), reader as IXmlLineInfo);
                                break;
                        }
                    else
                        bElementEnds = (reader.Name == "X451Application");
                }
            }
        }

        public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
        {
            // Child order is fixed here: developer, then Version, ApplicationFullName and
            // ApplicationIdentifier.
            WriteStartElementX451(writer, log);
            // The developer is written through WriteRefX451 rather than through its own WriteX451.
            WriteRefX451("ApplicationDeveloper", ApplicationDeveloper, writer, log);
            WriteElementStringX451("Version", Version, writer, log);
            WriteElementStringX451("ApplicationFullName", ApplicationFullName, writer, log);
            WriteElementStringX451("ApplicationIdentifier", ApplicationIdentifier, writer, log);
            WriteEndElementX451(writer, textwriter, log);
        }
    }
}
