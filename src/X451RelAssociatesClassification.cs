/*
 * Reads and writes the relation that attaches a classification or classification item to a set of
 * quantities, and finds or creates such a relation for a notation. ReadX451 mirrors the other
 * relation readers: nested elements are read by their own readers, registered in the model lists
 * and attached to the relation resolved from x451RelAssociatesClassificationList.
 * GetOrCreateByNotation adds to that same list when no relation exists yet, so it changes the
 * model it is given.
 */
namespace PRIDALOR.SIA451
{
    using PRIDALOR.LIB;
    using System;
    using System.Collections;
    using System.IO;
    using System.Xml;

    [Serializable]
    public class X451RelAssociatesClassification : X451Element, X451IO
    {
        private ArrayList _RelatedObjects = new ArrayList();

        /// <summary>
        /// The temporary item only carries ItemOf = classification into GetByNotation and is never
        /// added to the model. If no item matches, the method returns null and creates nothing.
        /// </summary>
        public static X451RelAssociatesClassification GetOrCreateByNotation(string NotationParent, string Notation, X451Classification classification, char idprefix, X451 x451)
        {
            X451ClassificationItem item = new X451ClassificationItem();
            item.ItemOf = classification;
            X451ClassificationItem foundItem = item.GetByNotation(NotationParent, Notation, x451);
            if (foundItem == null)
            {
                return null;
            }
            X451RelAssociatesClassification relation = null;
            // Existing relations are matched by the eleId of their item, and the first hit in list
            // order is returned, so repeated calls for the same notation reuse one relation.
            // Relations with no item are skipped.
            for (int i = 0; i < x451.x451RelAssociatesClassificationList.Count; i++)
            {
                relation = x451.x451RelAssociatesClassificationList[i] as X451RelAssociatesClassification;
                if (relation.RelatedClassificationItem != null && relation.RelatedClassificationItem.eleId == foundItem.eleId)
                {
                    return relation;
                }
            }
            // Reached only when no relation points at the item. The new relation gets the next id
            // for idprefix and is appended, so a second call finds it through the loop above.
            relation = new X451RelAssociatesClassification();
            relation.eleId = x451.GetNextId(idprefix);
            relation.RelatedClassificationItem = foundItem;
            x451.x451RelAssociatesClassificationList.Add(relation);
            return relation;
        }

        /// <summary>
        /// Each pass re-reads the attributes and re-resolves refElement, and all data goes onto
        /// refElement. The element ends at its own end tag, or at once when it is self-closing.
        /// </summary>
        public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
        {
            while (!bElementEnds)
            {
                ReadAttributes(reader);
                refElement = GetElementReference(x451.x451RelAssociatesClassificationList) as X451RelAssociatesClassification;
                if (reader.IsEmptyElement && (reader.Name == "X451RelAssociatesClassification"))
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
                            case "RelatedClassificationItem":
                                {
                                    bool bRelatedClassificationItemEnds = false;
                                    while (!bRelatedClassificationItemEnds)
                                    {
                                        reader.Read();
                                        if (reader.IsStartElement())
                                        {
                                            // RelatedClassificationItem is typed X451Element, so
                                            // either an X451Classification or an
                                            // X451ClassificationItem can fill it. Each is
                                            // registered in its own model list, and the last one
                                            // read wins.
                                            if (reader.Name == "X451Classification")
                                            {
                                                X451Classification classification = new X451Classification();
                                                classification.ReadX451(x451, reader, log);
                                                ((X451RelAssociatesClassification)refElement).RelatedClassificationItem = (X451Classification)classification.refElement;
                                                ((X451RelAssociatesClassification)refElement).RelatedClassificationItem.AddToList(x451.x451ClassificationList);
                                            }
                                            else if (reader.Name == "X451ClassificationItem")
                                            {
                                                X451ClassificationItem item = new X451ClassificationItem();
                                                item.ReadX451(x451, reader, log);
                                                ((X451RelAssociatesClassification)refElement).RelatedClassificationItem = (X451ClassificationItem)item.refElement;
                                                ((X451RelAssociatesClassification)refElement).RelatedClassificationItem.AddToList(x451.x451ClassificationItemList);
                                            }
                                            else
                                            {
                                                // An unexpected child stops both the inner block and
                                                // the whole element, leaving the rest of this
                                                // relation unread by this method.
                                                log.Add(D5_Log.eTyp.Warning, string.Format("X451RelAssociatesClassification: unexpected Keyword '{0}' while reading 'RelatedClassificationItem'", reader.Name), reader as IXmlLineInfo);
                                                bRelatedClassificationItemEnds = true;
                                                bElementEnds = true;
                                            }
                                        }
                                        else
                                        {
                                            bRelatedClassificationItemEnds = reader.Name == "RelatedClassificationItem";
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
                                            // Only quantities are accepted here, unlike in the
                                            // catalog position relation; each one goes into
                                            // x451QuantityList and RelatedObjects in document
                                            // order.
                                            if (reader.Name == "X451Quantity")
                                            {
                                                X451Quantity quantity = new X451Quantity();
                                                quantity.ReadX451(x451, reader, log);
                                                quantity.refElement.AddToList(x451.x451QuantityList);
                                                ((X451RelAssociatesClassification)refElement).RelatedObjects.Add(quantity.refElement);
                                            }
                                            else
                                            {
                                                log.Add(D5_Log.eTyp.Warning, string.Format("X451RelAssociatesClassification: unexpected Keyword '{0}' while reading 'RelatedObjects'", reader.Name), reader as IXmlLineInfo);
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
                                log.Add(D5_Log.eTyp.Warning, string.Format("X451RelAssociatesClassification: unexpected Keyword '{0}'", reader.Name), reader as IXmlLineInfo);
                                continue;
                        }
                    }
                    bElementEnds = reader.Name == "X451RelAssociatesClassification";
                }
            }
        }

        /// <summary>
        /// The item is passed to WriteRefX451 on every write, and RelatedObjects is written only
        /// when it is non-empty. Every entry must be an X451Quantity: the foreach casts each one,
        /// and any other type throws InvalidCastException, whereas the catalog position writer logs
        /// and skips such entries.
        /// </summary>
        public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
        {
            WriteStartElementX451(writer, log);
            WriteRefX451("RelatedClassificationItem", RelatedClassificationItem, writer, log);
            if (RelatedObjects.Count > 0)
            {
                writer.WriteStartElement("RelatedObjects");
                foreach (X451Quantity quantity in RelatedObjects)
                {
                    WriteRefX451("", quantity, writer, log);
                }
                writer.WriteEndElement();
            }
            WriteEndElementX451(writer, textwriter, log);
        }

        /// <summary>
        /// Holds whichever of the two types the reader or GetOrCreateByNotation assigned, so code
        /// that uses it has to check the runtime type.
        /// </summary>
        public X451Element RelatedClassificationItem { get; set; }

        /// <summary>
        /// A read-only list created per instance; callers add to it, and WriteX451 expects it to
        /// hold only X451Quantity entries.
        /// </summary>
        public ArrayList RelatedObjects
        {
            get
            {
                return _RelatedObjects;
            }
        }
    }
}
