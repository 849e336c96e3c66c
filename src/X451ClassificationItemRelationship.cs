/*
 * Holds one parent–child edge set of the classification tree: a RelatingItem and the ordered
 * RelatedItems below it. ReadX451 reads both as nested X451ClassificationItem elements and
 * registers each in x451.x451ClassificationItemList. It stores the resolved entries on refElement,
 * taken from x451.x451ClassificationItemRelationshipList, and the lookups in
 * X451ClassificationItem walk that list. WriteX451 writes the parent and, when there are children,
 * a RelatedItems wrapper around them.
 */
using System.Collections;
using System.Xml;
using System.IO;
using PRIDALOR.LIB;

namespace PRIDALOR.SIA451
{
	[System.Serializable]
	public class X451ClassificationItemRelationship : X451Element, X451IO
	{
		public X451ClassificationItem RelatingItem
		{
			set;
			get;
		}
		/// <summary>
		/// Created per instance and exposed without a setter. Readers add to it in place, and its
		/// order is the document order of the children.
		/// </summary>
		private ArrayList _RelatedItems = new ArrayList();
		public ArrayList RelatedItems
		{
			get
			{
				return _RelatedItems;
			}
		}
		//==========================================================================================
		public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
		{
			while (!bElementEnds)
			{
				ReadAttributes(reader);		//read refId etc
				
				refElement = GetElementReference(x451.x451ClassificationItemRelationshipList) as X451ClassificationItemRelationship;

				if(reader.IsEmptyElement && reader.Name == "X451ClassificationItemRelationship")
				{
					bElementEnds = true;
				}
				else
				{
					reader.Read();
					if(reader.IsStartElement())
					{
						switch (reader.Name)
						{
							case "RelatingItem":
								bool bRelatingItemEnds = false;
								while (!bRelatingItemEnds)
								{
									reader.Read();
									if (reader.IsStartElement())
									{
										if(reader.Name == "X451ClassificationItem")
										{
											X451ClassificationItem el = new X451ClassificationItem();
											el.ReadX451(x451, reader, log);
											((X451ClassificationItemRelationship) refElement).RelatingItem = (X451ClassificationItem) el.refElement;
											((X451ClassificationItemRelationship) refElement).RelatingItem.AddToList(x451.x451ClassificationItemList);
										}
										else
										{
											// An unexpected child ends both this inner loop and
											// the whole relationship at once.
											log.Add(D5_Log.eTyp.Error, "X451ClassificationItemRelationship: unexpected Keyword '" + reader.Name + "' while reading 'RelatingItem'", reader as IXmlLineInfo);
											bRelatingItemEnds = true;
											bElementEnds = true;
										}
									}
									else
										bRelatingItemEnds = (reader.Name == "RelatingItem");
								}
								break;
							case "RelatedItems":
								bool bRelatedItemsEnds = false;
								while (!bRelatedItemsEnds)
								{
									reader.Read();
									if (reader.IsStartElement())
									{
										if(reader.Name == "X451ClassificationItem")
										{
											X451ClassificationItem el = new X451ClassificationItem();
											// The child's resolved entry, not the temporary reader
											// object, goes first to the shared item list and then
											// to RelatedItems.
											el.ReadX451(x451, reader, log);
											el.refElement.AddToList(x451.x451ClassificationItemList);
											((X451ClassificationItemRelationship) refElement).RelatedItems.Add(el.refElement);
										}
										else
										{
											// Same early exit as in RelatingItem.
											log.Add(D5_Log.eTyp.Error, "X451ClassificationItemRelationship: unexpected Keyword '" + reader.Name + "' while reading 'RelatedItems'", reader as IXmlLineInfo);
											bRelatedItemsEnds = true;
											bElementEnds = true;
										}
									}
									else
										bRelatedItemsEnds = (reader.Name == "RelatedItems");
								}
								break;
							default:
								log.Add(D5_Log.eTyp.Error, "X451ClassificationItemRelationship: unexpected Keyword '" + reader.Name + "'", reader as IXmlLineInfo);
								break;
						}
					}
					else
						bElementEnds = (reader.Name == "X451ClassificationItemRelationship");
				}
			}
		}
		//==========================================================================================
		public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
		{
			WriteStartElementX451(writer, log);		//X451ClassificationItemRelationship

			WriteRefX451("RelatingItem", RelatingItem, writer, log);

			// The RelatedItems wrapper is omitted when there are no children, and each child is
			// written with an empty element name inside it. Every entry must be an
			// X451ClassificationItem, or the foreach cast throws.
			if (RelatedItems.Count > 0)
			{
				writer.WriteStartElement("RelatedItems");

				foreach (X451ClassificationItem element in RelatedItems)
				{
					WriteRefX451("", element, writer, log);
				}

				writer.WriteEndElement();
			}

			WriteEndElementX451(writer, textwriter, log);		//X451ClassificationItemRelationship
		}
		//==========================================================================================
	}
}
