/*
 * Keeps one fixed-width text record in a single string and reads and writes numbered fields as
 * fixed offset and length slices of it, padding with spaces so that any field can be set in any
 * order. Records compare by a key built from several of those fields, and a list class holds them
 * in a string-keyed sorted list. Enumerations with fixed integer values name document codes,
 * document states, quantity kinds, price kinds and the relation to a prior version, and a small
 * interface declares XML output.
 */
using System;


namespace PRIDALOR.SIA451
{

  #region SIA451V18Record
  /// <summary>
  /// Every field property goes through GetFeld and SetFeld on the one backing string, so fields
  /// with overlapping spans read and write the same characters.
  /// </summary>
  public class SIA451V18Record : IComparable
  {
    public string Record
    {
      get{return _record;}
      set{_record = value;}
    }

    /// <summary>
    /// Cuts the record to its first 256 characters, which leaves out Feld24x at offsets 256 to 259.
    /// </summary>
    public string RecordExt
    {
      get
      {
        if (_record.Length > 256) return _record.Substring(0,256);
        else return _record;
      }
    }



    #region Felder mit privatem Speicher in einem String
    /// <summary>
    /// Starts empty, so a new record reads as all spaces until a field or Record is set.
    /// </summary>
    string _record = "";

    public SIA451V18Record()
    {
    }

    /// <summary>
    /// Copying the string reference is enough because strings are immutable, so later edits to
    /// either record don't affect the other.
    /// </summary>
    public SIA451V18Record(SIA451V18Record that)
    {
      _record = that._record;
    }


    /// <summary>
    /// Always returns exactly len characters, filling with spaces past the end of the record; e.g.
    /// with a 10-character record, GetFeld(7,6) gives characters 7 to 9 plus 3 spaces.
    /// </summary>
    private string GetFeld(int idx, int len)
    {
      if (_record.Length < idx)  return " ".PadRight(len);
      if (_record.Length < idx + len) return _record.Substring(idx, _record.Length - idx) + " ".PadRight(idx + len - _record.Length);
      return _record.Substring(idx, len);
    }

    /// <summary>
    /// Null is written as blanks, and values longer than len are truncated, so a field never spills
    /// into its neighbour.
    /// </summary>
    private void SetFeld(int idx, int len, string value)
    {
      if (value == null) value = "";
      if (value.Length > len) value = value.Substring(0, len);
      // Padding first makes Remove valid on a short record, and the record never gets shorter;
      // e.g. SetFeld(13,2,"7") on an empty record gives 13 spaces then "7 ".
      _record = _record.PadRight(idx + len).Remove(idx, len).Insert(idx, value.PadRight(len));
    }

    /// <summary>
    /// Joins seven fixed-width fields of 1, 3, 6, 1, 2, 2 and 4 characters into a 19-character key,
    /// so keys line up position by position when compared.
    /// </summary>
    public string Universalschluessel
    {
      get{return Feld1 + Feld2a + Feld3 + Feld11 + Feld4 + Feld5 + Feld24x;}
    }

    /// <summary>
    /// Compares the keys of both records as strings; an argument of another type fails at the cast.
    /// </summary>
    public int CompareTo(object obj)
    {
      return Universalschluessel.CompareTo(((SIA451V18Record)obj).Universalschluessel);
    }

    public string Feld1
    {
      get{return GetFeld(0,1);}
      set{SetFeld(0, 1, value);}
    }
    public string Feld2a
    {
      get{return GetFeld(1,3);}
      set{SetFeld(1, 3, value);}
    }
    public string Feld2b
    {
      get{return GetFeld(4,1);}
      set{SetFeld(4, 1, value);}
    }
    public string Feld2c
    {
      get{return GetFeld(5,2);}
      set{SetFeld(5, 2, value);}
    }
    /// <summary>
    /// Spans offsets 1 to 6, the same characters as Feld2a, Feld2b and Feld2c together, so setting
    /// it overwrites all three.
    /// </summary>
    public string Feld2a_c
    {
      get{return GetFeld(1,6);}
      set{SetFeld(1, 6, value);}
    }
    public string Feld3
    {
      get{return GetFeld(7,6);}
      set{SetFeld(7, 6, value);}
    }
    public string Feld4
    {
      get{return GetFeld(13,2);}
      set{SetFeld(13, 2, value);}
    }
    public string Feld5
    {
      get{return GetFeld(15,2);}
      set{SetFeld(15, 2, value);}
    }
    public string Feld6
    {
      get{return GetFeld(17,6);}
      set{SetFeld(17, 6, value);}
    }
    public string Feld7
    {
      get{return GetFeld(23,6);}
      set{SetFeld(23, 6, value);}
    }
    public string Feld6_7
    {
      get{return GetFeld(17,12);}
      set{SetFeld(17, 12, value);}
    }
    public string Feld8
    {
      get{return GetFeld(29,3);}
      set{SetFeld(29, 3, value);}
    }
    public string Feld9
    {
      get{return GetFeld(32,3);}
      set{SetFeld(32, 3, value);}
    }
    public string Feld10
    {
      get{return GetFeld(35,6);}
      set{SetFeld(35, 6, value);}
    }
    public string Feld8_9
    {
      get{return GetFeld(29,6);}
      set{SetFeld(29, 6, value);}
    }
    public string Feld8_10
    {
      get{return GetFeld(29,12);}
      set{SetFeld(29, 12, value);}
    }
    public string Feld11
    {
      get{return GetFeld(41,1);}
      set{SetFeld(41, 1, value);}
    }
    public string Feld12
    {
      get{return GetFeld(42,1);}
      set{SetFeld(42, 1, value);}
    }
    public string Feld13
    {
      get{return GetFeld(43,1);}
      set{SetFeld(43, 1, value);}
    }
    public string Feld14
    {
      get{return GetFeld(44,1);}
      set{SetFeld(44, 1, value);}
    }
    public string Feld15
    {
      get{return GetFeld(45,13);}
      set{SetFeld(45, 13, value);}
    }
    public string Feld16
    {
      get{return GetFeld(58,2);}
      set{SetFeld(58, 2, value);}
    }
    public string Feld15_16
    {
      get{return GetFeld(45,15);}
      set{SetFeld(45, 15, value);}
    }
    public string Feld17
    {
      get{return GetFeld(60,1);}
      set{SetFeld(60, 1, value);}
    }
    public string Feld18
    {
      get{return GetFeld(61,1);}
      set{SetFeld(61, 1, value);}
    }
    public string Feld16_18
    {
      get{return GetFeld(58,4);}
      set{SetFeld(58, 4, value);}
    }
    public string Feld19
    {
      get{return GetFeld(62,12);}
      set{SetFeld(62, 12, value);}
    }
    public string Feld20
    {
      get{return GetFeld(74,7);}
      set{SetFeld(74, 7, value);}
    }
    public string Feld20a
    {
      get{return GetFeld(74,1);}
      set{SetFeld(74, 1, value);}
    }
    public string Feld20b
    {
      get{return GetFeld(75,6);}
      set{SetFeld(75, 6, value);}
    }
    public string Feld21
    {
      get{return GetFeld(81,5);}
      set{SetFeld(81, 5, value);}
    }
    public string Feld22
    {
      get{return GetFeld(86,6);}
      set{SetFeld(86, 6, value);}
    }
    public string Feld21_22
    {
      get{return GetFeld(81,11);}
      set{SetFeld(81, 11, value);}
    }
    public string Feld23
    {
      get{return GetFeld(92,30);}
      set{SetFeld(92, 30, value);}
    }
    /// <summary>
    /// Spans offsets 92 to 255, which is Feld23 followed by the whole of Feld24.
    /// </summary>
    public string Feld23_24i
    {
      get{return GetFeld(92,164);}
      set{SetFeld(92, 164, value);}
    }
    /// <summary>
    /// Feld24a to Feld24i and their combined forms are sub-spans inside this range.
    /// </summary>
    public string Feld24
    {
      get{return GetFeld(122,134);}
      set{SetFeld(122, 134, value);}
    }
    public string Feld24a
    {
      get{return GetFeld(122,6);}
      set{SetFeld(122, 6, value);}
    }
    public string Feld24b
    {
      get{return GetFeld(128,6);}
      set{SetFeld(128, 6, value);}
    }
    public string Feld24c
    {
      get{return GetFeld(134,1);}
      set{SetFeld(134, 1, value);}
    }
    public string Feld24d
    {
      get{return GetFeld(135,2);}
      set{SetFeld(135, 2, value);}
    }
    public string Feld24c_d
    {
      get{return GetFeld(134,3);}
      set{SetFeld(134, 3, value);}
    }
    public string Feld24a_d
    {
      get{return GetFeld(122,15);}
      set{SetFeld(122, 15, value);}
    }
    public string Feld24e
    {
      get{return GetFeld(137,30);}
      set{SetFeld(137, 30, value);}
    }
    public string Feld24f
    {
      get{return GetFeld(167,20);}
      set{SetFeld(167, 20, value);}
    }
    public string Feld24g
    {
      get{return GetFeld(187,20);}
      set{SetFeld(187, 20, value);}
    }
    public string Feld24h
    {
      get{return GetFeld(207,30);}
      set{SetFeld(207, 30, value);}
    }
    public string Feld24i
    {
      get{return GetFeld(237,19);}
      set{SetFeld(237, 19, value);}
    }
    public string Feld24h_i
    {
      get{return GetFeld(207,49);}
      set{SetFeld(207, 49, value);}
    }
    /// <summary>
    /// Lies just past the 256 characters returned by RecordExt but is part of the sort key.
    /// </summary>
    public string Feld24x
    {
      get{return GetFeld(256,4);}
      set{SetFeld(256, 4, value);}
    }
    #endregion
  }
  #endregion


  #region L-V18
  public class L451V18
  {
    /// <summary>
    /// Add on a SortedList throws when the key is already present, and entries enumerate in key
    /// order.
    /// </summary>
    public System.Collections.Generic.SortedList<string, SIA451V18Record> Liste
      = new System.Collections.Generic.SortedList<string, SIA451V18Record>();
  }
  #endregion

  #region Enumerations
  public enum DokumentenCode : int
  {
    Musterleistungsverzeichnis = 65,
    Ausschreibung = 66,
    Angebot = 67,
    Vertrag = 68,
    Teilrechnung = 69,
    Situationsrechnung = 70,
    Schlussrechnung_Teilrechnung = 71,
    Schlussrechnung_Situationsrechnung = 72,
    Ausmass = 73
  }

  public enum DokumentenStatus : int
  {
    Entwurf = 65,
    Provisorisch_gueltig = 66,
    Gueltig = 67,
    Aufgehoben = 68
  }

  /// <summary>
  /// Members are not declared in value order; code that relies on order must use the numeric
  /// values.
  /// </summary>
  public enum Mengenart : int
  {
    Vorausmass_durch_Planer = 65,
    Vorausmass_auf_Anweisung_Planer = 68,
    Festmenge_durch_Planer = 66,
    Festmenge_durch_Unternehmer = 67,
    Eventualposition_mit_Vorausmass_durch_den_Planer_einzurechnen = 74,
    Eventualposition_mit_Festmenge_durch_den_Planer_einzurechnen = 75,
    Eventualposition_mit_Vorausmass_auf_Anweisung_Planer_einzurechnen = 77,
    Eventualposition_mit_Vorausmass_durch_den_Planer_nicht_einzurechnen = 81,
    Eventualposition_mit_Festmenge_durch_den_Planer_nicht_einzurechnen = 82,
    Eventualposition_mit_Vorausmass_auf_Anweisung_Planer_nicht_einzurechnen = 85,
    Per_Position = 87
  }

  public enum Preisart : int
  {
    Ausmass = 65,
    Pauschal = 80,
    Festpreis = 70,
    Regie = 82,
    Kostenlos = 75,
    Global = 71,
    Nicht_offeriert = 78
  }

  public enum StellungZurVorversion : int
  {
    Aenderung = 65,
    Nachtrag_Ergaenzung = 66
  }
  #endregion
}


namespace PRIDALOR.SIA451
{
  /// <summary>
  /// Types that provide their own XML text representation implement this.
  /// </summary>
  public interface X451IObase
  {
    string ToXmlString();
  }
}
