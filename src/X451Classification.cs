/*
 * Describes a classification system (source, edition, revision, edition date, name and type) and
 * reads and writes it as XML. ReadX451 stores values on refElement, taken from
 * x451.x451ClassificationList. For EditionDate it reads a nested X451CalendarDate and registers it
 * in x451.x451CalendarDateClassificationList. WriteX451 writes the fields back in a fixed order.
 * GetByType finds a classification in the shared list by its type string.
 */
using System.Xml;
using System.IO;
using PRIDALOR.LIB;

namespace PRIDALOR.SIA451
{
	[System.Serializable]
	public class X451Classification : X451Element, X451IO
	{
		public string Source
		{
			set; get;
		}
		public string Edition
		{
			set; get;
		}
		public string Revision
		{
			set; get;
		}
		public X451CalendarDate EditionDate
		{
			set; get;
		}
		public string Name
		{
			set; get;
		}
		public X451ClassificationEnum ClassificationType
		{
			set; get;
		}
		//==========================================================================================
		public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
		{
			while (!bElementEnds)
			{
				ReadAttributes(reader);		//read refId etc

				refElement = GetElementReference(x451.x451ClassificationList) as X451Classification;

				if (reader.IsEmptyElement && reader.Name == "X451Classification")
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
							case "Source":
								((X451Classification)refElement).Source = reader.ReadString();
								break;
							case "Edition":
								((X451Classification)refElement).Edition = reader.ReadString();
								break;
							case "Revision":
								((X451Classification)refElement).Revision = reader.ReadString();
								break;
							case "EditionDate":
								// Inner loop over EditionDate's children until its own end tag. An
								// unexpected child is logged and sets bElementEnds, so the outer
								// loop stops after this EditionDate end tag instead of reading
								// further X451Classification children.
								bool bEditionDateEnds = false;
								while (!bEditionDateEnds)
								{
									reader.Read();
									if (reader.IsStartElement())
									{
										if (reader.Name == "X451CalendarDate")
										{
											// The nested element reads itself. The entry it
											// resolved to then becomes EditionDate and is added to
											// the shared date list.
											X451CalendarDate el = new X451CalendarDate(x451, x451.x451CalendarDateClassificationList);
											el.ReadX451(x451, reader, log);
											((X451Classification)refElement).EditionDate = (X451CalendarDate)el.refElement;
											((X451Classification)refElement).EditionDate.AddToList(x451.x451CalendarDateClassificationList);
										}
										else
										{
											log.Add(D5_Log.eTyp.Error, "X451Classification: unexpected Keyword '" + reader.Name + "' while reading 'EditionDate'", reader as IXmlLineInfo);
											bElementEnds = true;
										}
									}
									else
										bEditionDateEnds = (reader.Name == "EditionDate");
								}
								break;
							case "Name":
								((X451Classification)refElement).Name = reader.ReadString();
								break;
							case "ClassificationType":
								((X451Classification)refElement).ClassificationType = new X451ClassificationEnum();
								((X451Classification)refElement).ClassificationType.Classification = reader.ReadString();
								break;
							default:
								log.Add(D5_Log.eTyp.Error, "X451Classification: unexpected Keyword '" + reader.Name + "'", reader as IXmlLineInfo);
								break;
						}
					}
					else
						bElementEnds = (reader.Name == "X451Classification");
				}
			}
		}
		//==========================================================================================
		public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
		{
			WriteStartElementX451(writer, log);		//X451Classification

			WriteElementStringX451("Source", Source, writer, log);
			WriteElementStringX451("Edition", Edition, writer, log);
			WriteElementStringX451("Revision", Revision, writer, log);
			WriteRefX451("EditionDate", EditionDate, writer, log);
			WriteElementStringX451("Name", Name, writer, log);
			// ClassificationType must be set before writing, since ToXmlString is called on it.
			WriteElementStringX451("ClassificationType", ClassificationType.ToXmlString(), writer, log);

			WriteEndElementX451(writer, textwriter, log);		//X451Classification
		}
		//==========================================================================================
		public X451Classification GetByType(X451ClassificationEnum type, X451 x451)
		{
			X451Classification cl = null;

			// Returns the first classification whose type string equals type.Classification, or
			// null when none matches. It compares the strings rather than the enum objects, and
			// the instance it is called on plays no part.
			for(int i=0;i < x451.x451ClassificationList.Count;i++)
			{
				cl = x451.x451ClassificationList[i] as X451Classification;

				if(cl.ClassificationType.Classification == type.Classification)
					return cl;
			}

			return null;
		}
		//==========================================================================================
	}
}
