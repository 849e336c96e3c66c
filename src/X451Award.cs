/*
 * Reads and writes the header of one award document as an X451Award XML element. ReadX451 walks
 * the element's children and copies plain text fields straight onto this instance. It parses
 * prices and timestamps with XmlConvert and hands each nested entity element to the ReadX451 of
 * its own type. Each nested result is taken through its refElement and added to the matching
 * shared list on the X451 object. WriteX451 emits the fields in one fixed order and writes nested
 * entities as references. Before writing, it logs and fills in a missing document code or state.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using PRIDALOR.LIB;
 
namespace PRIDALOR.SIA451
{
  /// <summary>
  /// Each property matches a child element name of X451Award, and ReadX451 and WriteX451 both
  /// follow this order.
  /// </summary>
  [Serializable()]
  public class X451Award : X451Element, X451IO
  {
    // REQUIRED: globaler eindeutiger Bezeichner
    public string            GlobalId            { get; set; }

    // RECOMMENDED: Versionsverwaltung
    public X451OwnerHistory  OwnerHistory        { get; set; }
    public string            Name                { get; set; }

    // OPTIONAL: Description of instance
    public string            Description         { get; set; }
 
    // REQUIRED:name of STEP entity (aus SCL)
    public string            ObjectType          { get; set; }
 
	// OPTIONAL: Sprache
    public string            LanguageCode        { get; set; }
 
	// REQUIRED: Name des Objektes
    public string            AwardCode           { get; set; }
    public string            AwardName           { get; set; }

    // OPTIONAL: Interne Auftragsnummer
    public string            AuxNr               { get; set; }
 
    // OPTIONAL: Bruttopreis
    public decimal?          GrossPrice          { get; set; }
 
    // OPTIONAL: Offizielle Eröffnung des Angebotes
    public X451TimeStamp     BidOpening          { get; set; }
 
    // OPTIONAL: Beginn der Bauausführung
    public X451CalendarDate  PlannedConstrStart  { get; set; }
 
    // OPTIONAL: Ende der Bauausführung
    public X451CalendarDate  PlannedConstrEnd    { get; set; }
 
    // OPTIONAL: Dokumentennummer
    public string            DocIdent            { get; set; }
 
    // OPTIONAL: Dokumentendatum
    public X451CalendarDate  DocDate             { get; set; }
 
    // REQUIRED: Dokumentencode
    public DokumentenCode    DocCode             { get; set; }
 
    // OPTIONAL: Erstelldatum
    public X451TimeStamp     DocCreateDate       { get; set; }
 
    // OPTIONAL: Sendedatum
    public X451TimeStamp     ExportDate          { get; set; }
 
    // REQUIRED: Status des Dokumentes
    public DokumentenStatus  DocState            { get; set; }
 
    // REQUIRED: Ersteller
    public X451PersonAndOrganization       BoQCreator             { get; set; }
 
    // OPTIONAL: referenziertes Dokument: ID
    public string            IdentReferencedDoc  { get; set; }
 
    // OPTIONAL: referenziertes Dokument: Version
    public string            VersionReferencedDoc{ get; set; }
 
    // OPTIONAL: referenziertes Dokument: Ersteller
    public string            CreatorReferencedDoc{ get; set; }
 
    // OPTIONAL: Referenz zum Empfänger des Dokumentes
    public X451PersonAndOrganization       Tenderer            { get; set; }
 
    // OPTIONAL: referenziertes Dokument: Status der vorherigen Version
    public StellungZurVorversion? StatePrevVersion      { get; set; }
 
    // OPTIONAL: Version des Dokumentes
    public string            DocVersion          { get; set; }
    // OPTIONAL: Bauherr

    public X451PersonAndOrganization                 BuilderOwner        { get; set; }

    /// <summary>
    /// Expects the reader on the X451Award start tag. The loop ends when bElementEnds is set. That
    /// happens on an empty element, on the X451Award end tag, or after an unexpected tag inside a
    /// reference block.
    /// </summary>
    public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
    {
      // Each pass moves the reader one node with Read. It then handles either a child start tag or
      // a check for the closing X451Award tag.
      while (bElementEnds == false)
      {
        ReadAttributes(reader);
	      // GetElementReference receives null instead of a shared list. Its result is kept in
	      // refElement, while every field below is set on this instance itself.
	      refElement = GetElementReference(null) as X451Award;
	      // An empty X451Award element has neither children nor an end tag. Without this exit,
	      // Read would move past the element into whatever follows it.
	      if (reader.IsEmptyElement && reader.Name == "X451Award")
	      {
	        bElementEnds = true;
	        continue;
	      }
	      // After Read, a start tag is one of the fields. Any other node (text, whitespace, an end
	      // tag) falls to the else-if that looks for the X451Award end tag.
	      reader.Read();
	      if (reader.IsStartElement())
        {
          switch(reader.Name)
          {
            case "GlobalId":
              // ReadString returns the text content and leaves the reader on the field's end tag.
              // The next Read passes that tag, and since it is not named X451Award the loop goes
              // on.
              GlobalId = reader.ReadString();
              break;
            case "OwnerHistory":
	            // Skips nodes inside the OwnerHistory wrapper until an X451OwnerHistory start tag
	            // appears, then parses it with a fresh X451OwnerHistory. The scan stops at the
	            // non-start node named OwnerHistory, the wrapper's end tag.
	            for (;;)
	            {
	              reader.Read();
	              if (reader.IsStartElement())
	              {
	                if (reader.Name == "X451OwnerHistory")
	                {
	    	          X451OwnerHistory parse = new X451OwnerHistory();
	                  parse.ReadX451(x451, reader, log);
	                  // Stores the parsed object's refElement, not the parse object itself, and
	                  // registers it in x451OwnerHistoryList so it is held in the document-wide
	                  // list.
	                  OwnerHistory = parse.refElement as X451OwnerHistory;
	                  OwnerHistory.AddToList(x451.x451OwnerHistoryList);
	                }
	                else
	                {
	      			      // An element other than X451OwnerHistory is logged with its line info.
	      			      // bElementEnds makes the outer loop stop after this pass, and break
	      			      // leaves the scan.
	      			      log.Add(D5_Log.eTyp.ERROR, String.Format("X451Award: unexpected Keyword '{0}' while reading 'OwnerHistory'", reader.Name), (IXmlLineInfo)reader);
	        	          bElementEnds = true;
	                  break;
	                }
                }
                else if (reader.Name == "OwnerHistory")
                  break;
              }
              break;
            case "Name":
              Name = reader.ReadString();
              break;
            case "Description":
              Description = reader.ReadString();
              break;
            case "ObjectType":
              ObjectType = reader.ReadString();
              break;
            case "LanguageCode":
              LanguageCode = reader.ReadString();
              break;
            case "AwardCode":
              AwardCode = reader.ReadString();
              break;
            case "AwardName":
              AwardName = reader.ReadString();
              break;
            case "AuxNr":
              AuxNr = reader.ReadString();
              break;
            // GrossPrice stays null unless this element is present.
            case "GrossPrice":
              // XmlConvert throws on text that is not a valid decimal; ReadString leaves the reader
              // on the end tag, as for the other fields.
              GrossPrice = XmlConvert.ToDecimal(reader.ReadString());
              break;
            case "BidOpening":
              BidOpening = new X451TimeStamp();
              // The text is parsed as a 64-bit integer, and XmlConvert throws on anything else. A
              // new X451TimeStamp is created each time, so a repeated element replaces the earlier
              // one.
              BidOpening.TimeStamp = XmlConvert.ToInt64(reader.ReadString());
              break;
            case "PlannedConstrStart":
	            for (;;)
	            {
	              reader.Read();
	              if (reader.IsStartElement())
	              {
	                if (reader.Name == "X451CalendarDate")
	                {
	      				    // The constructor records x451CalendarDateList as the current
	      				    // calendar-date list on x451. X451CalendarDate.ReadX451 resolves its
	      				    // element reference against that list, so construction must come right
	      				    // before the read.
	      				    X451CalendarDate parse = new X451CalendarDate(x451, x451.x451CalendarDateList);
	      				    parse.ReadX451(x451, reader, log);
	                  PlannedConstrStart = parse.refElement as X451CalendarDate;
	                  PlannedConstrStart.AddToList(x451.x451CalendarDateList);
	                }
	                else
	                {
	      			      log.Add(D5_Log.eTyp.ERROR, String.Format("X451Award: unexpected Keyword '{0}' while reading 'PlannedConstrStart'", reader.Name), (IXmlLineInfo)reader);
	        	          // No break follows here, so the scan keeps reading until the
	        	          // PlannedConstrStart end tag. The outer loop then stops because
	        	          // bElementEnds is set.
	        	          bElementEnds = true;
	                }
                }
                else if (reader.Name == "PlannedConstrStart")
                  break;
              }
              break;
            case "PlannedConstrEnd":
	            for (;;)
	            {
	              reader.Read();
	              if (reader.IsStartElement())
	              {
	                if (reader.Name == "X451CalendarDate")
	                {
	      				    // Same pattern as PlannedConstrStart: the shared list is set in the
	      				    // constructor, then the resolved date is stored and registered.
	      				    X451CalendarDate parse = new X451CalendarDate(x451, x451.x451CalendarDateList);
	      				    parse.ReadX451(x451, reader, log);
	                  PlannedConstrEnd = parse.refElement as X451CalendarDate;
	                  PlannedConstrEnd.AddToList(x451.x451CalendarDateList);
	                }
	                else
	                {
	      			      log.Add(D5_Log.eTyp.ERROR, String.Format("X451Award: unexpected Keyword '{0}' while reading 'PlannedConstrEnd'", reader.Name), (IXmlLineInfo)reader);
	        	          bElementEnds = true;
	                }
                }
                else if (reader.Name == "PlannedConstrEnd")
                  break;
              }
              break;
            case "DocIdent":
              DocIdent = reader.ReadString();
              break;
            case "DocDate":
	            for (;;)
	            {
	              reader.Read();
	              if (reader.IsStartElement())
	              {
	                if (reader.Name == "X451CalendarDate")
	                {
	      				    // The DocDate wrapper uses the same calendar-date list as the two
	      				    // construction dates.
	      				    X451CalendarDate parse = new X451CalendarDate(x451, x451.x451CalendarDateList);
	      				    parse.ReadX451(x451, reader, log);
	                  DocDate = parse.refElement as X451CalendarDate;
	                  DocDate.AddToList(x451.x451CalendarDateList);
	                }
	                else
	                {
	      			      log.Add(D5_Log.eTyp.ERROR, String.Format("X451Award: unexpected Keyword '{0}' while reading 'DocDate'", reader.Name), (IXmlLineInfo)reader);
	        	          bElementEnds = true;
	                }
                }
                else if (reader.Name == "DocDate")
                  break;
              }
              break;
            case "DocCode":
              // ConvertToUtf32 takes the code point of the first character of the text: "B" gives
              // 66, which is cast to DokumentenCode. Any further characters are ignored. Empty
              // text makes ConvertToUtf32 throw ArgumentOutOfRangeException. WriteX451 turns the
              // value back into one character.
              DocCode = (DokumentenCode)char.ConvertToUtf32(reader.ReadString(), 0);
              break;
            case "DocCreateDate":
              DocCreateDate = new X451TimeStamp();
              // Same parsing as BidOpening: a 64-bit integer wrapped in a new X451TimeStamp.
              DocCreateDate.TimeStamp = XmlConvert.ToInt64(reader.ReadString());
              break;
            case "ExportDate":
              ExportDate = new X451TimeStamp();
              ExportDate.TimeStamp = XmlConvert.ToInt64(reader.ReadString());
              break;
            case "DocState":
              // Uses the same first-character rule as DocCode: one character such as "C" becomes
              // its code point, cast to DokumentenStatus.
              DocState = (DokumentenStatus)char.ConvertToUtf32(reader.ReadString(), 0);
              break;
            case "BoQCreator":
	            for (;;)
	            {
	              reader.Read();
	              if (reader.IsStartElement())
	              {
	                if (reader.Name == "X451PersonAndOrganization")
	                {
	      				    // Persons for BoQCreator, Tenderer and BuilderOwner all go into the
	      				    // one shared x451PersonAndOrganizationList.
	      				    X451PersonAndOrganization parse = new X451PersonAndOrganization();
	      				    parse.ReadX451(x451, reader, log);
	                  // The referenced element found by the parser is stored, not the temporary
	                  // parse object.
	                  BoQCreator = parse.refElement as X451PersonAndOrganization;
	                  BoQCreator.AddToList(x451.x451PersonAndOrganizationList);
	                }
	                else
	                {
	      			      log.Add(D5_Log.eTyp.ERROR, String.Format("X451Award: unexpected Keyword '{0}' while reading 'BoQCreator'", reader.Name), (IXmlLineInfo)reader);
	        	          bElementEnds = true;
	                  break;
	                }
                }
                else if (reader.Name == "BoQCreator")
                  break;
              }
              break;
            case "IdentReferencedDoc":
              IdentReferencedDoc = reader.ReadString();
              break;
            case "VersionReferencedDoc":
              VersionReferencedDoc = reader.ReadString();
              break;
            case "CreatorReferencedDoc":
              CreatorReferencedDoc = reader.ReadString();
              break;
            case "Tenderer":
	            for (;;)
	            {
	              reader.Read();
	              if (reader.IsStartElement())
	              {
	                if (reader.Name == "X451PersonAndOrganization")
	                {
	      				    X451PersonAndOrganization parse = new X451PersonAndOrganization();
	      				    parse.ReadX451(x451, reader, log);
	                  // Tenderer follows the BoQCreator pattern, including the break after an
	                  // unexpected tag.
	                  Tenderer = parse.refElement as X451PersonAndOrganization;
	                  Tenderer.AddToList(x451.x451PersonAndOrganizationList);
	                }
	                else
	                {
	      			      log.Add(D5_Log.eTyp.ERROR, String.Format("X451Award: unexpected Keyword '{0}' while reading 'Tenderer'", reader.Name), (IXmlLineInfo)reader);
	        	          bElementEnds = true;
	                  break;
	                }
                }
                else if (reader.Name == "Tenderer")
                  break;
              }
              break;
            case "StatePrevVersion":
              // StatePrevVersion is nullable and stays null unless this element appears. Its text
              // uses the same first-character code as DocCode.
              StatePrevVersion = (StellungZurVorversion)char.ConvertToUtf32(reader.ReadString(), 0);
              break;
            case "DocVersion":
              DocVersion = reader.ReadString();
              break;
            case "BuilderOwner":
	            for (;;)
	            {
	              reader.Read();
	              if (reader.IsStartElement())
	              {
	                if (reader.Name == "X451PersonAndOrganization")
	                {
	      				    X451PersonAndOrganization parse = new X451PersonAndOrganization();
	      				    parse.ReadX451(x451, reader, log);
	                  // BuilderOwner is read last in the switch order but is handled the same way
	                  // as any other field; child order in the XML is not checked.
	                  BuilderOwner = parse.refElement as X451PersonAndOrganization;
	                  BuilderOwner.AddToList(x451.x451PersonAndOrganizationList);
	                }
	                else
	                {
	      			      log.Add(D5_Log.eTyp.ERROR, String.Format("X451Award: unexpected Keyword '{0}' while reading 'BuilderOwner'", reader.Name), (IXmlLineInfo)reader);
	        	          bElementEnds = true;
	                  break;
	                }
                }
                else if (reader.Name == "BuilderOwner")
                  break;
              }
              break;
	          // Unknown tags are only logged; the element is not skipped as a whole. The reader
	          // stays on its start tag, so later passes read into its content node by node.
	          default: 
				      log.Add(D5_Log.eTyp.ERROR, String.Format("X451Award: unexpected Keyword '{0}'", reader.Name), (IXmlLineInfo)reader);
	          break;
          }
        }
	      else if (reader.Name == "X451Award")
	        bElementEnds = true;
      }
    }
    
    /// <summary>
    /// Writes the children in the same order ReadX451 accepts them. Missing required values are
    /// logged; DocCode and DocState are also changed on this object, so those defaults remain after
    /// the call.
    /// </summary>
    public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
    {
      WriteStartElementX451(writer, log);
      WriteElementStringX451("GlobalId", GlobalId, writer, log);
      // A missing OwnerHistory is only logged. WriteRefX451 is still called with the null value.
      if (OwnerHistory == null)
        log.Add(D5_Log.eTyp.ERROR, "Das Devis ('X451Award') hat keine Versionsverwaltung ('OwnerHistory')");
      // Nested entities are written as references through WriteRefX451, while plain values use
      // WriteElementStringX451.
      WriteRefX451("OwnerHistory", OwnerHistory, writer, log);
      WriteElementStringX451("Name", Name, writer, log);
      WriteElementStringX451("Description", Description, writer, log);
      WriteElementStringX451("ObjectType", ObjectType, writer, log);
      WriteElementStringX451("LanguageCode", LanguageCode, writer, log);
      WriteElementStringX451("AwardCode", AwardCode, writer, log);
      WriteElementStringX451("AwardName", AwardName, writer, log);
      WriteElementStringX451("AuxNr", AuxNr, writer, log);
      WriteElementStringX451("GrossPrice", GrossPrice, null, writer, log);
      WriteElementStringX451("BidOpening", BidOpening, writer, log);
      WriteRefX451("PlannedConstrStart", PlannedConstrStart, writer, log);
      WriteRefX451("PlannedConstrEnd", PlannedConstrEnd, writer, log);
      WriteElementStringX451("DocIdent", DocIdent, writer, log);
      WriteRefX451("DocDate", DocDate, writer, log);
      // 0 is the enum default, which is what DocCode holds when it was never set or read. Example:
      // a newly created award that is written gets DocCode = Ausschreibung both in the output and
      // on the object.
      if (DocCode == 0)
      {
        log.Add(D5_Log.eTyp.ERROR, "Das Devis ('X451Award') hat keinen Dokumenten-Code ('DocCode')\n(wird auf 'B' = Ausschreibung gesetzt)");
        DocCode = DokumentenCode.Ausschreibung;
      }
      // Writes the enum value as a single character, the reverse of the ConvertToUtf32 read. Value
      // 66 becomes "B".
      WriteElementStringX451("DocCode", char.ConvertFromUtf32((Int32)DocCode), writer, log);
      WriteElementStringX451("DocCreateDate", DocCreateDate, writer, log);
      WriteElementStringX451("ExportDate", ExportDate, writer, log);
      // Same rule as DocCode: an unset state is logged and replaced with Gueltig before writing.
      if (DocState == 0)
      {
        log.Add(D5_Log.eTyp.ERROR, "Das Devis ('X451Award') hat keinen Dokumenten-Status ('DocState')\n(wird auf 'C' = Gültig gesetzt)");
        DocState = DokumentenStatus.Gueltig;
      }
      WriteElementStringX451("DocState", char.ConvertFromUtf32((Int32)DocState), writer, log);
      // A missing creator is logged, but writing continues.
      if (BoQCreator == null)
        log.Add(D5_Log.eTyp.ERROR, "Das Devis ('X451Award') hat keinen Ersteller ('BoQCreator')");
      WriteRefX451("BoQCreator", BoQCreator, writer, log);
      WriteElementStringX451("IdentReferencedDoc", IdentReferencedDoc, writer, log);
      WriteElementStringX451("VersionReferencedDoc", VersionReferencedDoc, writer, log);
      WriteElementStringX451("CreatorReferencedDoc", CreatorReferencedDoc, writer, log);
      WriteRefX451("Tenderer", Tenderer, writer, log);
      // StatePrevVersion is written only when it is set and nonzero. A null or 0 value leaves the
      // element out, so reading the output back gives null.
      if (StatePrevVersion != null && (Int32)StatePrevVersion != 0)
        WriteElementStringX451("StatePrevVersion", char.ConvertFromUtf32((Int32)StatePrevVersion), writer, log);
      WriteElementStringX451("DocVersion", DocVersion, writer, log);
      WriteRefX451("BuilderOwner", BuilderOwner, writer, log);
      WriteEndElementX451(writer, textwriter, log);
    }
	
	/// <summary>
	/// Maps a language tag by exact, case-sensitive match: "de-ch" → "1", "fr-ch" → "2", "it-ch" →
	/// "3". Any other input, including "de-CH" and null, returns an empty string.
	/// </summary>
	public static string ToIfA92Code(string languagecode)
	{
		string languagecodeIFA92 = null;
		switch (languagecode)
		{
		    case "de-ch": languagecodeIFA92 = "1";
			  break;
		    case "fr-ch": languagecodeIFA92 = "2";
			  break;
			case "it-ch": languagecodeIFA92 = "3";
			  break;
		    default: languagecodeIFA92 = "";
			  break;
		}
		return languagecodeIFA92;
	}
  }
}
