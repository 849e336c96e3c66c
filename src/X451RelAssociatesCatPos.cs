namespace PRIDALOR.SIA451
{
    using PRIDALOR.LIB;
    using System;
    using System.Collections;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// Relation from one catalogue position to quantities, classifications and classification
    /// items; unlike the classification relation its list may mix these three types.
    /// </summary>
    [Serializable]
    public class X451RelAssociatesCatPos : X451Element, X451IO
    {
        private ArrayList _RelatedObjects = new ArrayList();

        public X451RelAssociatesCatPos()
        {
            // -1 marks Reihenfolge as not set, since 0 is a valid value.
            this.Reihenfolge = -1;
        }

        /// <summary>
        /// Compares by object reference, not by eleId, so only the same X451CatPos instance
        /// matches; null or no match returns null.
        /// </summary>
        public static X451RelAssociatesCatPos GetByCatPos(X451CatPos cp, X451 x451)
        {
            if (cp == null)
            {
                return null;
            }
            for (int i = 0; i < x451.x451RelAssociatesCatPosList.Count; i++)
            {
                X451RelAssociatesCatPos pos = x451.x451RelAssociatesCatPosList[i] as X451RelAssociatesCatPos;
                if (pos.RelatedCatPos == cp)
                {
                    return pos;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads a catalogue-position relation; each nested element is read, registered in its
        /// document list and, for related objects, added to this relation by its shared instance.
        /// </summary>
        public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
        {
            while (!this.bElementEnds)
            {
                base.ReadAttributes(reader);
                base.refElement = this.GetElementReference(new ArrayList[] { x451.x451RelAssociatesCatPosList }) as X451RelAssociatesCatPos;
                if (reader.IsEmptyElement && (reader.Name == "X451RelAssociatesCatPos"))
                {
                    this.bElementEnds = true;
                }
                else
                {
                    reader.Read();
                    if (reader.IsStartElement())
                    {
                        switch (reader.Name)
                        {
                            // The nested X451CatPos read consumes its element; the loop stops at
                            // the closing RelatedCatPos tag.
                            case "RelatedCatPos":
                                {
                                    bool flag = false;
                                    while (!flag)
                                    {
                                        reader.Read();
                                        if (reader.IsStartElement())
                                        {
                                            if (reader.Name == "X451CatPos")
                                            {
                                                X451CatPos pos = new X451CatPos();
                                                pos.ReadX451(x451, reader, log);
                                                ((X451RelAssociatesCatPos)base.refElement).RelatedCatPos = (X451CatPos)pos.refElement;
                                                ((X451RelAssociatesCatPos)base.refElement).RelatedCatPos.AddToList(x451.x451CatPosList);
                                            }
                                            else
                                            {
                                                // An unknown child ends both this inner loop and the
                                                // reading of the whole relation.
                                                log.Add(D5_Log.eTyp.Warning, string.Format("X451RelAssociatesCatPos: unexpected Keyword '{0}' while reading 'RelatedCatPos'", reader.Name), reader as IXmlLineInfo);
                                                flag = true;
                                                this.bElementEnds = true;
                                            }
                                        }
                                        else
                                        {
                                            flag = reader.Name == "RelatedCatPos";
                                        }
                                    }
                                    continue;
                                }
                            case "RelatedObjects":
                                {
                                    // Accepts quantities, classifications and classification items
                                    // in any order; each kept in the order read.
                                    bool flag2 = false;
                                    while (!flag2)
                                    {
                                        reader.Read();
                                        if (reader.IsStartElement())
                                        {
                                            if (reader.Name == "X451Quantity")
                                            {
                                                X451Quantity quantity = new X451Quantity();
                                                quantity.ReadX451(x451, reader, log);
                                                ((X451Quantity)quantity.refElement).AddToList(x451.x451QuantityList);
                                                ((X451RelAssociatesCatPos)base.refElement).RelatedObjects.Add((X451Quantity)quantity.refElement);
                                            }
                                            else if (reader.Name == "X451Classification")
                                            {
                                                X451Classification classification = new X451Classification();
                                                classification.ReadX451(x451, reader, log);
                                                ((X451Classification)classification.refElement).AddToList(x451.x451ClassificationList);
                                                ((X451RelAssociatesCatPos)base.refElement).RelatedObjects.Add((X451Classification)classification.refElement);
                                            }
                                            else if (reader.Name == "X451ClassificationItem")
                                            {
                                                X451ClassificationItem item = new X451ClassificationItem();
                                                item.ReadX451(x451, reader, log);
                                                ((X451ClassificationItem)item.refElement).AddToList(x451.x451ClassificationItemList);
                                                ((X451RelAssociatesCatPos)base.refElement).RelatedObjects.Add((X451ClassificationItem)item.refElement);
                                            }
                                            else
                                            {
                                                // Any other element stops the list and the relation.
                                                log.Add(D5_Log.eTyp.Warning, string.Format("X451RelAssociatesCatPos: unexpected Keyword '{0}' while reading 'RelatedObjects'", reader.Name), reader as IXmlLineInfo);
                                                flag2 = true;
                                                this.bElementEnds = true;
                                            }
                                        }
                                        else
                                        {
                                            flag2 = reader.Name == "RelatedObjects";
                                        }
                                    }
                                    continue;
                                }
                            default:
                                log.Add(D5_Log.eTyp.Warning, string.Format("X451RelAssociatesCatPos: unexpected Keyword '{0}'", reader.Name), reader as IXmlLineInfo);
                                continue;
                        }
                    }
                    this.bElementEnds = reader.Name == "X451RelAssociatesCatPos";
                }
            }
        }

        /// <summary>
        /// RelatedObjects is omitted when empty; entries of any other type are logged and skipped,
        /// so the written list may be shorter than the in-memory one.
        /// </summary>
        public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
        {
            base.WriteStartElementX451(writer, log);
            base.WriteRefX451("RelatedCatPos", this.RelatedCatPos, writer, log);
            if (this.RelatedObjects.Count > 0)
            {
                writer.WriteStartElement("RelatedObjects");
                foreach (object obj2 in this.RelatedObjects)
                {
                    if (obj2 is X451Quantity)
                    {
                        base.WriteRefX451("", (X451Quantity)obj2, writer, log);
                    }
                    else if (obj2 is X451Classification)
                    {
                        base.WriteRefX451("", (X451Classification)obj2, writer, log);
                    }
                    else if (obj2 is X451ClassificationItem)
                    {
                        base.WriteRefX451("", (X451ClassificationItem)obj2, writer, log);
                    }
                    else
                    {
                        log.Add(D5_Log.eTyp.Warning, "In der Liste 'RelatedObjects' des Elements mit id='" + this.eleId + "'\nwurde ein 'X451Quantity' oder 'X451Classification' oder 'X451ClassificationItem' erwartet\nanstelle von '" + obj2.ToString() + "'", base.LineInfo);
                    }
                }
                writer.WriteEndElement();
            }
            base.WriteEndElementX451(writer, textwriter, log);
        }

        public X451CatPos RelatedCatPos { get; set; }

        public ArrayList RelatedObjects
        {
            get
            {
                return this._RelatedObjects;
            }
        }

        public int Reihenfolge { get; set; }
    }
}
