/*
 * Reads and writes a telecom address element as an extension of X451Address. Phone numbers, fax
 * numbers and email addresses are lists of labels; pager number and home page are plain text. Like
 * the postal address, both directions call the base class first and store into refElement without
 * setting it here.
 */
using System;
using System.Xml;
using System.Collections;
using System.IO;
using PRIDALOR.LIB;

namespace PRIDALOR.SIA451
{
	[Serializable]
	public class X451TelecomAddress : X451Address
	{
		public ArrayList TelephoneNumbers { get { return _TelephoneNumbers; } }
		public ArrayList FacsimileNumbers { get { return _FacsimileNumbers; } }
		public string PagerNumber { get; set; }
		public ArrayList ElectronicMailAddresses { get { return _ElectronicMailAddresses; } }
		public string WWWHomePageURL { get; set; }

		private ArrayList _TelephoneNumbers = new ArrayList();
		private ArrayList _FacsimileNumbers = new ArrayList();
		private ArrayList _ElectronicMailAddresses = new ArrayList();

		public new
			void ReadX451(X451 x451, XmlReader reader, D5_Log log)
		{
			// The base read runs first on the same reader, and the end flag is reset so this loop
			// covers the same element.
			base.ReadX451(x451, reader, log);
			bElementEnds = false;
			// The first pass examines the current node without calling reader.Read(), so a field
			// right after the base part is not skipped.
			bool bFirst = true;
			while (bElementEnds == false)
			{
				if (reader.IsEmptyElement && reader.Name == "X451TelecomAddress")
				{
					bElementEnds = true;
					continue;
				}

				if (!bFirst)
				{
					reader.Read();
				}
				else
				{
					bFirst = false;
				}

				if (reader.IsStartElement())
				{
					switch (reader.Name)
					{
						case "TelephoneNumbers":
							{
								// Each list section loops until its closing tag, with one
								// X451Label per child. Any other child logs an error and ends the
								// whole telecom read.
								bool bAgain;
								do
								{
									bAgain = false;
									reader.Read();
									if (reader.IsStartElement())
									{
										if (reader.Name == "X451Label")
										{
											X451Label x451Label = new X451Label();
											x451Label.ReadX451(x451, reader, log);
											((X451TelecomAddress)refElement).TelephoneNumbers.Add(x451Label);
										}
										else
										{
											log.Add(D5_Log.eTyp.Error, string.Format("{0}"
												+ ": unexpected Keyword '{1}' while reading '{2}'"
												, typeof(X451TelecomAddress).Name, reader.Name, "TelephoneNumbers"), reader as IXmlLineInfo);
											bAgain = true;
											bElementEnds = true;
										}
									}
									else
										bAgain = reader.Name == "TelephoneNumbers";
								} while (bAgain == false);
							}
							break;

						case "FacsimileNumbers":
							{
								bool bAgain;
								do
								{
									bAgain = false;
									reader.Read();
									if (reader.IsStartElement())
									{
										if (reader.Name == "X451Label")
										{
											X451Label x451Label = new X451Label();
											x451Label.ReadX451(x451, reader, log);
											((X451TelecomAddress)refElement).FacsimileNumbers.Add(x451Label);
										}
										else
										{
											log.Add(D5_Log.eTyp.Error, string.Format("{0}"
												+ ": unexpected Keyword '{1}' while reading '{2}'"
												, typeof(X451TelecomAddress).Name, reader.Name, "FacsimileNumbers"), reader as IXmlLineInfo);
											bAgain = true;
											bElementEnds = true;
										}
									}
									else
										bAgain = reader.Name == "FacsimileNumbers";
								} while (bAgain == false);
							}
							break;

						// Pager number and home page are plain text elements read with ReadString.
						case "PagerNumber":
							{
								((X451TelecomAddress)refElement).PagerNumber = reader.ReadString();
							}
							break;

						case "ElectronicMailAddresses":
							{
								bool bAgain;
								do
								{
									bAgain = false;
									reader.Read();
									if (reader.IsStartElement())
									{
										if (reader.Name == "X451Label")
										{
											X451Label x451Label = new X451Label();
											x451Label.ReadX451(x451, reader, log);
											((X451TelecomAddress)refElement).ElectronicMailAddresses.Add(x451Label);
										}
										else
										{
											log.Add(D5_Log.eTyp.Error, string.Format("{0}"
												+ ": unexpected Keyword '{1}' while reading '{2}'"
												, typeof(X451TelecomAddress).Name, reader.Name, "ElectronicMailAddresses"), reader as IXmlLineInfo);
											bAgain = true;
											bElementEnds = true;
										}
									}
									else
										bAgain = reader.Name == "ElectronicMailAddresses";
								} while (bAgain == false);
							}
							break;

						case "WWWHomePageURL":
							{
								((X451TelecomAddress)refElement).WWWHomePageURL = reader.ReadString();
							}
							break;

						default:
							{
								log.Add(D5_Log.eTyp.Error, string.Format("{0}"
									+ ": unexpected Keyword '{1}'"
									, typeof(X451TelecomAddress).Name, reader.Name), reader as IXmlLineInfo);
							}
							break;
					}
				}
				else
				{
					// Only the telecom address's own end tag ends the read.
					bElementEnds = (reader.Name == "X451TelecomAddress");
				}
			}
		}

		//
		// write
		//

		/// <summary>
		/// Write X451TelecomAddress
		/// </summary>
		public new
			void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
		{
			WriteStartElementX451(writer, log);

			// The base part is written inside this element's start tag, before the telecom fields.
			base.WriteX451(x451, writer, textwriter, log);
			// Each list section appears only when it has entries, while PagerNumber and
			// WWWHomePageURL are always passed to WriteElementStringX451. The write order matches
			// the cases the reader accepts.
			if (TelephoneNumbers.Count > 0)
			{
				writer.WriteStartElement("TelephoneNumbers");
				foreach (X451Label x451TelephoneNumbers in TelephoneNumbers)
				{
					x451TelephoneNumbers.WriteX451(x451, writer, textwriter, log);
				}
				writer.WriteEndElement();
			}
			if (FacsimileNumbers.Count > 0)
			{
				writer.WriteStartElement("FacsimileNumbers");
				foreach (X451Label x451FacsimileNumbers in FacsimileNumbers)
				{
					x451FacsimileNumbers.WriteX451(x451, writer, textwriter, log);
				}
				writer.WriteEndElement();
			}
			WriteElementStringX451("PagerNumber", PagerNumber, writer, log);
			if (ElectronicMailAddresses.Count > 0)
			{
				writer.WriteStartElement("ElectronicMailAddresses");
				foreach (X451Label x451ElectronicMailAddresses in ElectronicMailAddresses)
				{
					x451ElectronicMailAddresses.WriteX451(x451, writer, textwriter, log);
				}
				writer.WriteEndElement();
			}
			WriteElementStringX451("WWWHomePageURL", WWWHomePageURL, writer, log);

			WriteEndElementX451(writer, textwriter, log);
		}
	}
}
