/*
 * Reads one person element from an X451 XML document into an object, and writes the object back
 * out. ReadX451 moves the XmlReader through the element's children. It stores simple names as text
 * in label objects and passes each child of a list section to that child type's own ReadX451.
 * Postal and telecom addresses read here are also added to the document's address lists, so the
 * person and the document share the same objects. Problems are logged to the D5_Log with line
 * information rather than thrown.
 */
using System;
using System.Xml;
using System.Collections;
using System.IO;
using PRIDALOR.LIB;

namespace PRIDALOR.SIA451
{
	[Serializable]
	public class X451Person : X451Element, X451IO
	{
		/// <summary>
		/// Each accessor returns the object created with the instance, so the reader fills these
		/// labels and lists in place; there are no setters to replace them.
		/// </summary>
		public X451Label Id { get { return _Id; } }
		public X451Label FamilyName { get { return _FamilyName; } }
		public X451Label GivenName { get { return _GivenName; } }
		public ArrayList MiddleNames { get { return _MiddleNames; } }
		public ArrayList SuffixTitles { get { return _SuffixTitles; } }
		public ArrayList Roles { get { return _Roles; } }
		public ArrayList Addresses { get { return _Addresses; } }

		private X451Label _Id = new X451Label();
		private X451Label _FamilyName = new X451Label();
		private X451Label _GivenName = new X451Label();
		private ArrayList _MiddleNames = new ArrayList();
		private ArrayList _PrefixTitles = new ArrayList();
		private ArrayList _SuffixTitles = new ArrayList();
		private ArrayList _Roles = new ArrayList();
		private ArrayList _Addresses = new ArrayList();

		//
		// read
		//

		public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
		{
			// bElementEnds is the only exit. It is set by the closing X451Person tag, by an empty
			// X451Person element, or by an unexpected child inside a list section.
			while (bElementEnds == false)
			{
				ReadAttributes(reader);
				// Attributes and refElement are resolved again on every pass. All values below are
				// stored on refElement, not on this object, so the element returned by
				// GetElementReference is the one that gets filled.
				refElement = GetElementReference(x451.x451PersonList) as X451Person;

				// A self-closing person element has no children, so the loop ends before
				// reader.Read() would move past it.
				if (reader.IsEmptyElement && reader.Name == "X451Person")
				{
					bElementEnds = true;
					continue;
				}

				reader.Read();

				if (reader.IsStartElement())
				{
					switch (reader.Name)
					{
						// ReadString takes the element's text and stops on its end tag, which the
						// else branch at the bottom then passes over.
						case "Id":
							{
								((X451Person)refElement).Id.Label = reader.ReadString();
							}
							break;

						case "FamilyName":
							{
								((X451Person)refElement).FamilyName.Label = reader.ReadString();
							}
							break;

						case "GivenName":
							{
								((X451Person)refElement).GivenName.Label = reader.ReadString();
							}
							break;

						case "MiddleNames":
							{
								// While bAgain is false this inner loop keeps reading. It becomes
								// true at the closing MiddleNames tag or at an unexpected child.
								// Whitespace and other non-element nodes leave it false.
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
											((X451Person)refElement).MiddleNames.Add(x451Label);
										}
										else
										{
											log.Add(D5_Log.eTyp.Error, string.Format("{0}"
												+ ": unexpected Keyword '{1}' while reading '{2}'"
												, typeof(X451Person).Name, reader.Name, "MiddleNames"), reader as IXmlLineInfo);
											// An unexpected child ends both this section and the
											// whole person read, and the reader is left on that
											// child.
											bAgain = true;
											bElementEnds = true;
										}
									}
									else
										bAgain = reader.Name == "MiddleNames";
								} while (bAgain == false);
							}
							break;

						case "SuffixTitles":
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
											((X451Person)refElement).SuffixTitles.Add(x451Label);
										}
										else
										{
											log.Add(D5_Log.eTyp.Error, string.Format("{0}"
												+ ": unexpected Keyword '{1}' while reading '{2}'"
												, typeof(X451Person).Name, reader.Name, "SuffixTitles"), reader as IXmlLineInfo);
											bAgain = true;
											bElementEnds = true;
										}
									}
									else
										bAgain = reader.Name == "SuffixTitles";
								} while (bAgain == false);
							}
							break;

						case "Roles":
							{
								bool bAgain;
								do
								{
									bAgain = false;
									reader.Read();
									if (reader.IsStartElement())
									{
										if (reader.Name == "X451ActorRole")
										{
											X451ActorRole x451ActorRole = new X451ActorRole();
											// The role's refElement is stored, not the reader
											// object created here.
											x451ActorRole.ReadX451(x451, reader, log);
											((X451Person)refElement).Roles.Add(x451ActorRole.refElement);
										}
										else
										{
											log.Add(D5_Log.eTyp.Error, string.Format("{0}"
												+ ": unexpected Keyword '{1}' while reading '{2}'"
												, typeof(X451Person).Name, reader.Name, "Roles"), reader as IXmlLineInfo);
											bAgain = true;
											bElementEnds = true;
										}
									}
									else
										bAgain = reader.Name == "Roles";
								} while (bAgain == false);
							}
							break;

						case "Addresses":
							{
								bool bAgain;
								do
								{
									bAgain = false;
									reader.Read();
									if (reader.IsStartElement())
									{
										if (reader.Name == "X451PostalAddress")
										{
											X451PostalAddress x451PostalAddress = new X451PostalAddress();
											// The address's refElement goes into the document's
											// postal address list and into this person's
											// Addresses, so both hold the same instance. Telecom
											// addresses below follow the same steps with the
											// telecom list.
											x451PostalAddress.ReadX451(x451, reader, log);
											(x451PostalAddress.refElement as X451PostalAddress).AddToList(x451.x451PostalAddressList);
											((X451Person)refElement).Addresses.Add(x451PostalAddress.refElement as X451PostalAddress);
										}
										else
										{
											if (reader.Name == "X451TelecomAddress")
											{
												X451TelecomAddress x451TelecomAddress = new X451TelecomAddress();
												x451TelecomAddress.ReadX451(x451, reader, log);
												(x451TelecomAddress.refElement as X451TelecomAddress).AddToList(x451.x451TelecomAddressList);
												((X451Person)refElement).Addresses.Add(x451TelecomAddress.refElement as X451TelecomAddress);
											}
											else
											{
												log.Add(D5_Log.eTyp.Error, string.Format("{0}"
													+ ": unexpected Keyword '{1}' while reading '{2}'"
													, typeof(X451Person).Name, reader.Name, "Addresses"), reader as IXmlLineInfo);
												bAgain = true;
												bElementEnds = true;
											}
										}
									}
									else
										bAgain = reader.Name == "Addresses";
								} while (bAgain == false);
							}
							break;

						default:
							{
								// An unknown child directly under the person is logged, and the
								// outer loop continues without setting bElementEnds.
								log.Add(D5_Log.eTyp.Error, string.Format("{0}"
									+ ": unexpected Keyword '{1}'"
									, typeof(X451Person).Name, reader.Name), reader as IXmlLineInfo);
							}
							break;
					}
				}
				else
				{
					// A non-start node ends the read only if it is named X451Person. End tags of
					// inner fields and whitespace are passed over.
					bElementEnds = (reader.Name == "X451Person");
				}
			}
		}

		//
		// write
		//

		/// <summary>
		/// Write X451Person
		/// </summary>
		public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
		{
			// The start and end calls frame every child written here, so they must stay first and
			// last.
			WriteStartElementX451(writer, log);

			// Id and both names are always written, even when empty.
			WriteElementStringX451("Id", Id.ToXmlString(), writer, log);
			WriteElementStringX451("FamilyName", FamilyName.ToXmlString(), writer, log);
			WriteElementStringX451("GivenName", GivenName.ToXmlString(), writer, log);

			// A list section is written only when it has entries, so an empty list leaves no
			// wrapper element. The reader accepts a missing section.
			if (MiddleNames.Count > 0)
			{
				writer.WriteStartElement("MiddleNames");
				foreach (X451Label x451MiddleName in MiddleNames)
				{
					x451MiddleName.WriteX451(x451, writer, textwriter, log);
				}
				writer.WriteEndElement();
			}
			if (SuffixTitles.Count > 0)
			{
				writer.WriteStartElement("SuffixTitles");
				foreach (X451Label x451SuffixTitles in SuffixTitles)
				{
					x451SuffixTitles.WriteX451(x451, writer, textwriter, log);
				}
				writer.WriteEndElement();
			}
			if (Roles.Count > 0)
			{
				writer.WriteStartElement("Roles");
				foreach (X451ActorRole x451ActorRole in Roles)
				{
					x451ActorRole.WriteX451(x451, writer, textwriter, log);
				}
				writer.WriteEndElement();
			}
			if (Addresses.Count > 0)
			{
				writer.WriteStartElement("Addresses");
				// The foreach casts each entry to X451Address, so any other object in Addresses
				// would throw here. Entries go to WriteRefX451 with an empty name rather than
				// through their own WriteX451, and entries that are neither postal nor telecom are
				// skipped.
				foreach (X451Address x451Address in Addresses)
				{
					if (x451Address is X451PostalAddress)
					{
						WriteRefX451(string.Empty, x451Address, writer, log);
					}
					else
					{
						if (x451Address is X451TelecomAddress)
						{
							WriteRefX451(string.Empty, x451Address, writer, log);
						}
					}
				}
				writer.WriteEndElement();
			}

			WriteEndElementX451(writer, textwriter, log);
		}
	}
}
