/*
 * Reads and writes a postal address element as an extension of X451Address. Both directions call
 * the base class first for the shared part, then handle the street lines and the postal fields.
 * Street lines are a list of labels; every other field is plain text.
 */
using System;
using System.Xml;
using System.Collections;
using System.IO;
using PRIDALOR.LIB;

namespace PRIDALOR.SIA451
{
	[Serializable]
	public class X451PostalAddress : X451Address
	{
		public string InternalLocation { get; set; }
		public ArrayList AddressLines { get { return _AddressLines; } }
		public string PostalBox { get; set; }
		public string Town { get; set; }
		public string Region { get; set; }
		public string PostalCode { get; set; }
		public string Country { get; set; }

		private ArrayList _AddressLines = new ArrayList();

		public new
			void ReadX451(X451 x451, XmlReader reader, D5_Log log)
		{
			// The base read runs first on the same reader. bElementEnds is then reset so this loop
			// runs over the same element even if the base read left the flag set.
			base.ReadX451(x451, reader, log);
			bElementEnds = false;
			// On the first pass the node the reader stands on after the base read is examined
			// without advancing, so the first postal field is not skipped.
			bool bFirst = true;
			while (bElementEnds == false)
			{
				if (reader.IsEmptyElement && reader.Name == "X451PostalAddress")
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
					// refElement is not assigned in this method, so these casts rely on the value
					// it holds after base.ReadX451.
					switch (reader.Name)
					{
						case "InternalLocation":
							{
								((X451PostalAddress)refElement).InternalLocation = reader.ReadString();
							}
							break;

						case "AddressLines":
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
											((X451PostalAddress)refElement).AddressLines.Add(x451Label);
										}
										else
										{
											log.Add(D5_Log.eTyp.Error, string.Format("{0}"
												+ ": unexpected Keyword '{1}' while reading '{2}'"
												, typeof(X451PostalAddress).Name, reader.Name, "AddressLines"), reader as IXmlLineInfo);
											bAgain = true;
											// An unexpected child inside AddressLines logs an
											// error and ends the whole address read.
											bElementEnds = true;
										}
									}
									else
										bAgain = reader.Name == "AddressLines";
								} while (bAgain == false);
							}
							break;

						case "PostalBox":
							{
								((X451PostalAddress)refElement).PostalBox = reader.ReadString();
							}
							break;

						case "Town":
							{
								((X451PostalAddress)refElement).Town = reader.ReadString();
							}
							break;

						case "Region":
							{
								((X451PostalAddress)refElement).Region = reader.ReadString();
							}
							break;

						case "PostalCode":
							{
								((X451PostalAddress)refElement).PostalCode = reader.ReadString();
							}
							break;

						case "Country":
							{
								((X451PostalAddress)refElement).Country = reader.ReadString();
							}
							break;

						default:
							{
								log.Add(D5_Log.eTyp.Error, string.Format("{0}"
									+ ": unexpected Keyword '{1}'"
									, typeof(X451PostalAddress).Name, reader.Name), reader as IXmlLineInfo);
							}
							break;
					}
				}
				else
				{
					// The address's own end tag ends the read; end tags left by ReadString on the
					// text fields are passed over.
					bElementEnds = (reader.Name == "X451PostalAddress");
				}
			}
		}

		//
		// write
		//

		/// <summary>
		/// Write X451PostalAddress
		/// </summary>
		public new
			void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
		{
			WriteStartElementX451(writer, log);

			// The base part is written inside this element's start tag, before the postal fields.
			base.WriteX451(x451, writer, textwriter, log);
			WriteElementStringX451("InternalLocation", InternalLocation, writer, log);
			if (AddressLines.Count > 0)
			{
				writer.WriteStartElement("AddressLines");
				foreach (X451Label x451AddressLines in AddressLines)
				{
					x451AddressLines.WriteX451(x451, writer, textwriter, log);
				}
				writer.WriteEndElement();
			}
			// The text fields are always passed to WriteElementStringX451 in this fixed order,
			// even when null; AddressLines is written only when it has entries.
			WriteElementStringX451("PostalBox", PostalBox, writer, log);
			WriteElementStringX451("Town", Town, writer, log);
			WriteElementStringX451("Region", Region, writer, log);
			WriteElementStringX451("PostalCode", PostalCode, writer, log);
			WriteElementStringX451("Country", Country, writer, log);
			WriteEndElementX451(writer, textwriter, log);
		}
	}
}
