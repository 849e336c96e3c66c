/*
 * Represents one node of a classification tree: a notation, the classification it belongs to, a
 * title, quantity, cost and a default-node flag, plus XML reading and writing. The tree's edges
 * are not stored on the item. They live in x451.x451ClassificationItemRelationshipList, where each
 * relationship links a RelatingItem to its RelatedItems; GetParent, GetPrimary and HasChild scan
 * that list and match items by eleId. GetByNotation and GetAllByNotation build on GetParent to
 * find items by notation within the classification type of this item's ItemOf, so ItemOf must be
 * set on the item they are called on.
 */
using System.Collections;
using System.Xml;
using System.IO;
using PRIDALOR.CRB;
using PRIDALOR.LIB;

namespace PRIDALOR.SIA451
{
	[System.Serializable]
	public class X451ClassificationItem : X451Element, X451IO
	{
		public string Notation
		{
			set;
			get;
		}
		public X451Classification ItemOf
		{
			set;
			get;
		}
		public string Title
		{
			set;
			get;
		}
		public decimal? Quantity
		{
			set;
			get;
		}
		private Mengeneinheit _QuantityUnit = new Mengeneinheit("");
		public Mengeneinheit QuantityUnit
		{
			get
			{
				return _QuantityUnit;
			}
		}
		public decimal? Cost
		{
			set;
			get;
		}
		public string OrderID
		{
			set;
			get;
		}
		public bool? DefaultNode
		{
			set;
			get;
		}
		//-----------for internal use------------------------
		public string tempstore;
		public string NotationC5;
		//==========================================================================================
		public ArrayList GetAllByNotation(string NotationParent, string Notation, X451 x451)
		{
			ArrayList refList = new ArrayList();

			X451ClassificationItem curparent = null;
			X451ClassificationItem cur = null;

			// A blank Notation makes NotationParent the notation to search and drops the parent
			// filter, so a single notation can be passed in either argument.
			if (Notation.Trim() == "")
			{
				Notation = NotationParent;
				NotationParent = "";
			}

			// Both notations follow the same prefix rule: the text before '*' is compared with the
			// item's first characters, and a pattern without '*' is compared over its own length.
			int L1 = Notation.IndexOf("*");
			string Not1 = Notation;
			if (L1 >= 0)
			{
				Not1 = Notation.Substring(0, L1);
			}
			else
			{
				L1 = Notation.Length;
			}
			int L2 = 0;
			string Not2 = "";
			if (NotationParent.Trim() != "")
			{
				Not2 = NotationParent;
				L2 = NotationParent.IndexOf("*");
				if (L2 >= 0)
				{
					Not2 = NotationParent.Substring(0, L2);
				}
				else
				{
					L2 = NotationParent.Length;
				}
			}

			for (int i = 0; i < x451.x451ClassificationItemList.Count; i++)
			{
				cur = x451.x451ClassificationItemList[i] as X451ClassificationItem;

				// Example: GetAllByNotation('A*', 'A1*', x451) keeps items whose notation starts
				// with 'A1', whose classification type is == to this item's, and whose parent
				// notation starts with 'A'. With a blank parent, every prefix match of that type
				// is kept.
				if (cur.Notation.Length >= L1 && cur.Notation.Substring(0, L1).CompareTo(Not1) == 0)
				{
					if (ItemOf.ClassificationType == cur.ItemOf.ClassificationType)
					{
						if (NotationParent.Trim() != "")
						{
							// GetParent scans every relationship for each candidate, so filtering
							// by parent costs one full relationship scan per prefix match. A
							// candidate without a parent is dropped.
							curparent = cur.GetParent(x451);
							if (curparent != null && curparent.Notation.Length >= L2 && curparent.Notation.Substring(0, L2).CompareTo(Not2) == 0)
							{
								refList.Add(cur);
							}
						}
						else
						{
							refList.Add(cur);
						}
					}
				}
			}
			return refList;
		}
		//==========================================================================================
		public X451ClassificationItem GetByNotation(string NotationParent, string Notation, X451 x451)
		{
			X451ClassificationItem curparent = null;
			X451ClassificationItem cur = null;

			if (Notation.Trim() == "")
			{
				Notation = NotationParent;
				NotationParent = "";
			}

			for (int i = 0; i < x451.x451ClassificationItemList.Count; i++)
			{
				cur = x451.x451ClassificationItemList[i] as X451ClassificationItem;

				// Unlike GetAllByNotation, notations must match exactly, and the first qualifying
				// item in list order is returned.
				if (cur.Notation.CompareTo(Notation) == 0)
				{
					if (ItemOf.ClassificationType == cur.ItemOf.ClassificationType)
					{
						if (NotationParent.Trim() != "")
						{
							curparent = cur.GetParent(x451);
							if (curparent != null && curparent.Notation.CompareTo(NotationParent) == 0)
							{
								return cur;
							}
						}
						else
						{
							//Falls Rubrik aus COSTTYPECLASSIFICATION stammt, dann Head URL ignorieren und überspringen
							if (cur.ItemOf.ClassificationType.Classification == "COSTTYPECLASSIFICATION")
							{
								return cur;
							}
							// Outside that classification, only a top-level item (one that no
							// relationship lists as a related item) is returned. A notation that
							// exists only below some parent therefore yields null when no parent
							// is given.
							curparent = cur.GetParent(x451);
							if (curparent == null)
							{
								return cur;
							}
						}
					}
				}
			}
			return null;
		}
		//==========================================================================================
		public X451ClassificationItem GetParent(X451 x451)
		{
			X451ClassificationItemRelationship curparent = null;
			X451ClassificationItem cur = null;

			// Returns the RelatingItem of the first relationship that lists an item with this
			// item's eleId among its RelatedItems. Because matching is by eleId, another object
			// with the same id counts as this item. Null marks a top-level item.
			for (int i = 0; i < x451.x451ClassificationItemRelationshipList.Count; i++)
			{
				curparent = x451.x451ClassificationItemRelationshipList[i] as X451ClassificationItemRelationship;

				for (int j = 0; j < curparent.RelatedItems.Count; j++)
				{
					cur = curparent.RelatedItems[j] as X451ClassificationItem;
					if (cur != null && cur.eleId == eleId)
					{
						//found child (this)
						return curparent.RelatingItem;
					}
				}
			}
			return null;
		}
		//==========================================================================================
		public X451ClassificationItem GetPrimary(X451 x451)
		{
			X451ClassificationItemRelationship curparent = null;
			X451ClassificationItem cur = null;

			for (int i = 0; i < x451.x451ClassificationItemRelationshipList.Count; i++)
			{
				curparent = x451.x451ClassificationItemRelationshipList[i] as X451ClassificationItemRelationship;

				// Every relationship in the list is assumed to have a RelatingItem, since its
				// eleId is read without a null check. All relationships with this item as parent
				// are searched, not just the first.
				if (curparent.RelatingItem.eleId == eleId)	//this = cur is parent
				{
					for (int j = 0; j < curparent.RelatedItems.Count; j++)
					{
						cur = curparent.RelatedItems[j] as X451ClassificationItem;
						if (cur != null)
						{
							// DefaultNode is nullable: null and false are both skipped, and the
							// first child with true wins. Null means there is no default child.
							if (cur.DefaultNode == true)
							{
								//found primary child of parent
								return cur;
							}
						}
					}
				}
			}
			return null;
		}
		//==========================================================================================
		public bool HasChild(X451 x451)
		{
			X451ClassificationItemRelationship curparent = null;
			X451ClassificationItem cur = null;

			for (int i = 0; i < x451.x451ClassificationItemRelationshipList.Count; i++)
			{
				curparent = x451.x451ClassificationItemRelationshipList[i] as X451ClassificationItemRelationship;

				if (curparent.RelatingItem.eleId == eleId)	//this = cur is parent
				{
					for (int j = 0; j < curparent.RelatedItems.Count; j++)
					{
						// Only entries that are X451ClassificationItem objects count. A
						// relationship whose RelatedItems hold none of them does not make this
						// item a parent.
						cur = curparent.RelatedItems[j] as X451ClassificationItem;
						if (cur != null)
						{
							return true;
						}
					}
				}
			}
			return false;
		}
		//==========================================================================================
		public bool HasRelAssociatesClassification(X451 x451)
		{
			X451RelAssociatesClassification xRelAssociatesClassification = null;

			for (int i = 0; i < x451.x451RelAssociatesClassificationList.Count; i++)
			{
				xRelAssociatesClassification = x451.x451RelAssociatesClassificationList[i] as X451RelAssociatesClassification;

				// True when any association in x451.x451RelAssociatesClassificationList points to
				// an item with this eleId. Associations without a related item are passed over.
				if (xRelAssociatesClassification.RelatedClassificationItem != null && xRelAssociatesClassification.RelatedClassificationItem.eleId == this.eleId)
				{
					//found related classificationitem
					return true;
				}
			}
			return false;
		}
		//==========================================================================================
		public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
		{
			while (!bElementEnds)
			{
				ReadAttributes(reader);		//read refId etc

				refElement = GetElementReference(x451.x451ClassificationItemList) as X451ClassificationItem;

				if (reader.IsEmptyElement && reader.Name == "X451ClassificationItem")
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
							case "Notation":
								((X451ClassificationItem)refElement).Notation = reader.ReadString();
								break;
							// The ItemOf element wraps a full X451Classification, which is read in
							// place and then registered in x451.x451ClassificationList. An
							// unexpected child is logged and sets bElementEnds, but reading still
							// continues to the ItemOf end tag.
							case "ItemOf":
								bool bItemOfEnds = false;
								while (!bItemOfEnds)
								{
									reader.Read();
									if (reader.IsStartElement())
									{
										if (reader.Name == "X451Classification")
										{
											X451Classification el = new X451Classification();
											el.ReadX451(x451, reader, log);
											((X451ClassificationItem)refElement).ItemOf = (X451Classification)el.refElement;
											((X451ClassificationItem)refElement).ItemOf.AddToList(x451.x451ClassificationList);
										}
										else
										{
											log.Add(D5_Log.eTyp.Error, "X451ClassificationItem: unexpected Keyword '" + reader.Name + "' while reading 'ItemOf'", reader as IXmlLineInfo);
											bElementEnds = true;
										}
									}
									else
										bItemOfEnds = (reader.Name == "ItemOf");
								}
								break;
							case "Title":
								((X451ClassificationItem)refElement).Title = reader.ReadString();
								break;
							case "Quantity":
								((X451ClassificationItem)refElement).Quantity = XmlConvert.ToDecimal(reader.ReadString());
								break;
							case "QuantityUnit":
								((X451ClassificationItem)refElement).QuantityUnit.KuerzelXML = reader.ReadString();
								break;
							case "Cost":
								((X451ClassificationItem)refElement).Cost = XmlConvert.ToDecimal(reader.ReadString());
								break;
							case "OrderID":
								((X451ClassificationItem)refElement).OrderID = reader.ReadString();
								break;
							case "DefaultNode":
								((X451ClassificationItem)refElement).DefaultNode = xsd_boolean.xsd2bool(reader.ReadString());
								break;
							default:
								log.Add(D5_Log.eTyp.Error, "X451ClassificationItem: unexpected Keyword '" + reader.Name + "'", reader as IXmlLineInfo);
								break;
						}
					}
					else
						bElementEnds = (reader.Name == "X451ClassificationItem");
				}
			}
		}
		//==========================================================================================
		public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
		{
			WriteStartElementX451(writer, log);		//X451ClassificationItem

			WriteElementStringX451("Notation", Notation, writer, log);
			WriteRefX451("ItemOf", ItemOf, writer, log);
			WriteElementStringX451("Title", Title, writer, log);
			WriteElementStringX451("Quantity", Quantity, null, writer, log);
			WriteElementStringX451("QuantityUnit", QuantityUnit.KuerzelXML, writer, log);
			WriteElementStringX451("Cost", Cost, null, writer, log);
			WriteElementStringX451("OrderID", OrderID, writer, log);
			WriteElementStringX451("DefaultNode", DefaultNode, writer, log);

			WriteEndElementX451(writer, textwriter, log);		//X451ClassificationItem
		}
		//==========================================================================================
	}
}
