/*
 * Checks how X451 hands out element ids and how the builders add new objects to the document's
 * lists, with or without the related parts.
 */
using PRIDALOR.LIB;
using Xunit;

namespace PRIDALOR.SIA451.Tests
{
  public class X451BuildTests
  {
    /// <summary>
    /// Ids are "d5_" plus the letter plus a counter that the letters share: 'c' takes 1, then 'A'
    /// takes 2, and ResetId restarts the count at 1.
    /// </summary>
    [Fact]
    public void GetNextId_CountsFromOneAfterResetId()
    {
      X451 x451 = new X451();
      Assert.Equal("d5_c_1", x451.GetNextId('c'));
      Assert.Equal("d5_A_2", x451.GetNextId('A'));
      x451.ResetId();
      Assert.Equal("d5_c_1", x451.GetNextId('c'));
    }

    /// <summary>
    /// The organization takes the first id with letter 'A'. The postal address and then the telecom
    /// address are added both to the document's lists and, in that order, to the organization's
    /// Addresses; a null home page stays null.
    /// </summary>
    [Fact]
    public void CreateFirma_AddsOrganizationAddressesAndPersonOnlyWithAName()
    {
      X451 x451 = new X451();
      X451PersonAndOrganization firma = X451PersonAndOrganization.CreateFirma(x451,
        "Muster", "Max", "Bau AG", "Weg 1", "3000", "Bern", "CH", "031 000 00 00", "info@bau.example", null);

      Assert.Equal("d5_A_1", firma.TheOrganization.eleId);
      Assert.Equal("Bau AG", firma.TheOrganization.Name);
      Assert.Equal("Muster", firma.ThePerson.FamilyName.Label);
      Assert.Same(firma, Assert.Single(x451.x451PersonAndOrganizationList));
      Assert.Same(x451.x451PostalAddressList[0], firma.TheOrganization.Addresses[0]);
      Assert.Same(x451.x451TelecomAddressList[0], firma.TheOrganization.Addresses[1]);
      Assert.Equal("Bern", ((X451PostalAddress)firma.TheOrganization.Addresses[0]).Town);
      Assert.Null(((X451TelecomAddress)firma.TheOrganization.Addresses[1]).WWWHomePageURL);

      // An empty family name leaves out the person, so the result has no eleId and is not added to
      // the person-and-organization list, while the organization still is, giving two.
      X451PersonAndOrganization ohnePerson = X451PersonAndOrganization.CreateFirma(x451,
        "", null, "Holz AG", "Weg 2", "3000", "Bern", "CH", "031", "holz@example", "http://holz.example");
      Assert.Null(ohnePerson.ThePerson);
      Assert.Null(ohnePerson.eleId);
      Assert.Single(x451.x451PersonAndOrganizationList);
      Assert.Equal(2, x451.x451OrganizationList.Count);
    }

    /// <summary>
    /// Arguments are parent notation, item notation, classification and id letter. C2 already has a
    /// relation in test.xml and gets it back. C1 gets a new relation with id d5_r_1, the counter
    /// having started fresh. A second call finds that relation, and an unknown notation gives null
    /// without adding anything.
    /// </summary>
    [Fact]
    public void GetOrCreateByNotation_CreatesOneRelationAnItemAndFindsItAgain()
    {
      X451 x451 = TestDoc.Read(TestDoc.Text(), new D5_Log());
      X451Classification c1 = (X451Classification)x451.x451ClassificationList[0];

      Assert.Same(x451.x451RelAssociatesClassificationList[0], X451RelAssociatesClassification.GetOrCreateByNotation("C", "C2", c1, 'r', x451));
      X451RelAssociatesClassification created = X451RelAssociatesClassification.GetOrCreateByNotation("C", "C1", c1, 'r', x451);
      Assert.Equal("d5_r_1", created.eleId);
      Assert.Same(x451.x451ClassificationItemList[1], created.RelatedClassificationItem);
      Assert.Same(created, X451RelAssociatesClassification.GetOrCreateByNotation("C", "C1", c1, 'r', x451));
      Assert.Equal(2, x451.x451RelAssociatesClassificationList.Count);
      Assert.Null(X451RelAssociatesClassification.GetOrCreateByNotation("C", "C9", c1, 'r', x451));
    }
  }
}
