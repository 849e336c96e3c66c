using Xunit;

namespace PRIDALOR.SIA451.Tests
{
  public class SIA451RecordTests
  {
    [Fact]
    public void Felder_AreReadAndSetByPositionPaddedAndCutToWidth()
    {
      SIA451Record record = new SIA451Record();
      record.Feld3 = "1234567890";
      Assert.Equal("       123456", record.Record);
      record.Feld2a = "7";
      Assert.Equal(" 7     123456", record.Record);
      Assert.Equal("7     ", record.Feld2a_c);
      // A field past the end of the record reads as spaces, one cut by the end is padded.
      Assert.Equal("      ", record.Feld6);
      record.Record = "A12";
      Assert.Equal("12 ", record.Feld2a);

      record.Feld24x = "X";
      Assert.Equal(260, record.Record.Length);
      Assert.Equal(256, record.RecordExt.Length);
      Assert.Equal("X   ", new SIA451Record(record).Feld24x);

      SIA451V18Record v18 = new SIA451V18Record();
      v18.Feld23_24i = "Text";
      Assert.Equal("Text", v18.Feld23.Trim());
      Assert.Equal(256, v18.Record.Length);
    }

    [Fact]
    public void Records_AreOrderedByUniversalschluesselAndKeptSortedInTheLists()
    {
      // Feld11 stands before Feld4 in the key, though after it in the record.
      SIA451Record a = new SIA451Record();
      a.Feld4 = "99";
      a.Feld11 = "1";
      SIA451Record b = new SIA451Record();
      b.Feld4 = "00";
      b.Feld11 = "2";
      Assert.True(a.CompareTo(b) < 0);

      L451 l451 = new L451();
      l451.Liste.Add(b.Universalschluessel, b);
      l451.Liste.Add(a.Universalschluessel, a);
      Assert.Same(a, l451.Liste.Values[0]);

      // The V18 key ends with Feld24x; Feld6 is not part of it.
      SIA451V18Record c = new SIA451V18Record();
      c.Feld24x = "0002";
      c.Feld6 = "1";
      SIA451V18Record d = new SIA451V18Record();
      d.Feld24x = "0001";
      d.Feld6 = "2";
      Assert.True(c.CompareTo(d) > 0);
      Assert.Equal(0, c.CompareTo(new SIA451V18Record(c) { Feld6 = "3" }));

      L451V18 l451V18 = new L451V18();
      l451V18.Liste.Add(c.Universalschluessel, c);
      l451V18.Liste.Add(d.Universalschluessel, d);
      Assert.Same(d, l451V18.Liste.Values[0]);
    }
  }
}
