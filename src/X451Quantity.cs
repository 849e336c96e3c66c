/*
 * Models one quantity line tied to a catalog position (CatPos) and moves it between the in-memory
 * X451 model and XML. ReadX451 fills the element it resolves from the model's quantity list, and
 * WriteX451 emits the fields in a fixed order. The three lookup methods scan the model's relation
 * lists for relations whose related objects include a quantity with this eleId.
 */
namespace PRIDALOR.SIA451
{
    using PRIDALOR.CRB;
    using PRIDALOR.LIB;
    using System;
    using System.Collections;
    using System.IO;
    using System.Xml;

    [Serializable]
    public class X451Quantity : X451Element, X451IO
    {
        private Mengeneinheit _QuantityUnit = new Mengeneinheit("");

        /// <summary>
        /// Matches by eleId rather than by reference, so any quantity object carrying the same id
        /// counts. Each matching entry adds that relation's RelatedClassificationItem in list
        /// order, duplicates included; no match returns an empty list.
        /// </summary>
        public ArrayList GetClassifications(X451 x451)
        {
            ArrayList list = new ArrayList();
            for (int i = 0; i < x451.x451RelAssociatesClassificationList.Count; i++)
            {
                X451RelAssociatesClassification relation = x451.x451RelAssociatesClassificationList[i] as X451RelAssociatesClassification;
                for (int j = 0; j < relation.RelatedObjects.Count; j++)
                {
                    X451Quantity quantity = relation.RelatedObjects[j] as X451Quantity;
                    if ((quantity != null) && (quantity.eleId == eleId))
                    {
                        list.Add(relation.RelatedClassificationItem);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Same scan as GetClassifications over the condition relations, through every RelatedObjects
        /// block read (RelatedObjects alone when none was); duplicates are kept and no match returns
        /// an empty list.
        /// </summary>
        public ArrayList GetConditions(X451 x451)
        {
            ArrayList list = new ArrayList();
            for (int i = 0; i < x451.x451RelAssociatesConditionList.Count; i++)
            {
                X451RelAssociatesCondition relation = x451.x451RelAssociatesConditionList[i] as X451RelAssociatesCondition;
                // Wrapping RelatedObjects in a one-element list lets the foreach below treat both
                // shapes alike.
                ArrayList blocks = relation.RelatedObjectsList.Count > 0 ? relation.RelatedObjectsList : new ArrayList { relation.RelatedObjects };
                foreach (ArrayList relatedObjects in blocks)
                for (int j = 0; j < relatedObjects.Count; j++)
                {
                    X451Quantity quantity = relatedObjects[j] as X451Quantity;
                    if ((quantity != null) && (quantity.eleId == eleId))
                    {
                        list.Add(relation.RelatedCondition);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the RelatedCatPos of the first relation, in list order, that lists a quantity
        /// with this eleId. Later matches are ignored, and no match returns null.
        /// </summary>
        public X451CatPos GetRelatedCatPos(X451 x451)
        {
            for (int i = 0; i < x451.x451RelAssociatesCatPosList.Count; i++)
            {
                X451RelAssociatesCatPos relation = x451.x451RelAssociatesCatPosList[i] as X451RelAssociatesCatPos;
                for (int j = 0; j < relation.RelatedObjects.Count; j++)
                {
                    X451Quantity quantity = relation.RelatedObjects[j] as X451Quantity;
                    if ((quantity != null) && (quantity.eleId == eleId))
                    {
                        return relation.RelatedCatPos;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Runs one pass per XML node until the closing X451Quantity tag, or ends at once on a
        /// self-closing one. Every pass re-reads the attributes and re-resolves refElement from
        /// x451QuantityList. All values land on refElement, which need not be this instance, so
        /// callers take the result from refElement.
        /// </summary>
        public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
        {
            while (!bElementEnds)
            {
                ReadAttributes(reader);
                refElement = GetElementReference(x451.x451QuantityList) as X451Quantity;
                // CatPos is resolved from x451CatPosList only while it is still unset, so a CatPos
                // already assigned to the resolved element is kept.
                if (((X451Quantity)refElement).CatPos == null)
                {
                    ((X451Quantity)refElement).CatPos = GetForeignReference(x451.x451CatPosList) as X451CatPos;
                }
                if (reader.IsEmptyElement && (reader.Name == "X451Quantity"))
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
                            case "Quantity":
                                ((X451Quantity)refElement).Quantity = XmlConvert.ToDecimal(reader.ReadString());
                                // ReadString leaves the reader on the field's end tag, so continue
                                // skips the end-tag test and the next pass reads on from there.
                                continue;
                            case "QuantityUnit":
                                ((X451Quantity)refElement).QuantityUnit.KuerzelXML = reader.ReadString();
                                continue;
                            // The code point of the first character becomes the enum value, so the
                            // text A gives 65. Empty text makes ConvertToUtf32 throw
                            // ArgumentOutOfRangeException.
                            case "QuantityType":
                                ((X451Quantity)refElement).QuantityType = (Mengenart)char.ConvertToUtf32(reader.ReadString(), 0);
                                continue;
                            case "Price":
                                ((X451Quantity)refElement).Price = XmlConvert.ToDecimal(reader.ReadString());
                                continue;
                            case "PriceType":
                                ((X451Quantity)refElement).PriceType = (Preisart)char.ConvertToUtf32(reader.ReadString(), 0);
                                continue;
                            case "PricingCode":
                                ((X451Quantity)refElement).PricingCode = reader.ReadString();
                                continue;
                            case "SeqNr":
                                ((X451Quantity)refElement).SeqNr = XmlConvert.ToInt32(reader.ReadString());
                                continue;
                            case "OrderID":
                                ((X451Quantity)refElement).OrderID = XmlConvert.ToInt32(reader.ReadString());
                                continue;
                            // The reader stays on the unknown start tag, so later passes consume
                            // its content, and any child start tags also run through this switch.
                            default:
                                log.Add(D5_Log.eTyp.Warning, string.Format("X451Quantity: unexpected Keyword '{0}'", reader.Name), reader as IXmlLineInfo);
                                continue;
                        }
                    }
                    // Reached on nodes that are not start tags. Only the end tag named
                    // X451Quantity ends the loop; other end tags and text are skipped.
                    bElementEnds = reader.Name == "X451Quantity";
                }
            }
        }

        /// <summary>
        /// CatPos must be set: its eleId goes into the start element, and a null CatPos throws
        /// NullReferenceException. Quantity uses F3 formatting and Price uses F2. The two enum
        /// fields are written as the single character whose code is their value, the reverse of
        /// ReadX451.
        /// </summary>
        public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
        {
            WriteStartElementX451(CatPos.eleId, writer, log);
            WriteElementStringX451("Quantity", Quantity, "F3", writer, log);
            WriteElementStringX451("QuantityUnit", QuantityUnit.KuerzelXML, writer, log);
            WriteElementStringX451("QuantityType", char.ConvertFromUtf32((int)QuantityType), writer, log);
            WriteElementStringX451("Price", Price, "F2", writer, log);
            WriteElementStringX451("PriceType", char.ConvertFromUtf32((int)PriceType), writer, log);
            WriteElementStringX451("PricingCode", PricingCode, writer, log);
            WriteElementStringX451("SeqNr", SeqNr, writer, log);
            WriteElementStringX451("OrderID", OrderID, writer, log);
            WriteEndElementX451(writer, textwriter, log);
        }

        public Mengenart QuantityType { get; set; }

        /// <summary>
        /// Read-only: the unit object is created once per instance, and ReadX451 changes its
        /// KuerzelXML in place rather than replacing it.
        /// </summary>
        public Mengeneinheit QuantityUnit
        {
            get
            {
                return _QuantityUnit;
            }
        }

        public X451CatPos CatPos { get; set; }

        public decimal? Price { get; set; }

        public Preisart PriceType { get; set; }

        public string PricingCode { get; set; }

        public decimal Quantity { get; set; }

        public int? SeqNr { get; set; }

        public int? OrderID { get; set; }
    }
}
