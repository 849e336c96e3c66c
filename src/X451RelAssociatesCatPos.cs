/*
 * Reads and writes the relation that ties one catalog position to a set of related objects:
 * quantities, classifications and classification items. ReadX451 builds each nested object with
 * its own reader, registers it in the matching model list and attaches it to the resolved
 * relation. WriteX451 writes the catalog position and the related objects as references.
 * GetByCatPos finds the relation for a given position in the model.
 */
namespace PRIDALOR.SIA451
{
    using PRIDALOR.LIB;
    using System;
    using System.Collections;
    using System.IO;
    using System.Xml;

    [Serializable]
    public class X451RelAssociatesCatPos : X451Element, X451IO
    {
        /// <summary>
        /// Created once per instance and exposed read-only, so callers add to this list rather than
        /// replace it; its entries may be of mixed types.
        /// </summary>
        private ArrayList _RelatedObjects = new ArrayList();

        /// <summary>
        /// Every new relation starts with Reihenfolge set to -1, and nothing else in this class
        /// changes it.
        /// </summary>
        public X451RelAssociatesCatPos()
        {
            Reihenfolge = -1;
        }

        /// <summary>
        /// A null cp returns null without scanning. Otherwise the method returns the first relation
        /// whose RelatedCatPos equals cp under ==, which for class types is reference identity
        /// unless the operator is overloaded. Unlike the X451Quantity lookups, a different object
        /// with the same eleId does not match. No match returns null.
        /// </summary>
        public static X451RelAssociatesCatPos GetByCatPos(X451CatPos cp, X451 x451)
        {
            if (cp == null)
            {
                return null;
            }
            for (int i = 0; i < x451.x451RelAssociatesCatPosList.Count; i++)
            {
                X451RelAssociatesCatPos relation = x451.x451RelAssociatesCatPosList[i] as X451RelAssociatesCatPos;
                if (relation.RelatedCatPos == cp)
                {
                    return relation;
                }
            }
            return null;
        }

        /// <summary>
        /// Follows the same pass structure as the other readers: refElement is re-resolved from
        /// x451RelAssociatesCatPosList on each pass and receives all values. Each of the two named
        /// blocks runs an inner loop that reads nodes until that block's own end tag.
        /// </summary>
        public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
        {
            while (!bElementEnds)
            {
                ReadAttributes(reader);
                refElement = GetElementReference(x451.x451RelAssociatesCatPosList) as X451RelAssociatesCatPos;
                if (reader.IsEmptyElement && (reader.Name == "X451RelAssociatesCatPos"))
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
                            case "RelatedCatPos":
                                {
                                    bool bRelatedCatPosEnds = false;
                                    while (!bRelatedCatPosEnds)
                                    {
                                        reader.Read();
                                        if (reader.IsStartElement())
                                        {
                                            // A fresh reader reads each nested X451CatPos; its
                                            // refElement becomes RelatedCatPos and is registered
                                            // in x451CatPosList. When there are several such
                                            // children, the last one read stays assigned.
                                            if (reader.Name == "X451CatPos")
                                            {
                                                X451CatPos pos = new X451CatPos();
                                                pos.ReadX451(x451, reader, log);
                                                ((X451RelAssociatesCatPos)refElement).RelatedCatPos = (X451CatPos)pos.refElement;
                                                ((X451RelAssociatesCatPos)refElement).RelatedCatPos.AddToList(x451.x451CatPosList);
                                            }
                                            else
                                            {
                                                // An unexpected child ends both this block and the
                                                // whole element. Anything after it in this relation
                                                // is not read by this method, and the reader stays
                                                // on that unexpected start tag.
                                                log.Add(D5_Log.eTyp.Warning, string.Format("X451RelAssociatesCatPos: unexpected Keyword '{0}' while reading 'RelatedCatPos'", reader.Name), reader as IXmlLineInfo);
                                                bRelatedCatPosEnds = true;
                                                bElementEnds = true;
                                            }
                                        }
                                        else
                                        {
                                            // Only the block's own end tag stops the inner loop;
                                            // text and the end tags of nested elements are
                                            // skipped.
                                            bRelatedCatPosEnds = reader.Name == "RelatedCatPos";
                                        }
                                    }
                                    continue;
                                }
                            case "RelatedObjects":
                                {
                                    bool bRelatedObjectsEnds = false;
                                    while (!bRelatedObjectsEnds)
                                    {
                                        reader.Read();
                                        if (reader.IsStartElement())
                                        {
                                            // Each accepted kind is registered in its own model
                                            // list and also appended to RelatedObjects, in
                                            // document order.
                                            if (reader.Name == "X451Quantity")
                                            {
                                                X451Quantity quantity = new X451Quantity();
                                                quantity.ReadX451(x451, reader, log);
                                                quantity.refElement.AddToList(x451.x451QuantityList);
                                                ((X451RelAssociatesCatPos)refElement).RelatedObjects.Add(quantity.refElement);
                                            }
                                            else if (reader.Name == "X451Classification")
                                            {
                                                X451Classification classification = new X451Classification();
                                                classification.ReadX451(x451, reader, log);
                                                classification.refElement.AddToList(x451.x451ClassificationList);
                                                ((X451RelAssociatesCatPos)refElement).RelatedObjects.Add(classification.refElement);
                                            }
                                            else if (reader.Name == "X451ClassificationItem")
                                            {
                                                X451ClassificationItem item = new X451ClassificationItem();
                                                item.ReadX451(x451, reader, log);
                                                item.refElement.AddToList(x451.x451ClassificationItemList);
                                                ((X451RelAssociatesCatPos)refElement).RelatedObjects.Add(item.refElement);
                                            }
                                            else
                                            {
                                                log.Add(D5_Log.eTyp.Warning, string.Format("X451RelAssociatesCatPos: unexpected Keyword '{0}' while reading 'RelatedObjects'", reader.Name), reader as IXmlLineInfo);
                                                bRelatedObjectsEnds = true;
                                                bElementEnds = true;
                                            }
                                        }
                                        else
                                        {
                                            bRelatedObjectsEnds = reader.Name == "RelatedObjects";
                                        }
                                    }
                                    continue;
                                }
                            default:
                                log.Add(D5_Log.eTyp.Warning, string.Format("X451RelAssociatesCatPos: unexpected Keyword '{0}'", reader.Name), reader as IXmlLineInfo);
                                continue;
                        }
                    }
                    bElementEnds = reader.Name == "X451RelAssociatesCatPos";
                }
            }
        }

        /// <summary>
        /// RelatedCatPos is passed to WriteRefX451 on every write. The RelatedObjects wrapper is
        /// written only when the list has entries, so an empty list produces no element and reads
        /// back as empty.
        /// </summary>
        public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
        {
            WriteStartElementX451(writer, log);
            WriteRefX451("RelatedCatPos", RelatedCatPos, writer, log);
            if (RelatedObjects.Count > 0)
            {
                writer.WriteStartElement("RelatedObjects");
                foreach (object o in RelatedObjects)
                {
                    if (o is X451Quantity)
                    {
                        WriteRefX451("", (X451Quantity)o, writer, log);
                    }
                    else if (o is X451Classification)
                    {
                        WriteRefX451("", (X451Classification)o, writer, log);
                    }
                    else if (o is X451ClassificationItem)
                    {
                        WriteRefX451("", (X451ClassificationItem)o, writer, log);
                    }
                    else
                    {
                        // Entries of any other type are logged with this element's id and skipped
                        // while the loop goes on, so the wrapper is still closed.
                        log.Add(D5_Log.eTyp.Warning, "In der Liste 'RelatedObjects' des Elements mit id='" + eleId + "'\nwurde ein 'X451Quantity' oder 'X451Classification' oder 'X451ClassificationItem' erwartet\nanstelle von '" + o.ToString() + "'", LineInfo);
                    }
                }
                writer.WriteEndElement();
            }
            WriteEndElementX451(writer, textwriter, log);
        }

        public X451CatPos RelatedCatPos { get; set; }

        public ArrayList RelatedObjects
        {
            get
            {
                return _RelatedObjects;
            }
        }

        /// <summary>
        /// Holds an ordering value that this class never reads or sets after the constructor, and
        /// it is not part of the XML written here.
        /// </summary>
        public int Reihenfolge { get; set; }
    }
}
