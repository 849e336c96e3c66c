/*
 * Checks the conversions between the X451 codes and the catalogue's own codes and types, both
 * ways, including what an unknown or unmapped value turns into. It also covers the language code,
 * the xsd boolean and the Unix timestamp, and the one-letter codes of a document read from
 * test.xml and written back.
 */
using System;

using PRIDALOR.CRB;
using PRIDALOR.LIB;
using Xunit;

namespace PRIDALOR.SIA451.Tests
{
  public class X451ConversionTests
  {
    /// <summary>
    /// "007" maps to nutzungsgliederung and back. An unknown number such as "006" leaves
    /// Classification null, and spacetype has no Gliederungsnummer, so it gives "".
    /// </summary>
    [Fact]
    public void ClassificationEnum_ConvertsToAndFromGliederungsnummer()
    {
      X451ClassificationEnum nutzung = new X451ClassificationEnum("007");
      Assert.Equal(X451ClassificationEnum.nutzungsgliederung, nutzung.ToXmlString());
      Assert.Equal("007", nutzung.ToGliederungsnummer());
      Assert.Null(new X451ClassificationEnum("006").Classification);
      X451ClassificationEnum space = new X451ClassificationEnum();
      space.Classification = X451ClassificationEnum.spacetype;
      Assert.Equal("", space.ToGliederungsnummer());
    }

    /// <summary>
    /// "4" maps to retensionsum and RücklageInPro and back. Zuschlag has an XML code but no
    /// Konditionsart, so it gives "". An unknown digit and eKonditionArt.Unknown both leave
    /// Condition empty.
    /// </summary>
    [Fact]
    public void ConditionTypeEnum_ConvertsToAndFromKonditionsartAndKonditionArt()
    {
      X451ConditionTypeEnum condition = new X451ConditionTypeEnum();
      condition.FromKonditionsart("4");
      Assert.Equal(X451ConditionTypeEnum.retensionsum, condition.Condition);
      Assert.Equal("4", condition.ToKonditionsart());
      Assert.Equal(eKonditionArt.RücklageInPro, condition.ToKonditionArt());

      condition.FromKonditionArt(eKonditionArt.Zuschlag);
      Assert.Equal(X451ConditionTypeEnum.surcharge, condition.ToXmlString());
      Assert.Equal("", condition.ToKonditionsart());

      condition.FromKonditionsart("9");
      Assert.Equal("", condition.Condition);
      Assert.Equal(eKonditionArt.Unknown, condition.ToKonditionArt());
      condition.FromKonditionArt(eKonditionArt.Unknown);
      Assert.Equal("", condition.Condition);
    }

    [Fact]
    public void Codes_LanguageBooleanAndTimeStamp()
    {
      // "it-ch" gives "3", while "DE-CH" gives "", so the match depends on case.
      Assert.Equal("3", X451Award.ToIfA92Code("it-ch"));
      Assert.Equal("", X451Award.ToIfA92Code("DE-CH"));

      // Only the xsd forms such as "1" and "false" are accepted; any other text throws
      // ArgumentOutOfRangeException. bool2xsd writes the word form "true".
      Assert.True(xsd_boolean.xsd2bool("1"));
      Assert.False(xsd_boolean.xsd2bool("false"));
      Assert.Throws<ArgumentOutOfRangeException>(() => xsd_boolean.xsd2bool("yes"));
      Assert.Equal("true", xsd_boolean.bool2xsd(xsd_boolean.xsd2bool("1")));

      X451TimeStamp timeStamp = new X451TimeStamp();
      // TimeStamp counts whole seconds since the Unix epoch, so the 900 milliseconds are dropped.
      timeStamp.DateTime = new DateTime(2016, 5, 2, 0, 0, 1, 900, DateTimeKind.Utc);
      Assert.Equal(1462147201, timeStamp.TimeStamp);
      Assert.Equal("1462147201", timeStamp.ToXmlString());
      // 86400 seconds is one day past the epoch. The value is compared after ToUniversalTime,
      // since DateTime may come back in local time.
      timeStamp.TimeStamp = 86400;
      Assert.Equal(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc), timeStamp.DateTime.ToUniversalTime());
    }

    /// <summary>
    /// Letters read from test.xml are held as enum values and written back as letters: Entwurf as
    /// A, Nachtrag_Ergaenzung as B, Regie as R.
    /// </summary>
    [Fact]
    public void OneLetterCodes_AreReadAsTheirEnumAndWrittenBack()
    {
      D5_Log log = new D5_Log();
      X451 x451 = TestDoc.Read(TestDoc.Text(), log);
      Assert.Equal(DokumentenCode.Angebot, x451.x451Award.DocCode);
      Assert.Equal(DokumentenStatus.Entwurf, x451.x451Award.DocState);
      X451Quantity quantity = (X451Quantity)x451.x451QuantityList[0];
      Assert.Equal(Mengenart.Festmenge_durch_Planer, quantity.QuantityType);
      Assert.Equal(Preisart.Pauschal, quantity.PriceType);

      x451.x451Award.StatePrevVersion = StellungZurVorversion.Nachtrag_Ergaenzung;
      quantity.PriceType = Preisart.Regie;
      string written = TestDoc.Write(x451, log);
      Assert.Contains("<DocState>A</DocState>", written);
      Assert.Contains("<StatePrevVersion>B</StatePrevVersion>", written);
      Assert.Contains("<PriceType>R</PriceType>", written);
    }
  }
}
