/*
 * Holds every element of one document in per-kind lists and moves them between XML and memory.
 * ReadX451 walks the children of the X451 element and lets a fresh object of the matching type
 * read itself. It then files that object's refElement in its list, and AddToList drops an entry
 * whose eleId is already listed. WriteX451 emits the lists again in four commented sections:
 * General, Classification, Tender Document and Conditions. Each classification's date, items,
 * relations and relationships are nested right after it. GetNextId hands out ids from one counter
 * shared by every section, which ResetId and the constructor set back to zero.
 */
using System;
using System.Xml;
using System.IO;
using System.Collections;

using System.Xml.Schema;

using PRIDALOR.LIB;

namespace PRIDALOR.SIA451
{
  /// <summary>
  /// Derives from X451Element, whose bElementEnds flag ends the read loop below; nothing here
  /// resets it, so a second ReadX451 call on the same instance returns at once.
  /// </summary>
  [Serializable()]
  public class X451 : X451Element, X451IO
  {
    /// <summary>
    /// Compared verbatim by X451CatCondition.WriteX451 to choose how CalcType is written; any other
    /// value, null included, takes the trimming branch.
    /// </summary>
    public string x451SchemaURL { get; set; }

    /// <summary>
    /// Counter behind GetNextId; it is pre-incremented, so the first id after a reset ends in 1.
    /// </summary>
    private int _nextId;

    //x451IObase
    public X451Project x451Project { get; set; }
    public X451Award x451Award { get; set; }
    public ArrayList x451ApplicationList { get; set; }
    public ArrayList x451OrganizationList { get; set; }
    public ArrayList x451PersonList { get; set; }
    public ArrayList x451PersonAndOrganizationList { get; set; }
    public ArrayList x451PostalAddressList { get; set; }
    public ArrayList x451TelecomAddressList { get; set; }
    public ArrayList x451CalendarDateList { get; set; }
    public ArrayList x451OwnerHistoryList { get; set; }

    //x451IOclassification
    public ArrayList x451ClassificationList { get; set; }
    public ArrayList x451ClassificationItemList { get; set; }
    public ArrayList x451ClassificationItemRelationshipList { get; set; }
    public ArrayList x451CalendarDateClassificationList { get; set; }
    /// <summary>
    /// Plain field, not a property, naming the list that ReadX451 files calendar dates into; see
    /// the constructor for its default.
    /// </summary>
    public ArrayList x451CurrentCalendarDateList;

    //x451IOcatalogue
    public ArrayList x451CatChapterList { get; set; }
    public ArrayList x451CatPosList { get; set; }
    public ArrayList x451QuantityList { get; set; }
    public ArrayList x451RelAssociatesClassificationList { get; set; }
    public ArrayList x451RelAssociatesCatPosList { get; set; }

    //x451IOconditions
    public ArrayList x451CatConditionList { get; set; }
    public ArrayList x451RelAssociatesConditionList { get; set; }

    //Methods -----------------------------------------------------------------
    public string GetNextId(char section) 
    {
      // Example: after ResetId, GetNextId('C') gives "d5_C_1" and a following GetNextId('A') gives
      // "d5_A_2", since all sections share _nextId.
      return "d5_" + section + "_" + (++_nextId).ToString();
    }
    public void ResetId()
    {
      _nextId = 0;
    }

    /// <summary>
    /// Every list starts empty, never null, so the write loops can run on a fresh instance;
    /// x451Project and x451Award stay null until read.
    /// </summary>
    public X451()
    {
      ResetId();
      x451ApplicationList = new ArrayList();
      x451OrganizationList = new ArrayList();
      x451PersonList = new ArrayList();
      x451PersonAndOrganizationList = new ArrayList();
      x451PostalAddressList = new ArrayList();
      x451TelecomAddressList = new ArrayList();
      x451CalendarDateList = new ArrayList();
      x451OwnerHistoryList = new ArrayList();

      x451ClassificationList = new ArrayList();
      x451ClassificationItemList = new ArrayList();
      x451ClassificationItemRelationshipList = new ArrayList();
      x451CalendarDateClassificationList = new ArrayList();
      // Alias, not a copy: both fields refer to one ArrayList until x451CurrentCalendarDateList is
      // reassigned, so by default read dates land in x451CalendarDateList and are written in the
      // General section.
      x451CurrentCalendarDateList = x451CalendarDateList;

      x451CatChapterList = new ArrayList();
      x451CatPosList = new ArrayList();
      x451QuantityList = new ArrayList();
      x451RelAssociatesClassificationList = new ArrayList();
      x451RelAssociatesCatPosList = new ArrayList();

      x451CatConditionList = new ArrayList();
      x451RelAssociatesConditionList = new ArrayList();
    }


    //X451-----------------------------------------------------------------------------
    public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
    {
      // Each pass advances one node; a child reader such as X451CatCondition.ReadX451 returns at
      // its own end tag, so the next Read moves past that child, and the loop ends on the closing
      // X451 tag.
      while (bElementEnds == false)
      {
        reader.Read();

        // IsStartElement moves past whitespace, comments and processing instructions before
        // testing, so only a start tag enters the switch; end tags and text fall to the else
        // branch.
        if (reader.IsStartElement())
        {
          switch(reader.Name)
          {
            // General
            case "X451Project":  
              // Project and Award are single slots: a second such element replaces the first
              // instead of being added.
              x451Project = new X451Project();
              x451Project.ReadX451(x451, reader, log);
              break;

            case "X451Award":  
              x451Award = new X451Award();
              x451Award.ReadX451(x451, reader, log);
              break;

            // Pattern for each listed kind: the new object reads itself, then its refElement is
            // added. As X451CatCondition.ReadX451 shows, refElement can be an earlier entry with
            // the same id, which AddToList skips, so an id met twice yields one entry holding both
            // reads.
            case "X451Application":  
              X451Application x451Application = new X451Application();
              x451Application.ReadX451(x451, reader, log);
              x451Application.refElement.AddToList(x451ApplicationList);
              break;

            case "X451Organization":  
              X451Organization x451Organization = new X451Organization();
              x451Organization.ReadX451(x451, reader, log);
              x451Organization.refElement.AddToList(x451OrganizationList);
              break;

            case "X451Person":  
              X451Person x451Person = new X451Person();
              x451Person.ReadX451(x451, reader, log);
              x451Person.refElement.AddToList(x451PersonList);
              break;

            case "X451PersonAndOrganization":  
              X451PersonAndOrganization x451PersonAndOrganization = new X451PersonAndOrganization();
              x451PersonAndOrganization.ReadX451(x451, reader, log);
              x451PersonAndOrganization.refElement.AddToList(x451PersonAndOrganizationList);
              break;

            case "X451PostalAddress":  
              X451PostalAddress x451PostalAddress = new X451PostalAddress();
              x451PostalAddress.ReadX451(x451, reader, log);
              x451PostalAddress.refElement.AddToList(x451PostalAddressList);
              break;
            
            case "X451TelecomAddress":  
              X451TelecomAddress x451TelecomAddress = new X451TelecomAddress();
              x451TelecomAddress.ReadX451(x451, reader, log);
              x451TelecomAddress.refElement.AddToList(x451TelecomAddressList);
              break;

            case "X451CalendarDate":  
              // The constructor also receives the current calendar-date list, and the result goes
              // into x451CurrentCalendarDateList rather than a fixed list, unlike every other
              // case.
              X451CalendarDate x451CalendarDate = new X451CalendarDate(x451, x451.x451CurrentCalendarDateList);
              x451CalendarDate.ReadX451(x451, reader, log);
              x451CalendarDate.refElement.AddToList(x451CurrentCalendarDateList);
              break;

            case "X451OwnerHistory":  
              X451OwnerHistory x451OwnerHistory = new X451OwnerHistory();
              x451OwnerHistory.ReadX451(x451, reader, log);
              x451OwnerHistory.refElement.AddToList(x451OwnerHistoryList);
              break;

            // Classification 
            case "X451Classification":  
              X451Classification x451Classification = new X451Classification();
              x451Classification.ReadX451(x451, reader, log);
              x451Classification.refElement.AddToList(x451ClassificationList);
              break;

            case "X451ClassificationItem":  
              X451ClassificationItem x451ClassificationItem = new X451ClassificationItem();
              x451ClassificationItem.ReadX451(x451, reader, log);
              x451ClassificationItem.refElement.AddToList(x451ClassificationItemList);
              break;
                
            case "X451ClassificationItemRelationship":  
              X451ClassificationItemRelationship x451ClassificationItemRelationship = new X451ClassificationItemRelationship();
              x451ClassificationItemRelationship.ReadX451(x451, reader, log);
              x451ClassificationItemRelationship.refElement.AddToList(x451ClassificationItemRelationshipList);
              break;

              // CatalogueStructure
            case "X451CatChapter":  
              X451CatChapter x451CatChapter = new X451CatChapter();
              x451CatChapter.ReadX451(x451, reader, log);
              x451CatChapter.refElement.AddToList(x451CatChapterList);
              break;
            
            case "X451CatPos":  
              X451CatPos x451CatPos = new X451CatPos();
              x451CatPos.ReadX451(x451, reader, log);
              x451CatPos.refElement.AddToList(x451CatPosList);
              break;
                                             
            case "X451Quantity":  
              X451Quantity x451Quantity = new X451Quantity();
              x451Quantity.ReadX451(x451, reader, log);
              x451Quantity.refElement.AddToList(x451QuantityList);
              break;
            
            case "X451RelAssociatesClassification":  
              X451RelAssociatesClassification x451RelAssociatesClassification = new X451RelAssociatesClassification();
              x451RelAssociatesClassification.ReadX451(x451, reader, log);
              x451RelAssociatesClassification.refElement.AddToList(x451RelAssociatesClassificationList);
              break;

            
            case "X451RelAssociatesCatPos":  
              X451RelAssociatesCatPos x451RelAssociatesCatPos = new X451RelAssociatesCatPos();
              x451RelAssociatesCatPos.ReadX451(x451, reader, log);
              x451RelAssociatesCatPos.refElement.AddToList(x451RelAssociatesCatPosList);
              break;

            // Conditions
            case "X451CatCondition":  
              X451CatCondition x451CatCondition = new X451CatCondition();
              x451CatCondition.ReadX451(x451, reader, log);
              x451CatCondition.refElement.AddToList(x451CatConditionList);
              break;
            
            case "X451RelAssociatesCondition":  
              X451RelAssociatesCondition x451RelAssociatesCondition = new X451RelAssociatesCondition();
              x451RelAssociatesCondition.ReadX451(x451, reader, log);
              x451RelAssociatesCondition.refElement.AddToList(x451RelAssociatesConditionList);
              break;

            // The unknown element is not skipped: the loop keeps reading inside it, so each nested
            // start tag is logged the same way and its end tag is passed over because it isn't
            // named X451.
            default:
              log.Add(D5_Log.eTyp.FEHLER, string.Format("X451: unexpected Keyword '{0}'", reader.Name), reader as IXmlLineInfo);
              break;
          }
        }
        else
        {
          // Any other end tag, such as that of an unknown element, or a text node keeps the loop
          // going.
          bElementEnds = (reader.Name == "X451"); // end of loop!
        }
      }
    }

    // WriteX451()
    public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
    {
      // textwriter only adds line breaks, here between sections and, through WriteEndElementX451,
      // after each element; it carries no XML content.
      textwriter.WriteLine();

      //
      // General
      //
      writer.WriteComment("General");
      textwriter.WriteLine();

      // A missing Project or Award is logged as an error but does not stop the write; all later
      // sections still follow.
      if (x451.x451Project == null)
      {
        log.Add(D5_Log.eTyp.FEHLER, "X451Project fehlt");
      }
      else
      {
        x451.x451Project.WriteX451(x451, writer, textwriter, log);
      }

      if (x451.x451Award == null)
      {
        log.Add(D5_Log.eTyp.FEHLER, "X451Award fehlt");
      }
      else
      {
        x451.x451Award.WriteX451(x451, writer, textwriter, log);
      }

      // General lists are written in stored order, which is the order ReadX451 first met each id.
      foreach (X451Application x451Application in x451.x451ApplicationList)
      {
        x451Application.WriteX451(x451, writer, textwriter, log);
      }
      foreach (X451Organization x451Organization in x451.x451OrganizationList)
      {
        x451Organization.WriteX451(x451, writer, textwriter, log);
      }
      foreach (X451Person x451Person in x451.x451PersonList)
      {
        x451Person.WriteX451(x451, writer, textwriter, log);
      }
      foreach (X451PersonAndOrganization x451PersonAndOrganization in x451.x451PersonAndOrganizationList)
      {
        x451PersonAndOrganization.WriteX451(x451, writer, textwriter, log);
      }
      foreach (X451PostalAddress x451PostalAddress in x451.x451PostalAddressList)
      {
        x451PostalAddress.WriteX451(x451, writer, textwriter, log);
      }
      foreach (X451TelecomAddress x451TelecomAddress in x451.x451TelecomAddressList)
      {
        x451TelecomAddress.WriteX451(x451, writer, textwriter, log);
      }
      // x451CalendarDateClassificationList is not looped over anywhere in this method; a
      // classification's edition date is written only through the lookup below.
      foreach (X451CalendarDate x451CalendarDate in x451.x451CalendarDateList)
      {
        x451CalendarDate.WriteX451(x451, writer, textwriter, log);
      }
      foreach (X451OwnerHistory x451OwnerHistory in x451.x451OwnerHistoryList)
      {
        x451OwnerHistory.WriteX451(x451, writer, textwriter, log);
      }

      textwriter.WriteLine();

      //
      // Classification
      //
      writer.WriteComment("Classification");
      textwriter.WriteLine();

      // Each scan of the item, relation and relationship lists runs through the whole list and
      // writes the entries of this classification, so entries need not be grouped like
      // x451ClassificationList.
      foreach (X451Classification x451Classification in x451.x451ClassificationList)
      {
        x451Classification.WriteX451(x451, writer, textwriter, log);

        // The edition date is emitted directly after its classification; an id that
        // GetClassificationDate cannot resolve is logged with the classification's source line,
        // and nothing is written for it.
        if (x451Classification.EditionDate != null)
        {
          X451CalendarDate x451ClassificationDate = X451CalendarDate.GetClassificationDate(x451, x451Classification.EditionDate.eleId);
          if (x451ClassificationDate == null)
          {
            log.Add(D5_Log.eTyp.FEHLER, "X451Classification mit id='" + x451Classification.eleId + "'\n" +
                                         "enthält ein EditionDate dessen ref='" + x451Classification.EditionDate.eleId + "'\n" +
                                         "nicht aufgelöst werden kann.", x451Classification.LineInfo);
          }
          else
          {
            x451ClassificationDate.WriteX451(x451, writer, textwriter, log);
          }
        }

        // X451ClassificationItem
        for (int i = 0; i < x451.x451ClassificationItemList.Count; i++)
        {
          X451ClassificationItem x451ClassificationItem = x451.x451ClassificationItemList[i] as X451ClassificationItem;
          // Items are matched by the eleId of the classification they are ItemOf, not by object
          // identity.
          if (x451ClassificationItem.ItemOf.eleId != x451Classification.eleId)
            continue;
          x451ClassificationItem.WriteX451(x451, writer, textwriter, log);
        }

        // X451RelAssociatesClassification
        for (int i = 0; i < x451.x451RelAssociatesClassificationList.Count; i++)
        {
          X451RelAssociatesClassification x451RelAssociatesClassification = x451.x451RelAssociatesClassificationList[i] as X451RelAssociatesClassification;
          X451ClassificationItem relatedItem = x451RelAssociatesClassification.RelatedClassificationItem as X451ClassificationItem;
          // The related object may be a classification item, in which case the item's own
          // classification decides; otherwise the related object's eleId is compared directly.
          // Example: a relation pointing at an item whose ItemOf has eleId "k1" is written under
          // classification "k1".
          if ((relatedItem != null ? relatedItem.ItemOf : x451RelAssociatesClassification.RelatedClassificationItem).eleId == x451Classification.eleId)
          {
            x451RelAssociatesClassification.WriteX451(x451, writer, textwriter, log);
          }
        }

        // X451ClassificationItemRelationship
        for (int i = 0; i < x451.x451ClassificationItemRelationshipList.Count; i++)
        {
          X451ClassificationItemRelationship x451ClassificationItemRelationship = x451.x451ClassificationItemRelationshipList[i] as X451ClassificationItemRelationship;
          // Only RelatingItem's classification decides where a relationship is written.
          if (x451ClassificationItemRelationship.RelatingItem.ItemOf.eleId != x451Classification.eleId)
            continue;
          x451ClassificationItemRelationship.WriteX451(x451, writer, textwriter, log);
        }

      } // foreach (X451Classification x451Classification in x451.x451ClassificationList)

      textwriter.WriteLine();

      //
      // Tender Document
      //
      writer.WriteComment("Tender Document");
      textwriter.WriteLine();
      
      // From here on the loops read this instance's own lists, while the sections above read the
      // x451 argument's lists; both agree when x451 is this object.
      foreach (X451CatChapter x451CatChapter in x451CatChapterList)
      {
        x451CatChapter.WriteX451(x451, writer, textwriter, log);
      }

      // Chapters, positions, quantities and position relations are written as four separate runs,
      // each in list order, not interleaved per chapter.
      foreach (X451CatPos x451CatPos in x451CatPosList)
      {
        x451CatPos.WriteX451(x451, writer, textwriter, log);
      }

      foreach (X451Quantity x451Quantity in x451QuantityList)
      {
        x451Quantity.WriteX451(x451, writer, textwriter, log);
      }

      foreach (X451RelAssociatesCatPos x451RelAssociatesCatPos in x451RelAssociatesCatPosList)
      {
        x451RelAssociatesCatPos.WriteX451(x451, writer, textwriter, log);
      }
      textwriter.WriteLine();

      //
      // Conditions
      //
      writer.WriteComment("Conditions");
      textwriter.WriteLine();

      // Conditions are written before their relations, each list in stored order.
      foreach (X451CatCondition x451CatCondition in x451CatConditionList)
      {
        x451CatCondition.WriteX451(x451, writer, textwriter, log);
      }

      foreach (X451RelAssociatesCondition x451RelAssociatesCondition in x451RelAssociatesConditionList)
      {
        x451RelAssociatesCondition.WriteX451(x451, writer, textwriter, log);
      }
    }
  } 
}
