/*
 * Holds one fixed-width text record and exposes its columns as string properties. Each property is
 * a fixed offset and length read through GetFeld and written through SetFeld, so reads return
 * exactly the field width and writes pad the record out as needed. Several properties overlap on
 * shared columns (Feld2a_c covers Feld2a, Feld2b and Feld2c, for example), so writing one changes
 * the others. Universalschluessel joins selected fields into a sort key that CompareTo uses, and
 * L451 keeps records in a string-keyed sorted list.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace PRIDALOR.SIA451
{
	/// <summary>
	/// All state lives in the _record string; every field property is a view onto it, so copying
	/// that string copies the whole record.
	/// </summary>
	public class SIA451Record : System.IComparable
	{
        private string _record = "";

        public string Record
        {
            get { return _record; }
            set { _record = value; }
        }

        /// <summary>
        /// Caps the record at its first 256 characters, which ends exactly where Feld24 ends, so
        /// Feld24x at 256..259 is never part of this view.
        /// </summary>
        public string RecordExt
        {
            get { return _record.Length <= 256 ? _record : _record.Substring(0,256); }
        }

		public SIA451Record()
		{
		}

        /// <summary>
        /// Strings are immutable, so sharing the reference gives an independent copy: later SetFeld
        /// calls on either record replace only that record's own string.
        /// </summary>
        public SIA451Record(SIA451Record that)
        {
            this._record = that._record;
        }

        /// <summary>
        /// Returns exactly len characters for any record length, padding with spaces where the
        /// record is too short. Example: for a record of length 10 and Feld3 (idx 7, len 6), the
        /// middle branch returns characters 7..9 plus 3 spaces.
        /// </summary>
        private string GetFeld(int idx, int len)
        {
            // When the record ends before idx, the field is wholly blank. A length equal to idx
            // falls through to the next branch, which yields an empty substring plus len spaces,
            // the same result.
            if (_record.Length < idx)
            {
                return " ".PadRight(len);
            }
            else if (_record.Length < idx + len)
            {
                return _record.Substring(idx, _record.Length - idx) + " ".PadRight(idx + len - _record.Length);
            }
            else
            {
                return _record.Substring(idx, len);
            }
        }

        /// <summary>
        /// Overwrites one slot in place and leaves the other columns untouched. Null becomes empty,
        /// longer values are cut to len, and shorter ones are space-padded. The record is first
        /// padded to idx + len, so Remove and Insert never run past its end. Example: on an empty
        /// record, setting Feld2a to AB gives PadRight(4) as four spaces, Remove(1,3) leaves one
        /// space, and Insert(1, "AB ") gives " AB ". The record never shrinks, so setting a far
        /// field such as Feld24x grows it to 260 characters.
        /// </summary>
        private void SetFeld(int idx, int len, string value)
        {
            if (value == null)
            {
                value = "";
            }
            if (value.Length > len)
            {
                value = value.Substring(0, len);
            }
            _record = _record.PadRight(idx + len).Remove(idx, len).Insert(idx, value.PadRight(len));
        }

        /// <summary>
        /// Joins fifteen fields in a fixed order that differs from their column order. Because each
        /// GetFeld result is padded to full width, the key is always 60 characters, and string
        /// comparison compares the fields one by one in this order.
        /// </summary>
        public string Universalschluessel
        {
            get
            {
                return Feld1
                    + Feld2a
                    + Feld3
                    + Feld11
                    + Feld4
                    + Feld5
                    + Feld24x
                    + Feld21
                    + Feld6
                    + Feld7
                    + Feld22
                    + Feld24b
                    + Feld8
                    + Feld9
                    + Feld24a;
            }
        }

        /// <summary>
        /// Orders records by Universalschluessel using string.CompareTo, which compares by the
        /// current culture rather than ordinally. obj must be a SIA451Record: any other type throws
        /// InvalidCastException, and null throws NullReferenceException.
        /// </summary>
        public int CompareTo(object obj)
        {
            return Universalschluessel.CompareTo(((SIA451Record)obj).Universalschluessel);
        }
        

        public string Feld1
        {
            get { return GetFeld(0, 1); }
            set { SetFeld(0, 1, value); }
        }

        public string Feld2a
        {
            get { return GetFeld(1, 3); }
            set { SetFeld(1, 3, value); }
        }

        public string Feld2b
        {
            get { return GetFeld(4, 1); }
            set { SetFeld(4, 1, value); }
        }

        public string Feld2c
        {
            get { return GetFeld(5, 2); }
            set { SetFeld(5, 2, value); }
        }

        /// <summary>
        /// Spans columns 1..6, the union of Feld2a, Feld2b and Feld2c, so setting it rewrites all
        /// three.
        /// </summary>
        public string Feld2a_c
        {
            get { return GetFeld(1, 6); }
            set { SetFeld(1, 6, value); }
        }

        public string Feld3
        {
            get { return GetFeld(7, 6); }
            set { SetFeld(7, 6, value); }
        }

        public string Feld4
        {
            get { return GetFeld(13, 2); }
            set { SetFeld(13, 2, value); }
        }

        public string Feld5
        {
            get { return GetFeld(15, 2); }
            set { SetFeld(15, 2, value); }
        }

        public string Feld6
        {
            get { return GetFeld(17, 6); }
            set { SetFeld(17, 6, value); }
        }

        public string Feld7
        {
            get { return GetFeld(23, 6); }
            set { SetFeld(23, 6, value); }
        }

        /// <summary>
        /// Covers Feld6 and Feld7 together, columns 17..28.
        /// </summary>
        public string Feld6_7
        {
            get { return GetFeld(17, 12); }
            set { SetFeld(17, 12, value); }
        }

        public string Feld8
        {
            get { return GetFeld(29, 3); }
            set { SetFeld(29, 3, value); }
        }

        public string Feld9
        {
            get { return GetFeld(32, 3); }
            set { SetFeld(32, 3, value); }
        }

        public string Feld10
        {
            get { return GetFeld(35, 6); }
            set { SetFeld(35, 6, value); }
        }

        public string Feld8_9
        {
            get { return GetFeld(29, 6); }
            set { SetFeld(29, 6, value); }
        }

        /// <summary>
        /// Spans Feld8, Feld9 and Feld10 (columns 29..40); Feld8_9 above is its first six columns.
        /// </summary>
        public string Feld8_10
        {
            get { return GetFeld(29, 12); }
            set { SetFeld(29, 12, value); }
        }

        public string Feld11
        {
            get { return GetFeld(41, 1); }
            set { SetFeld(41, 1, value); }
        }

        public string Feld12
        {
            get { return GetFeld(42, 1); }
            set { SetFeld(42, 1, value); }
        }

        public string Feld13
        {
            get { return GetFeld(43, 1); }
            set { SetFeld(43, 1, value); }
        }

        public string Feld14
        {
            get { return GetFeld(44, 1); }
            set { SetFeld(44, 1, value); }
        }

        public string Feld15
        {
            get { return GetFeld(45, 13); }
            set { SetFeld(45, 13, value); }
        }

        public string Feld16
        {
            get { return GetFeld(58, 2); }
            set { SetFeld(58, 2, value); }
        }

        public string Feld15_16
        {
            get { return GetFeld(45, 15); }
            set { SetFeld(45, 15, value); }
        }

        public string Feld17
        {
            get { return GetFeld(60, 1); }
            set { SetFeld(60, 1, value); }
        }

        public string Feld18
        {
            get { return GetFeld(61, 1); }
            set { SetFeld(61, 1, value); }
        }

        /// <summary>
        /// Overlaps Feld15_16 at columns 58..59 (Feld16) and adds Feld17 and Feld18.
        /// </summary>
        public string Feld16_18
        {
            get { return GetFeld(58, 4); }
            set { SetFeld(58, 4, value); }
        }

        public string Feld19
        {
            get { return GetFeld(62, 12); }
            set { SetFeld(62, 12, value); }
        }

        /// <summary>
        /// Covers Feld20a (column 74) and Feld20b (columns 75..80).
        /// </summary>
        public string Feld20
        {
            get { return GetFeld(74, 7); }
            set { SetFeld(74, 7, value); }
        }

        public string Feld20a
        {
            get { return GetFeld(74, 1); }
            set { SetFeld(74, 1, value); }
        }

        public string Feld20b
        {
            get { return GetFeld(75, 6); }
            set { SetFeld(75, 6, value); }
        }

        public string Feld21
        {
            get { return GetFeld(81, 5); }
            set { SetFeld(81, 5, value); }
        }

        public string Feld22
        {
            get { return GetFeld(86, 6); }
            set { SetFeld(86, 6, value); }
        }

        public string Feld21_22
        {
            get { return GetFeld(81, 11); }
            set { SetFeld(81, 11, value); }
        }

        public string Feld23
        {
            get { return GetFeld(92, 30); }
            set { SetFeld(92, 30, value); }
        }

        /// <summary>
        /// The widest field, columns 122..255. Feld24a through Feld24i and the combined spans below
        /// are all slices of it, so setting Feld24 to a short value blanks every one of them.
        /// </summary>
        public string Feld24
        {
            get { return GetFeld(122, 134); }
            set { SetFeld(122, 134, value); }
        }

        public string Feld24a
        {
            get { return GetFeld(122, 6); }
            set { SetFeld(122, 6, value); }
        }

        public string Feld24b
        {
            get { return GetFeld(128, 6); }
            set { SetFeld(128, 6, value); }
        }

        public string Feld24c
        {
            get { return GetFeld(134, 1); }
            set { SetFeld(134, 1, value); }
        }

        public string Feld24d
        {
            get { return GetFeld(135, 2); }
            set { SetFeld(135, 2, value); }
        }

        public string Feld24c_d
        {
            get { return GetFeld(134, 3); }
            set { SetFeld(134, 3, value); }
        }

        public string Feld24a_d
        {
            get { return GetFeld(122, 15); }
            set { SetFeld(122, 15, value); }
        }

        public string Feld24e
        {
            get { return GetFeld(137, 30); }
            set { SetFeld(137, 30, value); }
        }

        public string Feld24f
        {
            get { return GetFeld(167, 20); }
            set { SetFeld(167, 20, value); }
        }

        public string Feld24g
        {
            get { return GetFeld(187, 20); }
            set { SetFeld(187, 20, value); }
        }

        public string Feld24h
        {
            get { return GetFeld(207, 30); }
            set { SetFeld(207, 30, value); }
        }

        public string Feld24i
        {
            get { return GetFeld(237, 19); }
            set { SetFeld(237, 19, value); }
        }

        public string Feld24h_i
        {
            get { return GetFeld(207, 49); }
            set { SetFeld(207, 49, value); }
        }

        /// <summary>
        /// Lies past Feld24 at columns 256..259, so RecordExt omits it, yet it is still part of
        /// Universalschluessel.
        /// </summary>
        public string Feld24x
        {
            get { return GetFeld(256, 4); }
            set { SetFeld(256, 4, value); }
        }
	}

	/// <summary>
	/// Holds records in Liste, ordered by their string keys under the default comparer; adding a
	/// key that is already present throws ArgumentException.
	/// </summary>
	public class L451
	{
        public System.Collections.Generic.SortedList<string, SIA451Record> Liste = new System.Collections.Generic.SortedList<string, SIA451Record>();

        public L451()
        {
        }
	}
}
