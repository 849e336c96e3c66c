/*
 * Checks the lookups that find objects through numbers, notations, ids and relations in a document
 * read from test.xml. The constructor reads the document again and picks the first chapter,
 * position and classification and three items from their lists. The facts then query these and
 * compare the results with the list entries.
 */
using System.Collections;

using PRIDALOR.LIB;
using Xunit;

namespace PRIDALOR.SIA451.Tests
{
  public class X451LookupTests
  {
    readonly D5_Log log = new D5_Log();
    readonly X451 x451;
    readonly X451CatChapter ch1;
    readonly X451CatPos cp1;
    readonly X451Classification c1;
    readonly X451ClassificationItem ci1, ci2, ci3;

    /// <summary>
    /// xUnit builds a new instance for each fact, so changes a fact makes, such as to the award or
    /// a classification type, do not reach the others.
    /// </summary>
    public X451LookupTests()
    {
      x451 = TestDoc.Read(TestDoc.Text(), log);
      ch1 = (X451CatChapter)x451.x451CatChapterList[0];
      cp1 = (X451CatPos)x451.x451CatPosList[0];
      c1 = (X451Classification)x451.x451ClassificationList[0];
      ci1 = (X451ClassificationItem)x451.x451ClassificationItemList[0];
      ci2 = (X451ClassificationItem)x451.x451ClassificationItemList[1];
      ci3 = (X451ClassificationItem)x451.x451ClassificationItemList[2];
    }

    [Fact]
    public void CatalogueLookups_FindChaptersPositionsConditionsAndTheirRelations()
    {
      // A trailing "*" matches as a prefix, and both chapters start with 2. "241" matches exactly
      // one chapter, and "3*" matches none.
      Assert.Equal(2, new X451CatChapter().GetAllByNumber("2*", x451).Count);
      Assert.Equal(new ArrayList { ch1 }, new X451CatChapter().GetAllByNumber("241", x451));
      Assert.Empty(new X451CatChapter().GetAllByNumber("3*", x451));

      // The position is found by its chapter and its six-digit number.
      Assert.Same(cp1, X451CatPos.GetByNummer(ch1, "111100", x451));
      // Only positions of PosType '2' are found.
      Assert.Null(X451CatPos.GetByNummer(ch1, "111200", x451));

      // Conditions are found by their integer id. A relation is found from its condition, and a
      // null condition gives null.
      X451CatCondition k1 = X451CatCondition.GetByID(7, x451);
      Assert.Same(x451.x451CatConditionList[0], k1);
      Assert.Null(X451CatCondition.GetByID(8, x451));
      Assert.Same(x451.x451RelAssociatesConditionList[0], X451RelAssociatesCondition.GetByCondition(k1, x451));
      Assert.Null(X451RelAssociatesCondition.GetByCondition(null, x451));
      Assert.Same(x451.x451RelAssociatesCatPosList[0], X451RelAssociatesCatPos.GetByCatPos(cp1, x451));
      // The second position has no relation, so the lookup gives null.
      Assert.Null(X451RelAssociatesCatPos.GetByCatPos((X451CatPos)x451.x451CatPosList[1], x451));

      // A quantity's classifications and conditions are found through the relations that name it.
      // A new quantity without a catalogue position finds none.
      X451Quantity q1 = (X451Quantity)x451.x451QuantityList[0];
      Assert.Equal(new ArrayList { ci3 }, q1.GetClassifications(x451));
      Assert.Equal(new ArrayList { k1 }, q1.GetConditions(x451));
      Assert.Same(cp1, q1.GetRelatedCatPos(x451));
      Assert.Null(new X451Quantity().GetRelatedCatPos(x451));
    }

    [Fact]
    public void ClassificationLookups_FollowNotationsParentsAndRelations()
    {
      // The finder item only scopes the search to the items of c1 through ItemOf.
      X451ClassificationItem finder = new X451ClassificationItem();
      finder.ItemOf = c1;
      Assert.Same(ci1, finder.GetByNotation("", "C", x451));
      // Without a parent only root items match, but for the cost type classification.
      Assert.Null(finder.GetByNotation("", "C1", x451));
      Assert.Same(ci2, finder.GetByNotation("C", "C1", x451));
      Assert.Null(finder.GetByNotation("X", "C1", x451));
      // With an empty parent pattern, all three items match "C*". With "C*" as parent pattern as
      // well, the root item C drops out, since it has no parent.
      Assert.Equal(3, finder.GetAllByNotation("", "C*", x451).Count);
      Assert.Equal(new ArrayList { ci2, ci3 }, finder.GetAllByNotation("C*", "C*", x451));
      // Once the classification is a cost type classification, C1 is found without naming its
      // parent.
      c1.ClassificationType.Classification = X451ClassificationEnum.costtypeclassification;
      Assert.Same(ci2, finder.GetByNotation("", "C1", x451));

      // ci2 has ci1 as parent, while ci1 is a root. ci1 has ci3 as primary item, and ci2 has none.
      Assert.Same(ci1, ci2.GetParent(x451));
      Assert.Null(ci1.GetParent(x451));
      Assert.Same(ci3, ci1.GetPrimary(x451));
      Assert.Null(ci2.GetPrimary(x451));
      Assert.True(ci1.HasChild(x451));
      Assert.False(ci2.HasChild(x451));
      Assert.True(ci3.HasRelAssociatesClassification(x451));
      Assert.False(ci2.HasRelAssociatesClassification(x451));

      // The type is given by Gliederungsnummer: "001" finds c1, and "003" finds no classification.
      Assert.Same(c1, new X451Classification().GetByType(new X451ClassificationEnum("001"), x451));
      Assert.Null(new X451Classification().GetByType(new X451ClassificationEnum("003"), x451));
      // d2 is c1's edition date. d1 is a calendar date of the document but no classification date,
      // so it gives null.
      Assert.Same(c1.EditionDate, X451CalendarDate.GetClassificationDate(x451, "d2"));
      Assert.Null(X451CalendarDate.GetClassificationDate(x451, "d1"));
    }

    [Fact]
    public void MakeNummer_JoinsChapterLanguageYearAndPosition()
    {
      // Traced: chapter "241", language digit "1", version year "16" and position "111100".
      // Without a position, only the first six digits remain.
      Assert.Equal("241116111100", X451CatPos.MakeNummer(ch1, cp1, x451, log).ToString());
      Assert.Equal("241116", X451CatPos.MakeNummer(ch1, null, x451, log).ToString());
      // fr-ch gives the digit 2, and version year 98 gives "98".
      x451.x451Award.LanguageCode = "fr-ch";
      ch1.VersionYear = 98;
      Assert.Equal("241298111100", X451CatPos.MakeNummer(ch1, cp1, x451, log).ToString());
      Assert.Empty(log.Eintraege);

      // Without an award the language digit is German's, and that is logged.
      x451.x451Award = null;
      // With no award, the German digit 1 is used and one Info entry is logged.
      Assert.Equal("241198111100", X451CatPos.MakeNummer(ch1, cp1, x451, log).ToString());
      D5_Log.Eintrag eintrag = (D5_Log.Eintrag)Assert.Single(log.Eintraege);
      Assert.Equal(D5_Log.eTyp.Info, eintrag.Typ);
    }
  }
}
