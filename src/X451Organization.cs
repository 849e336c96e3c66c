/*
 * Reads and writes an organization with its name, description, roles and addresses. ReadX451
 * resolves this element against the shared organization list and stores every value on that
 * resolved refElement. Roles are parsed inline into the Roles list. Postal and telecom addresses
 * are parsed by their own classes and registered both in shared lists and in Addresses. WriteX451
 * writes roles in full but addresses only as references.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using PRIDALOR.LIB;
 
namespace PRIDALOR.SIA451
{
  [Serializable()]
  public class X451Organization : X451Element, X451IO
  {
    // REQUIRED: Schlüssel der Organisation
	  public string Id { get; set; }

    //REQUIRED: Name der Organisation
    public string Name { get; set; }
	
    // OPTIONAL: Description of the organization		
    public string Description { get; set; }
	
    /// <summary>
    /// Created with the object and exposed without a setter, so Roles is never null. Reading
    /// appends to it.
    /// </summary>
    private ArrayList _Roles = new ArrayList();
    // OPTIONAL: Roles and Types of Organization
    public ArrayList Roles { get { return _Roles; } }

    private ArrayList _Addresses = new ArrayList();
    // OPTIONAL: Addresses des Organization 
    public ArrayList Addresses { get { return _Addresses; } }

    /// <summary>
    /// Uses the same node-by-node loop as the other readers. Values are set on the element resolved
    /// from x451OrganizationList.
    /// </summary>
    public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
    {
      while (bElementEnds == false)
      {
        ReadAttributes(reader);
        refElement = GetElementReference(x451.x451OrganizationList) as X451Organization;
	      if (reader.IsEmptyElement && reader.Name == "X451Organization")
	      {
	        bElementEnds = true;
	        continue;
	      }
	      reader.Read();
	      if (reader.IsStartElement())
        {
          switch(reader.Name)
          {
            case "Id":
              (refElement as X451Organization).Id = reader.ReadString();
              break;
            case "Name":
              (refElement as X451Organization).Name = reader.ReadString();
              break;
            case "Description":
              (refElement as X451Organization).Description = reader.ReadString();
              break;
            // Inside the Roles wrapper, each X451ActorRole is parsed until the Roles end tag. Any
            // other tag is logged, ends the scan and stops the outer loop.
            case "Roles":
              for (;;)
              {
                reader.Read();
                if (reader.IsStartElement())
                {
                  if (reader.Name == "X451ActorRole")
                  {
					          X451ActorRole x451ActorRole = new X451ActorRole();
                    x451ActorRole.ReadX451(x451, reader, log);
					          (refElement as X451Organization).Roles.Add(x451ActorRole.refElement);
				          }
                  else
                  {
			              log.Add(D5_Log.eTyp.ERROR, String.Format("X451Organization: unexpected Keyword '{0}' while reading 'Roles'", reader.Name), (IXmlLineInfo)reader);
                    bElementEnds = true;
                    break;
                  }
                }
                else if (reader.Name == "Roles")
                  break;
              }
              break;
            // The Addresses wrapper accepts X451PostalAddress and X451TelecomAddress children in
            // any mix and order.
            case "Addresses":
              for (;;)
              {
                reader.Read();
                if (reader.IsStartElement())
                {
                  if (reader.Name == "X451PostalAddress")
          				{
                    X451PostalAddress x451PostalAddress = new X451PostalAddress();
                    x451PostalAddress.ReadX451(x451, reader, log);
                    // Each address is registered in its type's shared list and also in Addresses,
                    // so WriteX451 can later write it as a reference.
                    x451PostalAddress.refElement.AddToList(x451.x451PostalAddressList);
                    (refElement as X451Organization).Addresses.Add(x451PostalAddress.refElement as X451PostalAddress);
                  }
                  else if (reader.Name == "X451TelecomAddress")
                  {
                    X451TelecomAddress x451TelecomAddress = new X451TelecomAddress();
                    x451TelecomAddress.ReadX451(x451, reader, log);
                    x451TelecomAddress.refElement.AddToList(x451.x451TelecomAddressList);
                    (refElement as X451Organization).Addresses.Add(x451TelecomAddress.refElement as X451TelecomAddress);
                  }
                  else
                  {
			              log.Add(D5_Log.eTyp.ERROR, String.Format("X451Organization: unexpected Keyword '{0}' while reading 'Addresses'", reader.Name), (IXmlLineInfo)reader);
                    bElementEnds = true;
                    break;
                  }
                }
                else if (reader.Name == "Addresses")
                  break;
              }
              break;
	            default: 
				        log.Add(D5_Log.eTyp.ERROR, String.Format("X451Organization: unexpected Keyword '{0}'", reader.Name), (IXmlLineInfo)reader);
	          break;
          }
        }
	      else if (reader.Name == "X451Organization")
	        bElementEnds = true;
      }
    }
    
    public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
    {
      WriteStartElementX451(writer, log);
      WriteElementStringX451("Id", Id, writer, log);
      WriteElementStringX451("Name", Name, writer, log);
      WriteElementStringX451("Description", Description, writer, log);
      // The Roles wrapper is written only when there is at least one role. Each role writes its
      // own full element.
      if (Roles.Count > 0)
      {
        writer.WriteStartElement("Roles");
        foreach (X451ActorRole x451ActorRole in Roles)
        {
          x451ActorRole.WriteX451(x451, writer, textwriter, log);
        }
        writer.WriteEndElement();
      }
      // The Addresses wrapper is likewise left out when the list is empty.
      if (Addresses.Count > 0)
      {
		    writer.WriteStartElement("Addresses");
        // Each address is written as a reference with an empty name. Entries that are neither
        // postal nor telecom addresses are skipped.
        foreach (X451Address x451Address in Addresses)
        {
          if (x451Address is X451PostalAddress)
            WriteRefX451("", x451Address, writer, log);
          else if (x451Address is X451TelecomAddress)
            WriteRefX451("", x451Address, writer, log);
        }
        writer.WriteEndElement();
      }
      WriteEndElementX451(writer, textwriter, log);
    }
  }
}
