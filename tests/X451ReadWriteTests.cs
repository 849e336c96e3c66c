/*
 * Round-trip tests: XML text is read into an X451 and written back through TestDoc, and the lists,
 * links and log are compared with what the text holds. Some facts read elements that refer to
 * others before those appear, or elements that carry unknown keywords, and check that reading goes
 * on. Some read elements with no whitespace between them, and those runs are bounded by a timeout.
 * The write facts check the section order, the position of each object in the output, the form of
 * refs, the defaults and the schema-dependent output.
 */
using System.IO;
using System.Threading.Tasks;
using System.Xml;

using PRIDALOR.LIB;
using Xunit;

namespace PRIDALOR.SIA451.Tests
{
  public class X451ReadWriteTests
  {
    [Fact]
    public void ReadX451_FillsEveryListAndResolvesIdsAndRefsToOneInstance()
    {
      D5_Log log = new D5_Log();
      X451 x451 = TestDoc.Read(TestDoc.Text(), log);

      Assert.Empty(log.Eintraege);
      Assert.Equal("Werkhof", x451.x451Project.Name);
      Assert.Equal("Betonarbeiten", x451.x451Award.Name);
      // The counts follow the order of the lists named below: for example three classification
      // items and two chapters, two positions and two item-relation entries.
      Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 3, 1, 1, 2, 2, 1, 1, 1, 1 }, new[] {
        x451.x451OrganizationList.Count, x451.x451PersonList.Count, x451.x451PersonAndOrganizationList.Count,
        x451.x451PostalAddressList.Count, x451.x451TelecomAddressList.Count, x451.x451CalendarDateList.Count,
        x451.x451OwnerHistoryList.Count, x451.x451ClassificationList.Count, x451.x451CalendarDateClassificationList.Count,
        x451.x451ClassificationItemList.Count, x451.x451ClassificationItemRelationshipList.Count,
        x451.x451RelAssociatesClassificationList.Count, x451.x451CatChapterList.Count, x451.x451CatPosList.Count,
        x451.x451QuantityList.Count, x451.x451RelAssociatesCatPosList.Count, x451.x451CatConditionList.Count,
        x451.x451RelAssociatesConditionList.Count });

      // Refs met before the element itself resolve to the instance that the element fills.
      X451OwnerHistory ownerHistory = (X451OwnerHistory)x451.x451OwnerHistoryList[0];
      // The project and the award refer to the owner history before its element appears, and both
      // refs end on the one instance in the list.
      Assert.Same(ownerHistory, x451.x451Project.OwnerHistory);
      Assert.Same(ownerHistory, x451.x451Award.OwnerHistory);
      Assert.Same(x451.x451PersonAndOrganizationList[0], x451.x451Award.BoQCreator);
      Assert.Same(x451.x451PersonAndOrganizationList[0], ownerHistory.OwningUser);
      Assert.Equal(2017, x451.x451Award.PlannedConstrStart.YearComponent);

      X451Organization organization = (X451Organization)x451.x451OrganizationList[0];
      Assert.Same(organization, x451.x451Award.BoQCreator.TheOrganization);
      Assert.Equal("Thun", ((X451PostalAddress)organization.Addresses[0]).Town);
      Assert.Equal("033 222 11 00", ((X451Label)((X451TelecomAddress)organization.Addresses[1]).TelephoneNumbers[0]).Label);
      Assert.Equal("Meier", x451.x451Award.BoQCreator.ThePerson.FamilyName.Label);

      X451Quantity quantity = (X451Quantity)x451.x451QuantityList[0];
      Assert.Same(quantity, ((X451RelAssociatesClassification)x451.x451RelAssociatesClassificationList[0]).RelatedObjects[0]);
      Assert.Same(x451.x451CatPosList[0], quantity.CatPos);
      // Read as decimal 8.25; the writer puts it out with three decimals.
      Assert.Equal(8.25m, quantity.Quantity);
      Assert.Same(x451.x451CatChapterList[0], quantity.CatPos.CatChapter);
      Assert.Equal(2012, ((X451Classification)x451.x451ClassificationList[0]).EditionDate.YearComponent);
      Assert.Same(x451.x451ClassificationList[0], ((X451ClassificationItem)x451.x451ClassificationItemList[2]).ItemOf);
    }

    [Fact]
    public void ReadX451_LogsUnknownKeywordWithLineAndPositionAndReadsOn()
    {
      D5_Log log = new D5_Log();
      X451 x451 = TestDoc.Read(TestDoc.Wrap(
        "  <Foo>x</Foo>\n" +
        "  <X451CatChapter id=\"ch1\">\n" +
        "    <ChapterNr>241</ChapterNr>\n" +
        "    <Bar>1</Bar>\n" +
        "    <VersionYear>2016</VersionYear>\n" +
        "  </X451CatChapter>"), log);

      // Reading goes on after each unknown keyword, so VersionYear after Bar is still read, and
      // the chapter is added once.
      Assert.Equal(2, log.Eintraege.Count);
      D5_Log.Eintrag foo = (D5_Log.Eintrag)log.Eintraege[0];
      Assert.Equal("X451: unexpected Keyword 'Foo'", foo.Text);
      Assert.Equal(2, foo.LineNumber);
      Assert.Equal(4, foo.LinePosition);
      D5_Log.Eintrag bar = (D5_Log.Eintrag)log.Eintraege[1];
      Assert.Equal("X451CatChapter: unexpected Keyword 'Bar'", bar.Text);
      Assert.Equal(5, bar.LineNumber);
      X451CatChapter chapter = (X451CatChapter)Assert.Single(x451.x451CatChapterList);
      Assert.Equal(2016, chapter.VersionYear);
    }

    /// <summary>
    /// Here the elements follow each other without whitespace, so Name directly after an unknown
    /// Foo is still read.
    /// </summary>
    [Fact]
    public void ReadX451_ProjectAndOrganizationReadOnAfterUnknownKeyword()
    {
      D5_Log log = new D5_Log();
      X451 x451 = TestDoc.Read(TestDoc.Wrap(
        "<X451Project id=\"p1\"><GlobalId>g1</GlobalId><Foo>x</Foo><Name>Neubau</Name></X451Project>\n" +
        "<X451Organization id=\"o1\"><Id>1</Id><Foo>x</Foo><Name>Bau AG</Name></X451Organization>"), log);

      Assert.Equal("Neubau", x451.x451Project.Name);
      Assert.Equal("Bau AG", ((X451Organization)Assert.Single(x451.x451OrganizationList)).Name);
      Assert.Equal(2, log.Eintraege.Count);
      Assert.Equal("X451Project: unexpected Keyword 'Foo'", ((D5_Log.Eintrag)log.Eintraege[0]).Text);
      Assert.Equal("X451Organization: unexpected Keyword 'Foo'", ((D5_Log.Eintrag)log.Eintraege[1]).Text);
    }

    [Fact]
    public async Task ReadX451_AddressEndsAtItsEndTagAfterABaseField()
    {
      D5_Log log = new D5_Log();
      X451 x451 = null;
      // Run on another task so that a read that never returns makes WhenAny give the delay first
      // and fails the assertion, rather than hanging.
      Task read = Task.Run(() => x451 = TestDoc.Read(TestDoc.Wrap(
        "  <X451PostalAddress id=\"a1\">\n    <Purpose>office</Purpose>\n  </X451PostalAddress>\n" +
        "  <X451TelecomAddress id=\"a2\">\n    <Description>Zentrale</Description>\n  </X451TelecomAddress>\n" +
        "  <X451Person id=\"pe1\">\n    <FamilyName>Meier</FamilyName>\n  </X451Person>"), log));

      // After ten seconds the delay wins and Assert.Same fails.
      Assert.Same(read, await Task.WhenAny(read, Task.Delay(10000)));
      Assert.Equal("office", ((X451PostalAddress)Assert.Single(x451.x451PostalAddressList)).Purpose);
      Assert.Equal("Zentrale", ((X451TelecomAddress)Assert.Single(x451.x451TelecomAddressList)).Description);
      Assert.Single(x451.x451PersonList);
      Assert.Empty(log.Eintraege);
    }

    [Fact]
    public async Task ReadX451_ReadsFieldsThatFollowEachOtherWithoutWhitespace()
    {
      D5_Log log = new D5_Log();
      string indented = TestDoc.Write(TestDoc.Read(TestDoc.Text(), log), log);
      // Both outputs come from the same read; the flat one has no whitespace at all and is read
      // again below.
      string flat = TestDoc.Write(TestDoc.Read(TestDoc.Text(), log), log, Formatting.None);
      X451 x451 = null;
      string again = null;
      Task read = Task.Run(() =>
      {
        // Every field follows the previous one directly, and PosTxt holds inline markup; the log
        // is shared, so the checks below see entries from every read.
        x451 = TestDoc.Read(TestDoc.Wrap(
          "<X451Award id=\"aw\"><GrossPrice>10.5</GrossPrice><DocIdent>D1</DocIdent><BidOpening>1480000000</BidOpening><DocCode>B</DocCode></X451Award>\n" +
          "<X451Quantity id=\"q\"><Quantity>2</Quantity><QuantityUnit>m</QuantityUnit><Price>3</Price><PriceType>P</PriceType>" +
          "<OrderID>4</OrderID></X451Quantity><X451CatChapter id=\"ch\"><ChapterNr>241</ChapterNr></X451CatChapter>\n" +
          "<X451CatPos id=\"cp\"><PosTxt>Beton <b>C25</b> fein</PosTxt><VarNr>1</VarNr></X451CatPos>"), log);
        again = TestDoc.Write(TestDoc.Read(flat, log), log);
      });

      Assert.Same(read, await Task.WhenAny(read, Task.Delay(10000)));
      Assert.Equal("D1", x451.x451Award.DocIdent);
      Assert.Equal(DokumentenCode.Ausschreibung, x451.x451Award.DocCode);
      X451Quantity quantity = (X451Quantity)Assert.Single(x451.x451QuantityList);
      Assert.Equal("m", quantity.QuantityUnit.KuerzelXML);
      Assert.Equal(Preisart.Pauschal, quantity.PriceType);
      Assert.Equal(4, quantity.OrderID);
      Assert.Single(x451.x451CatChapterList);
      X451CatPos pos = (X451CatPos)Assert.Single(x451.x451CatPosList);
      // The text of the nested b element is joined with the text around it.
      Assert.Equal("Beton C25 fein", pos.PosTxt);
      Assert.Equal("1", pos.VarNr);
      Assert.Empty(log.Eintraege);
      // Reading the flat output and writing it indented must give the same text as writing the
      // original indented.
      Assert.Equal(indented, again);
    }

    [Fact]
    public void ReadX451_TakesRefBeforeIdAsForeignLinkAndKeepsTheBlocksOfARelationMetAgain()
    {
      D5_Log log = new D5_Log();
      // The template is filled twice, giving two relation elements with the same id rk that name
      // the quantities q1 and q2 by ref only.
      string related = "  <X451RelAssociatesCondition id=\"rk\">\n    <RelatedObjects>\n" +
        "      <X451Quantity xsi:nil=\"true\" ref=\"q{0}\" />\n    </RelatedObjects>\n  </X451RelAssociatesCondition>\n";
      X451 x451 = TestDoc.Read(TestDoc.Wrap(
        "  <X451CatChapter id=\"ch\">\n    <ChapterNr>241</ChapterNr>\n  </X451CatChapter>\n" +
        "  <X451CatPos ref=\"ch\" id=\"cp\">\n    <LPosNr>111100</LPosNr>\n  </X451CatPos>\n" +
        string.Format(related, 1) + string.Format(related, 2)), log);

      X451CatPos pos = (X451CatPos)Assert.Single(x451.x451CatPosList);
      // Met before id, ref is taken as the link to the chapter, not as the position's own id.
      Assert.Equal("cp", pos.eleId);
      Assert.Same(x451.x451CatChapterList[0], pos.CatChapter);
      X451RelAssociatesCondition relation = (X451RelAssociatesCondition)Assert.Single(x451.x451RelAssociatesConditionList);
      // The second element with id rk adds its block to the first relation rather than making a
      // new one, so one relation keeps two blocks.
      Assert.Equal(2, relation.RelatedObjectsList.Count);
      Assert.Same(x451.x451QuantityList[0], Assert.Single((System.Collections.ArrayList)relation.RelatedObjectsList[0]));
      Assert.Same(x451.x451QuantityList[1], Assert.Single((System.Collections.ArrayList)relation.RelatedObjectsList[1]));
      // Both quantities find the relation's condition.
      Assert.Single(((X451Quantity)x451.x451QuantityList[0]).GetConditions(x451));
      Assert.Single(((X451Quantity)x451.x451QuantityList[1]).GetConditions(x451));
    }

    [Fact]
    public void WriteX451_WritesTheSectionsAndReadsBackToTheSameOutput()
    {
      D5_Log log = new D5_Log();
      X451 x451 = TestDoc.Read(TestDoc.Text(), log);
      // Windows line breaks in a text come back as they were.
      ((X451CatPos)x451.x451CatPosList[0]).PosTxt = "Beton\r\nC25";
      string first = TestDoc.Write(x451, log);
      string second = TestDoc.Write(TestDoc.Read(first, log), log);

      Assert.Empty(log.Eintraege);
      // The first write must read back to the very same text.
      Assert.Equal(first, second);
      Assert.True(first.IndexOf("<!--General-->") < first.IndexOf("<!--Classification-->"));
      Assert.True(first.IndexOf("<!--Classification-->") < first.IndexOf("<!--Tender Document-->"));
      Assert.True(first.IndexOf("<!--Tender Document-->") < first.IndexOf("<!--Conditions-->"));
      // A ref is written as an empty element with xsi:nil and ref.
      Assert.Contains("<X451OwnerHistory xsi:nil=\"true\" ref=\"oh1\" />", first);
      Assert.Contains("<X451CatPos id=\"cp1\" ref=\"ch1\">", first);
      // The edition date follows its classification.
      Assert.True(first.IndexOf("<X451Classification id=\"c1\">") < first.IndexOf("<X451CalendarDate id=\"d2\">"));
      // Three decimals for 8.25.
      Assert.Contains("<Quantity>8.250</Quantity>", first);
      Assert.Contains("<DocCode>C</DocCode>", first);
      Assert.Contains("<QuantityType>B</QuantityType>", first);
    }

    /// <summary>
    /// A relation whose related item is a classification itself is written in that classification's
    /// section, before the tender document.
    /// </summary>
    [Fact]
    public void WriteX451_WritesRelationToAClassificationInThatClassificationsSection()
    {
      D5_Log log = new D5_Log();
      string first = TestDoc.Write(TestDoc.Read(TestDoc.Wrap(
        "  <X451Classification id=\"KL\">\n    <Name>BKP</Name>\n" +
        "    <ClassificationType>COSTTYPECLASSIFICATION</ClassificationType>\n  </X451Classification>\n" +
        "  <X451RelAssociatesClassification id=\"RC\">\n    <RelatedClassificationItem>\n" +
        "      <X451Classification xsi:nil=\"true\" ref=\"KL\" />\n    </RelatedClassificationItem>\n" +
        "  </X451RelAssociatesClassification>"), log), log);

      Assert.Equal(first, TestDoc.Write(TestDoc.Read(first, log), log));
      int relation = first.IndexOf("<X451RelAssociatesClassification id=\"RC\">");
      Assert.True(first.IndexOf("<X451Classification id=\"KL\">") < relation);
      Assert.True(relation < first.IndexOf("<!--Tender Document-->"));
    }

    /// <summary>
    /// The input lists i2 and r2 before i1 and r1, yet each item and relationship is written after
    /// its own classification, so i1 and r1 come before c2.
    /// </summary>
    [Fact]
    public void WriteX451_WritesItemsAndRelationshipsNotGroupedLikeTheirClassifications()
    {
      D5_Log log = new D5_Log();
      string item = "  <X451ClassificationItem id=\"i{0}\">\n    <Notation>N{0}</Notation>\n    <ItemOf>\n" +
        "      <X451Classification xsi:nil=\"true\" ref=\"c{0}\" />\n    </ItemOf>\n  </X451ClassificationItem>\n";
      string relationship = "  <X451ClassificationItemRelationship id=\"r{0}\">\n    <RelatingItem>\n" +
        "      <X451ClassificationItem xsi:nil=\"true\" ref=\"i{0}\" />\n    </RelatingItem>\n  </X451ClassificationItemRelationship>\n";
      string classification = "  <X451Classification id=\"c{0}\">\n" +
        "    <ClassificationType>ELEMENTCLASSIFICATION</ClassificationType>\n  </X451Classification>\n";
      string written = TestDoc.Write(TestDoc.Read(TestDoc.Wrap(
        string.Format(classification, 1) + string.Format(classification, 2) + string.Format(item, 2) + string.Format(item, 1) + string.Format(relationship, 2) + string.Format(relationship, 1)), log), log);

      int c2 = written.IndexOf("<X451Classification id=\"c2\">");
      Assert.InRange(written.IndexOf("<X451ClassificationItem id=\"i1\">"), 0, c2);
      Assert.InRange(written.IndexOf("<X451ClassificationItemRelationship id=\"r1\">"), 0, c2);
      Assert.True(c2 < written.IndexOf("<X451ClassificationItem id=\"i2\">"));
      Assert.True(c2 < written.IndexOf("<X451ClassificationItemRelationship id=\"r2\">"));
    }

    /// <summary>
    /// A plain XmlWriter with TextWriter.Null still gets the refs, so they are written through the
    /// XmlWriter.
    /// </summary>
    [Fact]
    public void WriteX451_WritesRefsThroughAnXmlWriter()
    {
      D5_Log log = new D5_Log();
      X451 x451 = TestDoc.Read(TestDoc.Text(), log);
      StringWriter text = new StringWriter();
      using (XmlWriter writer = XmlWriter.Create(text))
      {
        writer.WriteStartElement("X451");
        writer.WriteAttributeString("xmlns", "xsi", null, TestDoc.xsi);
        x451.WriteX451(x451, writer, TextWriter.Null, log);
        writer.WriteEndElement();
      }

      Assert.Contains("<X451OwnerHistory xsi:nil=\"true\" ref=\"oh1\" />", text.ToString());
    }

    /// <summary>
    /// An empty award gets DocCode Ausschreibung and DocState Gueltig set on the object itself,
    /// written as B and C, and each missing part is logged in the order shown.
    /// </summary>
    [Fact]
    public void WriteX451_LogsMissingPartsAndGivesDocCodeAndDocStateTheirDefault()
    {
      D5_Log log = new D5_Log();
      X451 x451 = new X451();
      x451.x451Award = new X451Award();
      string written = TestDoc.Write(x451, log);

      Assert.Equal(new[] {
        "X451Project fehlt",
        "Das Devis ('X451Award') hat keine Versionsverwaltung ('OwnerHistory')",
        "Das Devis ('X451Award') hat keinen Dokumenten-Code ('DocCode')\n(wird auf 'B' = Ausschreibung gesetzt)",
        "Das Devis ('X451Award') hat keinen Dokumenten-Status ('DocState')\n(wird auf 'C' = Gültig gesetzt)",
        "Das Devis ('X451Award') hat keinen Ersteller ('BoQCreator')" },
        Texts(log));
      Assert.Equal(DokumentenCode.Ausschreibung, x451.x451Award.DocCode);
      Assert.Equal(DokumentenStatus.Gueltig, x451.x451Award.DocState);
      Assert.Contains("<DocCode>B</DocCode>", written);
      Assert.Contains("<DocState>C</DocState>", written);

      log = new D5_Log();
      x451 = new X451();
      x451.x451Project = new X451Project();
      // With only a project, the owner history and the whole award are reported missing.
      TestDoc.Write(x451, log);
      Assert.Equal(new[] { "X451Project hat keine 'OwnerHistory'", "X451Award fehlt" }, Texts(log));
    }

    /// <summary>
    /// With the v2009 schema URL an empty CalcType is written as one space; with another schema URL
    /// " P " is trimmed to "P".
    /// </summary>
    [Fact]
    public void WriteX451_PadsCalcTypeFor2009SchemaAndTrimsItOtherwise()
    {
      X451 x451 = new X451();
      X451CatCondition condition = new X451CatCondition();
      condition.ConditionType = new X451ConditionTypeEnum();
      condition.CalcType = "";
      x451.x451CatConditionList.Add(condition);

      x451.x451SchemaURL = "http://model.sia451.ch/SIA451v2009.xsd";
      Assert.Contains("<CalcType> </CalcType>", TestDoc.Write(x451, new D5_Log()));

      condition.CalcType = " P ";
      x451.x451SchemaURL = "http://model.sia451.ch/SIA451v2012.xsd";
      Assert.Contains("<CalcType>P</CalcType>", TestDoc.Write(x451, new D5_Log()));
    }

    /// <summary>
    /// Collects the entry texts in log order, so they can be compared with an expected array.
    /// </summary>
    static string[] Texts(D5_Log log)
    {
      string[] texts = new string[log.Eintraege.Count];
      for (int i = 0; i < texts.Length; i++)
        texts[i] = ((D5_Log.Eintrag)log.Eintraege[i]).Text;
      return texts;
    }
  }
}
