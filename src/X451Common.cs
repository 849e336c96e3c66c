/*
 * Holds the relation between an X451CatCondition and the objects it applies to, plus small shared
 * helpers: xsd:boolean text conversion, a settable IXmlLineInfo, and flags for import and export.
 * X451RelAssociatesCondition.ReadX451 parses one RelatedCondition and any number of RelatedObjects
 * groups. It hands each nested element to that type's own ReadX451 and registers most of them in
 * the document's lists. WriteX451 replays the groups in the order they were read. GetByCondition
 * finds the relation for a condition by scanning the document's relation list.
 */
using System;
using System.Collections;

using System.Xml;       // XmlWriter
using System.Xml.Serialization;

using System.IO;        // TextWriter

using PRIDALOR.LIB;

namespace PRIDALOR.SIA451
{
    [Serializable]
    public class X451RelAssociatesCondition : X451Element, X451IO
    {
        public X451CatCondition RelatedCondition { get; set; }

        /// <summary>
        /// Holds the objects of the group currently being read. After reading, it refers to the
        /// last group, and WriteX451 uses it only when RelatedObjectsList is empty.
        /// </summary>
        ArrayList _RelatedObjects = new ArrayList();
        public ArrayList RelatedObjects { get { return _RelatedObjects; } set { _RelatedObjects = value; } }

        /// <summary>
        /// Counts the RelatedObjects groups read so far. The attribute excludes only this counter
        /// from serialization, not the list that follows.
        /// </summary>
        [NonSerialized]
        int RelatedObjectsListCount;
        /// <summary>
        /// One ArrayList per RelatedObjects group, in file order. It has no setter, so only
        /// ReadX451 fills it.
        /// </summary>
        ArrayList _RelatedObjectsList = new ArrayList();
        public ArrayList RelatedObjectsList { get { return _RelatedObjectsList; } }


        public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
        {
            // Same node-by-node loop as the other X451 readers; the flag is also set from inside
            // the switch to abandon the element after an unexpected tag.
            while (!bElementEnds)
            {
                ReadAttributes(reader);
                // Looked up on every pass. A null result makes the casts below throw when they
                // assign.
                refElement = GetElementReference(x451.x451RelAssociatesConditionList) as X451RelAssociatesCondition;
                // A self-closing element has no end tag to wait for, so the loop must stop on it
                // directly.
                if ((reader.IsEmptyElement) && (reader.Name == "X451RelAssociatesCondition"))
                    bElementEnds = true;
                else
                {
                    reader.Read();
                    if (reader.IsStartElement())
                        switch (reader.Name) 
                        {
                            case  "RelatedCondition":
                            bool bRC = false;
                            // Reads up to </RelatedCondition>. Each X451CatCondition found
                            // replaces the previous one and is registered in the document's
                            // condition list.
                            while (!bRC)
                            {
                                reader.Read();
                                if (reader.IsStartElement())
                                {
                                    if (reader.Name == "X451CatCondition")
                                    {
                                        X451CatCondition x451CatCondition = new X451CatCondition();
                                        x451CatCondition.ReadX451(x451, reader, log);
                                        ((X451RelAssociatesCondition)refElement).RelatedCondition = (X451CatCondition)x451CatCondition.refElement;
                                        ((X451RelAssociatesCondition)refElement).RelatedCondition.AddToList(x451.x451CatConditionList);
                                    }
                                    else // error
                                    {
                                        // An unexpected tag ends both this block and the whole
                                        // element.
                                        log.Add(D5_Log.eTyp.Error, string.Format("X451RelAssociatesCondition: unexpected Keyword '{0}' while reading 'RelatedCondition'", reader.Name), reader as IXmlLineInfo);
                                        bRC = true;
                                        bElementEnds = true;
                                    }
                                }
                                else // end of RelatedCondition
                                    bRC = reader.Name == "RelatedCondition";
                            }
                            break;

                            case "RelatedObjects":
                            // Example: with two RelatedObjects blocks, the first fills the initial
                            // list because the count is 0. The second sees count 1 and starts a
                            // fresh list, so each block keeps its own objects and both lists end
                            // up in RelatedObjectsList.
                            if (((X451RelAssociatesCondition)refElement).RelatedObjectsListCount > 0)
                                ((X451RelAssociatesCondition)refElement)._RelatedObjects = new ArrayList();

                            ((X451RelAssociatesCondition)refElement).RelatedObjectsListCount++;

                            bool bRO = false;
                            // Reads up to </RelatedObjects>. Each recognised element is parsed by
                            // its own ReadX451, and its refElement is appended in file order.
                            while (!bRO)
                            {
                                reader.Read();
                                if (reader.IsStartElement())
                                {
                                    if (reader.Name == "X451Award")
                                    {
                                        X451Award x451Award = new X451Award();
                                        x451Award.ReadX451(x451, reader, log);
                                        ((X451RelAssociatesCondition)refElement).RelatedObjects.Add(x451Award.refElement);
                                    }
                                    else if (reader.Name == "X451CatChapter")
                                    {
                                        X451CatChapter x451CatChapter = new X451CatChapter();
                                        x451CatChapter.ReadX451(x451, reader, log);
                                        // Chapters, classifications, classification items and
                                        // quantities are also registered in the document list for
                                        // their type.
                                        x451CatChapter.refElement.AddToList(x451.x451CatChapterList);
                                        ((X451RelAssociatesCondition)refElement).RelatedObjects.Add(x451CatChapter.refElement);
                                    }
                                    else if (reader.Name == "X451Classification")
                                    {
                                        X451Classification x451Classification = new X451Classification();
                                        x451Classification.ReadX451(x451, reader, log);
                                        x451Classification.refElement.AddToList(x451.x451ClassificationList);
                                        ((X451RelAssociatesCondition)refElement).RelatedObjects.Add(x451Classification.refElement);
                                    }
                                    else if (reader.Name == "X451ClassificationItem")
                                    {
                                        X451ClassificationItem x451ClassificationItem = new X451ClassificationItem();
                                        x451ClassificationItem.ReadX451(x451, reader, log);
                                        x451ClassificationItem.refElement.AddToList(x451.x451ClassificationItemList);
                                        ((X451RelAssociatesCondition)refElement).RelatedObjects.Add(x451ClassificationItem.refElement);
                                    }
                                    else if (reader.Name == "X451Quantity")
                                    {
                                        X451Quantity x451Quantity = new X451Quantity();
                                        x451Quantity.ReadX451(x451, reader, log);
                                        x451Quantity.refElement.AddToList(x451.x451QuantityList);
                                        ((X451RelAssociatesCondition)refElement).RelatedObjects.Add(x451Quantity.refElement);
                                    }
                                    else
                                    {
                                        // Any other tag ends this group and the whole element. The
                                        // objects gathered so far are still added to
                                        // RelatedObjectsList after the loop.
                                        log.Add(D5_Log.eTyp.Error, string.Format("X451RelAssociatesCondition: unexpected Keyword '{0}' while reading 'RelatedObjects'", reader.Name), reader as IXmlLineInfo);
                                        bRO = true;
                                        bElementEnds = true;
                                    }
                                }
                                else // end of RelatedObjects
                                    bRO = reader.Name == "RelatedObjects";
                            }
                            ((X451RelAssociatesCondition)refElement).RelatedObjectsList.Add(((X451RelAssociatesCondition)refElement)._RelatedObjects);
                            break;

                            default:
                                // Unknown tags are logged and reading continues with the next
                                // node.
                                log.Add(D5_Log.eTyp.Error, string.Format("X451RelAssociatesCondition: unexpected Keyword '{0}'", reader.Name), reader as IXmlLineInfo);
                                break;
                        }
                    else
                        bElementEnds = reader.Name == "X451RelAssociatesCondition";
                }
            }
        }

        /// <summary>
        /// Writes one group. An empty list produces no element at all, not an empty
        /// &lt;RelatedObjects/&gt;.
        /// </summary>
        private void WriteRelatedObjects(ArrayList RelatedObjects, X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
        {
            if (RelatedObjects.Count > 0)
            {
                writer.WriteStartElement("RelatedObjects");
                foreach (object o in RelatedObjects)
                {
                    // Each entry is written as a reference chosen by its runtime type. An entry of
                    // any other type is logged with this element's id and skipped, while the rest
                    // of the group is still written.
                    if (o is X451Award)
                        WriteRefX451("", (X451Award)o, writer, log);
                    else if (o is X451Classification)
                        WriteRefX451("", (X451Classification)o, writer, log);
                    else if (o is X451ClassificationItem)
                        WriteRefX451("", (X451ClassificationItem)o, writer, log);
                    else if (o is X451Quantity)
                        WriteRefX451("", (X451Quantity)o, writer, log);
                    else if (o is X451CatChapter)
                        WriteRefX451("", (X451CatChapter)o, writer, log);
                    else
                        log.Add(D5_Log.eTyp.Error, "In der Liste 'RelatedObjects' des Elements mit id='" + eleId + "'\n" +
                                                       "wurde ein 'X451Award', 'X451ClassificationItem',\n" +
                                                       "'X451Classification', 'X451Quantity' oder ein\n" +
                                                       "'X451CatChapter'erwartet\n" +
                                                       "anstelle von '" + o.ToString() + "'", LineInfo);
                }
                writer.WriteEndElement();
            }
        }

        public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
        {
            WriteStartElementX451(writer, log);

            WriteRefX451("RelatedCondition", RelatedCondition, writer, log);

            // After reading, RelatedObjects is the same list as the last entry of
            // RelatedObjectsList. Writing only the list of groups therefore avoids writing that
            // group twice. The single RelatedObjects list is written only when nothing was added
            // to RelatedObjectsList.
            if (RelatedObjectsList.Count == 0) // no linked lists
                WriteRelatedObjects(RelatedObjects, x451, writer, textwriter, log);

            else
                for(int x = 0; x < RelatedObjectsList.Count; x++)
                    WriteRelatedObjects((ArrayList)RelatedObjectsList[x], x451, writer, textwriter, log);

            WriteEndElementX451(writer, textwriter, log);
        }

        /// <summary>
        /// Returns the first relation in the document list whose RelatedCondition is == co. Returns
        /// null when co is null or nothing matches. Every entry must be an
        /// X451RelAssociatesCondition, since a null from the as-cast would throw on the comparison.
        /// </summary>
        public static X451RelAssociatesCondition GetByCondition(X451CatCondition co, X451 x451)
        {
            if (co == null)
                return null;

            for (int i = 0; i < x451.x451RelAssociatesConditionList.Count; i++)
            {
                X451RelAssociatesCondition rac = x451.x451RelAssociatesConditionList[i] as X451RelAssociatesCondition;
                if (rac.RelatedCondition == co)
                    return rac;
            }
            return null;
        }
    }

    public static class xsd_boolean
    {
        /// <summary>
        /// Accepts exactly the four xsd:boolean forms, case-sensitive and without trimming. So
        /// "True", " 1" and null all reach the throw.
        /// </summary>
        public static bool xsd2bool(string value)
        {
            switch (value)
            {
                case "0":
                case "false":
                    return false;

                case "1":
                case "true":
                    return true;
            }
            throw new ArgumentOutOfRangeException("xsd:boolean muss '0', '1', 'true' oder 'false' sein");
        }

        /// <summary>
        /// Always writes the word form, so a "1" read by xsd2bool is written back as "true".
        /// </summary>
        public static string bool2xsd(bool value)
        {
            return value ? "true" : "false";
        }
    }

    /// <summary>
    /// Lets code build line information by hand. HasLineInfo becomes true once either property is
    /// set, even to 0, and never returns to false.
    /// </summary>
    public class XmlLineInfo : IXmlLineInfo
    {
        /// <summary>
        /// Assigning this public field directly leaves HasLineInfo unchanged; only the LineNumber
        /// setter sets the flag.
        /// </summary>
        public int _LineNumber = 0;
        private int _LinePosition = 0;
        private bool _HasLineInfo = false;

        public bool HasLineInfo() { return _HasLineInfo; }

        public int LineNumber
        {
            get { return _LineNumber; }
            set
            {
                _LineNumber = value;
                _HasLineInfo = true;
            }
        }

        public int LinePosition
        {
            get { return _LinePosition; }
            set
            {
                _LinePosition = value;
                _HasLineInfo = true;
            }
        }
    }


    /// <summary>
    /// Flags shared by import and export; every flag starts false.
    /// </summary>
    public class SIA451Options
    {
        public bool bUse_SIATEST_WebService = false;
        public bool bTestAnonym = false;
    }


    /// <summary>
    /// ExportDocCode is not initialised here and keeps its type's default until set.
    /// </summary>
    public class SIA451ExportOptions : SIA451Options
    {
        public DokumentenCode ExportDocCode;
        public bool ExportMengen = false;
        public bool ExportPreise = false;
        public bool ExportKonditionen = false;
    }


    public class SIA451ImportOptions : SIA451Options
    {
        public bool ImportMengen = false;
        public bool ImportPreise = false;
        public bool ImportKonditionen = false;
    }
}
