/*
 * Holds the link between a person, an organization and their roles, and reads and writes it as
 * XML. The reader hands nested person, organization and role elements to those types' own readers,
 * then registers the resulting objects in the document-wide lists. The writer passes person and
 * organization to WriteRefX451 and writes roles in full. CreateFirma builds a complete company
 * record from plain strings, drawing ids from the document and registering every object it
 * creates.
 */
using System;
using System.Xml;
using System.Collections;
using System.IO;
using PRIDALOR.LIB;

namespace PRIDALOR.SIA451
{
	[Serializable]
	public class X451PersonAndOrganization : X451Element, X451IO
	{
		public X451Person ThePerson { get; set; }
		public X451Organization TheOrganization { get; set; }
		public ArrayList Roles { get { return _Roles; } }

		private ArrayList _Roles = new ArrayList();

		public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
		{
			while (bElementEnds == false)
			{
				ReadAttributes(reader);
				// As with the other elements, values are stored on refElement, which is resolved
				// against the document's pairing list on each pass.
				refElement = GetElementReference(x451.x451PersonAndOrganizationList) as X451PersonAndOrganization;
				if (reader.IsEmptyElement && reader.Name == "X451PersonAndOrganization")
				{
					bElementEnds = true;
					continue;
				}

				reader.Read();

				if (reader.IsStartElement())
				{
					switch (reader.Name)
					{
						case "ThePerson":
							{
								bool bAgain;
								// The loop waits for the X451Person child or the closing ThePerson
								// tag. An unexpected child also ends the outer read.
								do
								{
									bAgain = false;
									reader.Read();
									if (reader.IsStartElement())
									{
										if (reader.Name == "X451Person")
										{
											X451Person x451Person = new X451Person();
											// The person's refElement is kept and added to the
											// document's person list. TheOrganization below does
											// the same with the organization list.
											x451Person.ReadX451(x451, reader, log);
											((X451PersonAndOrganization)refElement).ThePerson = x451Person.refElement as X451Person;
											((X451PersonAndOrganization)refElement).ThePerson.AddToList(x451.x451PersonList);
										}
										else
										{
											log.Add(D5_Log.eTyp.Error, string.Format("{0}"
												+ ": unexpected Keyword '{1}' while reading '{2}'"
												, typeof(X451PersonAndOrganization).Name, reader.Name, "ThePerson"), reader as IXmlLineInfo);
											bAgain = true;
											bElementEnds = true;
										}
									}
									else
										bAgain = reader.Name == "ThePerson";
								} while (bAgain == false);
							}
							break;

						case "TheOrganization":
							{
								bool bAgain;
								do
								{
									bAgain = false;
									reader.Read();
									if (reader.IsStartElement())
									{
										if (reader.Name == "X451Organization")
										{
											X451Organization x451Organization = new X451Organization();
											x451Organization.ReadX451(x451, reader, log);
											((X451PersonAndOrganization)refElement).TheOrganization = x451Organization.refElement as X451Organization;
											((X451PersonAndOrganization)refElement).TheOrganization.AddToList(x451.x451OrganizationList);
										}
										else
										{
											log.Add(D5_Log.eTyp.Error, string.Format("{0}"
												+ ": unexpected Keyword '{1}' while reading '{2}'"
												, typeof(X451PersonAndOrganization).Name, reader.Name, "TheOrganization"), reader as IXmlLineInfo);
											bAgain = true;
											bElementEnds = true;
										}
									}
									else
										bAgain = reader.Name == "TheOrganization";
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
											x451ActorRole.ReadX451(x451, reader, log);
											((X451PersonAndOrganization)refElement).Roles.Add(x451ActorRole.refElement);
										}
										else
										{
											log.Add(D5_Log.eTyp.Error, string.Format("{0}"
												+ ": unexpected Keyword '{1}' while reading '{2}'"
												, typeof(X451PersonAndOrganization).Name, reader.Name, "Roles"), reader as IXmlLineInfo);
											bAgain = true;
											bElementEnds = true;
										}
									}
									else
										bAgain = reader.Name == "Roles";
								} while (bAgain == false);
							}
							break;

						default:
							{
								log.Add(D5_Log.eTyp.Error, string.Format("{0}"
									+ ": unexpected Keyword '{1}'"
									, typeof(X451PersonAndOrganization).Name, reader.Name), reader as IXmlLineInfo);
							}
							break;
					}
				}
				else
				{
					// Only the pairing's own end tag ends the read; other closing tags are passed
					// over.
					bElementEnds = (reader.Name == "X451PersonAndOrganization");
				}
			}
		}

		//
		// write
		//

		/// <summary>
		/// Write X451PersonAndOrganization
		/// </summary>
		public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
		{
			WriteStartElementX451(writer, log);

			// Person and organization are both handed to WriteRefX451, even when null. Roles are
			// written inline only when present.
			WriteRefX451("ThePerson", ThePerson, writer, log);
			WriteRefX451("TheOrganization", TheOrganization, writer, log);
			if (Roles.Count > 0)
			{
				writer.WriteStartElement("Roles");
				foreach (X451ActorRole x451ActorRole in Roles)
				{
					x451ActorRole.WriteX451(x451, writer, textwriter, log);
				}
				writer.WriteEndElement();
			}
			WriteEndElementX451(writer, textwriter, log);
		}

		/// <summary>
		/// Builds the pairing for a company from its parts: an organization, an optional person, a
		/// postal address and a telecom address. Each of these objects is given an id from
		/// x451.GetNextId('A') and registered in its document list.
		/// </summary>
		public static X451PersonAndOrganization CreateFirma(X451 x451
			, string Nachname, string Vorname, string Firmenname, string StrasseHausnummer, string Plz, string Ort, string Land, string Telefonnummer, string EmailAdresse, string WWW)
		{
			X451PersonAndOrganization x451PersonAndOrganization = new X451PersonAndOrganization();
			X451Organization x451Organization = new X451Organization();
			// The organization's id is drawn first. With a name given, five ids are drawn in this
			// order: organization, pairing, person, postal, telecom. Without a name, only three
			// are drawn.
			x451Organization.eleId = x451.GetNextId('A');

			// Concatenating treats null as empty, so the person is skipped only when both names
			// are null or empty, for example null + "" gives "". Only in this branch does the
			// pairing itself get an id and get registered in the pairing list.
			if (!string.IsNullOrEmpty(Nachname + Vorname))
			{
				x451PersonAndOrganization.eleId = x451.GetNextId('A');
				x451PersonAndOrganization.AddToList(x451.x451PersonAndOrganizationList);
				X451Person x451Person = new X451Person();
				x451Person.eleId = x451.GetNextId('A');
				x451Person.FamilyName.Label = Nachname;
				x451Person.GivenName.Label = Vorname;
				x451Person.AddToList(x451.x451PersonList);
				x451PersonAndOrganization.ThePerson = x451Person;
			}

			x451Organization.Name = Firmenname;
			x451Organization.AddToList(x451.x451OrganizationList);
			x451PersonAndOrganization.TheOrganization = x451Organization;

			X451PostalAddress x451PostalAddress = new X451PostalAddress();
			x451PostalAddress.eleId = x451.GetNextId('A');

			X451Label Strasse = new X451Label();
			Strasse.Label = StrasseHausnummer;
			x451PostalAddress.AddressLines.Add(Strasse);
			x451PostalAddress.PostalCode = Plz;
			x451PostalAddress.Town = Ort;
			x451PostalAddress.Country = Land;
			x451PostalAddress.AddToList(x451.x451PostalAddressList);
			// Both addresses are attached to the organization, not to the person.
			x451Organization.Addresses.Add(x451PostalAddress);

			X451TelecomAddress x451TelecomAddress = new X451TelecomAddress();
			x451TelecomAddress.eleId = x451.GetNextId('A');

			X451Label Telefon = new X451Label();
			Telefon.Label = Telefonnummer;
			// The phone and email labels are added even when the given strings are empty or null.
			x451TelecomAddress.TelephoneNumbers.Add(Telefon);
			X451Label Email = new X451Label();
			Email.Label = EmailAdresse;
			x451TelecomAddress.ElectronicMailAddresses.Add(Email);
			x451TelecomAddress.AddToList(x451.x451TelecomAddressList);
			// WWWHomePageURL is set only for a non-null value; an empty string is still stored.
			if (WWW != null)
			{
				x451TelecomAddress.WWWHomePageURL = WWW;
			}
			x451Organization.Addresses.Add(x451TelecomAddress);

			return x451PersonAndOrganization;
		}


	}
}
