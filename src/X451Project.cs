/*
 * Reads and writes the project element of an X451 document: its identifiers, names, phase and one
 * owner history. Reading dispatches on child element names. The owner history is read by its own
 * class and registered in the document's owner history list. Writing emits the fields in a fixed
 * order and logs an error when the owner history is missing.
 */
using System;
using System.Xml;
using PRIDALOR.LIB;
using System.IO;

namespace PRIDALOR.SIA451
{
	[Serializable]
	public class X451Project : X451Element, X451IO
	{
		public string GlobalId { get; set; }
		public X451OwnerHistory OwnerHistory { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string ObjectType { get; set; }
		public string LongName { get; set; }
		public string Phase { get; set; }
		//
		// read
		//

		public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
		{
			while (bElementEnds == false)
			{
				ReadAttributes(reader);
				// No document list is passed in, and unlike the other element readers the fields
				// below are stored on this object itself, not on refElement.
				refElement = GetElementReference(null) as X451Project;
				if (reader.IsEmptyElement && reader.Name == "X451Project")
				{
					bElementEnds = true;
					continue;
				}

				reader.Read();

				if (reader.IsStartElement())
				{
					switch (reader.Name)
					{
						case "GlobalId":
							{
								GlobalId = reader.ReadString();
							}
							break;

						case "OwnerHistory":
							{
								bool bAgain;
								// The loop waits for the X451OwnerHistory child or the closing
								// OwnerHistory tag. An unexpected child ends the project read.
								do
								{
									bAgain = false;
									reader.Read();
									if (reader.IsStartElement())
									{
										if (reader.Name == "X451OwnerHistory")
										{
											X451OwnerHistory x451OwnerHistory = new X451OwnerHistory();
											x451OwnerHistory.ReadX451(x451, reader, log);
											OwnerHistory = x451OwnerHistory.refElement as X451OwnerHistory;
											// The owner history's refElement is kept and added to
											// the document's owner history list.
											OwnerHistory.AddToList(x451.x451OwnerHistoryList);
										}
										else
										{
											log.Add(D5_Log.eTyp.Error, string.Format("{0}"
												+ ": unexpected Keyword '{1}' while reading '{2}'"
												, typeof(X451Project).Name, reader.Name, "OwnerHistory"), reader as IXmlLineInfo);
											bAgain = true;
											bElementEnds = true;
										}
									}
									else
										bAgain = reader.Name == "OwnerHistory";
								} while (bAgain == false);
							}
							break;

						case "Name":
							{
								Name = reader.ReadString();
							}
							break;

						case "Description":
							{
								Description = reader.ReadString();
							}
							break;

						case "ObjectType":
							{
								ObjectType = reader.ReadString();
							}
							break;

						case "LongName":
							{
								LongName = reader.ReadString();
							}
							break;

						case "Phase":
							{
								Phase = reader.ReadString();
							}
							break;

						default:
							{
								log.Add(D5_Log.eTyp.Error, string.Format("{0}"
									+ ": unexpected Keyword '{1}'"
									, typeof(X451Project).Name, reader.Name), reader as IXmlLineInfo);
							}
							break;
					}
				}
				else
				{
					// Only the project's own end tag ends the read.
					bElementEnds = (reader.Name == "X451Project");
				}
			}
		}

		//
		// write
		//

		/// <summary>
		/// Write X451Project
		/// </summary>
		public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
		{
			WriteStartElementX451(writer, log);

			WriteElementStringX451("GlobalId", GlobalId, writer, log);
			// A missing owner history is logged as an error but does not stop the write;
			// WriteRefX451 is still called with null.
			if (OwnerHistory == null)
			{
				log.Add(D5_Log.eTyp.Error, "X451Project hat keine 'OwnerHistory'");
			}
			WriteRefX451("OwnerHistory", OwnerHistory, writer, log);
			WriteElementStringX451("Name", Name, writer, log);
			WriteElementStringX451("Description", Description, writer, log);
			WriteElementStringX451("ObjectType", ObjectType, writer, log);
			WriteElementStringX451("LongName", LongName, writer, log);
			WriteElementStringX451("Phase", Phase, writer, log);

			WriteEndElementX451(writer, textwriter, log);
		}
	}
}
