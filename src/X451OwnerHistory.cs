/*
 * Reads and writes the ownership and change record of a document entity as an X451OwnerHistory
 * element. ReadX451 resolves the element against the shared owner-history list and stores every
 * value on that resolved refElement. Users and applications are parsed by their own classes and
 * registered in the shared person and application lists. WriteX451 writes them back as references
 * in a fixed order.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using PRIDALOR.LIB;
 
namespace PRIDALOR.SIA451
{
  [Serializable()]
  public class X451OwnerHistory : X451Element, X451IO
  {
    // REQUIRED: owning User
    public X451PersonAndOrganization OwningUser                { get; set; }
 
    // REQUIRED: owning Application
    public X451Application OwningApplication          { get; set; }
 
    // OPTIONAL: State of object
    public string State                                { get; set; }
 
    // OPTIONAL: change action: add, modify ...
    public string ChangeAction                         { get { return "nochange"; } set { } }
 
    // OPTIONAL: last modified date
    public X451TimeStamp LastModifiedDate                      { get; set; }
 
    // OPTIONAL: last modifying user
    public X451PersonAndOrganization LastModifyingUser                 { get; set; }
 
    // OPTIONAL: last modifying application
    public X451Application LastModifyingApplication           { get; set; }
 
    // OPTIONAL: creation date
    public X451TimeStamp CreationDate                       { get; set; }
 
    /// <summary>
    /// Uses the same loop as the other readers: it ends on an empty element, on the
    /// X451OwnerHistory end tag, or after an unexpected tag inside a reference block.
    /// </summary>
    public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
    {
      while (bElementEnds == false)
      {
        ReadAttributes(reader);
        // Resolved against x451OwnerHistoryList, the same list X451Award adds the result to.
        refElement = GetElementReference(x451.x451OwnerHistoryList) as X451OwnerHistory;
	      if (reader.IsEmptyElement && reader.Name == "X451OwnerHistory")
	      {
	        bElementEnds = true;
	        continue;
	      }
	      reader.Read();
	      if (reader.IsStartElement())
        {
          switch(reader.Name)
          {
            case "OwningUser":
              // Scans inside the OwningUser wrapper for an X451PersonAndOrganization. The scan
              // ends at the OwningUser end tag.
              for (;;)
              {
                reader.Read();
                if (reader.IsStartElement())
                {
                  if (reader.Name == "X451PersonAndOrganization")
                  {
  					        X451PersonAndOrganization parse = new X451PersonAndOrganization();
                    parse.ReadX451(x451, reader, log);
					          (refElement as X451OwnerHistory).OwningUser = parse.refElement as X451PersonAndOrganization;
					          (refElement as X451OwnerHistory).OwningUser.AddToList(x451.x451PersonAndOrganizationList);
					      }
                  else
                  {
			              log.Add(D5_Log.eTyp.ERROR, String.Format("OwnerHistory: unexpected Keyword '{0}' while reading 'OwningUser'", reader.Name), (IXmlLineInfo)reader);
                    bElementEnds = true;
                    break;
                  }
                }
                else if (reader.Name == "OwningUser")
                  break;
              }
              break;
            case "OwningApplication":
              // Same pattern for the owning application, which is registered in
              // x451ApplicationList.
              for (;;)
              {
                reader.Read();
                if (reader.IsStartElement())
                {
                  if (reader.Name == "X451Application")
                  {
				            X451Application parse = new X451Application();
                    parse.ReadX451(x451, reader, log);
			              (refElement as X451OwnerHistory).OwningApplication = parse.refElement as X451Application;
				            (refElement as X451OwnerHistory).OwningApplication.AddToList(x451.x451ApplicationList);
				          }
                  else
                  {
			              log.Add(D5_Log.eTyp.ERROR, String.Format("X451OwnerHistory: unexpected Keyword '{0}' while reading 'OwningApplication'", reader.Name), (IXmlLineInfo)reader);
                    bElementEnds = true;
                    break;
                  }
                }
                else if (reader.Name == "OwningApplication")
                  break;
              }
              break;
            case "State":
              (refElement as X451OwnerHistory).State = reader.ReadString();
              break;
            case "ChangeAction":
              (refElement as X451OwnerHistory).ChangeAction = reader.ReadString();
              break;
            case "LastModifiedDate":
              (refElement as X451OwnerHistory).LastModifiedDate = new X451TimeStamp();
              (refElement as X451OwnerHistory).LastModifiedDate.TimeStamp = XmlConvert.ToInt64(reader.ReadString());
              break;
            case "LastModifyingUser":
              // LastModifyingUser uses the same wrapper scan as OwningUser.
              for (;;)
              {
                reader.Read();
                if (reader.IsStartElement())
                {
                  if (reader.Name == "X451PersonAndOrganization")
                  {
  					        X451PersonAndOrganization parse = new X451PersonAndOrganization();
                    parse.ReadX451(x451, reader, log);
					          (refElement as X451OwnerHistory).LastModifyingUser = parse.refElement as X451PersonAndOrganization;
					          (refElement as X451OwnerHistory).LastModifyingUser.AddToList(x451.x451PersonAndOrganizationList);
					      }
                  else
                  {
			              log.Add(D5_Log.eTyp.ERROR, String.Format("OwnerHistory: unexpected Keyword '{0}' while reading 'LastModifyingUser'", reader.Name), (IXmlLineInfo)reader);
                    bElementEnds = true;
                    break;
                  }
                }
                else if (reader.Name == "LastModifyingUser")
                  break;
              }
              break;
            case "LastModifyingApplication":
              // LastModifyingApplication uses the same scan as OwningApplication.
              for (;;)
              {
                reader.Read();
                if (reader.IsStartElement())
                {
                  if (reader.Name == "X451Application")
                  {
				            X451Application parse = new X451Application();
                    parse.ReadX451(x451, reader, log);
			              (refElement as X451OwnerHistory).LastModifyingApplication = parse.refElement as X451Application;
				            (refElement as X451OwnerHistory).LastModifyingApplication.AddToList(x451.x451ApplicationList);
				          }
                  else
                  {
			              log.Add(D5_Log.eTyp.ERROR, String.Format("X451OwnerHistory: unexpected Keyword '{0}' while reading 'LastModifyingApplication'", reader.Name), (IXmlLineInfo)reader);
                    bElementEnds = true;
                    break;
                  }
                }
                else if (reader.Name == "LastModifyingApplication")
                  break;
              }
              break;
            case "CreationDate":
              (refElement as X451OwnerHistory).CreationDate = new X451TimeStamp();
              (refElement as X451OwnerHistory).CreationDate.TimeStamp = XmlConvert.ToInt64(reader.ReadString());
              break;
	          default: 
				      log.Add(D5_Log.eTyp.ERROR, String.Format("X451OwnerHistory: unexpected Keyword '{0}'", reader.Name), (IXmlLineInfo)reader);
	          break;
          }
        }
	      else if (reader.Name == "X451OwnerHistory")
	        bElementEnds = true;
      }
    }
    
    /// <summary>
    /// Writes the children in the same order ReadX451 accepts them. User and application fields are
    /// references; dates go through WriteElementStringX451.
    /// </summary>
    public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
    {
      WriteStartElementX451(writer, log);
      WriteRefX451("OwningUser", OwningUser, writer, log);
      WriteRefX451("OwningApplication", OwningApplication, writer, log);
      WriteElementStringX451("State", State, writer, log);
      // Always writes "nochange", whatever was set or read.
      WriteElementStringX451("ChangeAction", ChangeAction, writer, log);
      WriteElementStringX451("LastModifiedDate", LastModifiedDate, writer, log);
      WriteRefX451("LastModifyingUser", LastModifyingUser, writer, log);
      WriteRefX451("LastModifyingApplication", LastModifyingApplication, writer, log);
      WriteElementStringX451("CreationDate", CreationDate, writer, log);
      WriteEndElementX451(writer, textwriter, log);
    }
  }
}
