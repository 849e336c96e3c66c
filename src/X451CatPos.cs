/*
 * Represents one catalogue position that belongs to a chapter, and converts it to and from XML.
 * ReadX451 fills refElement, taken from x451.x451CatPosList, and links it to a chapter from
 * x451.x451CatChapterList when the element carries a foreign reference. WriteX451 writes it back
 * using that chapter's eleId. The static helpers GetByNummer and MakeNummer look a position up by
 * chapter and LPosNr, and build a Positionsnummer from chapter, language code and year.
 */
using System.Xml;
using System.Xml.Linq;
using System.IO;
using PRIDALOR.CRB;
using PRIDALOR.LIB;

namespace PRIDALOR.SIA451
{
	[System.Serializable]
	public class X451CatPos : X451Element , X451IO
	{
		#region private fields
		/// <summary>
		/// Created once per instance and never replaced. Readers set its KuerzelXML in place, so
		/// the getter-only QuantityUnit is never null.
		/// </summary>
		private Mengeneinheit _QuantityUnit = new Mengeneinheit("");
		#endregion
		#region public fields

		public X451CatChapter CatChapter
		{
			set;
			get;
		}

		public string LPosNr
		{
			set;
			get;
		}

		public string PosType
		{
			set;
			get;
		}

		public Mengeneinheit QuantityUnit
		{
			get
			{
				return _QuantityUnit;
			}
		}

		public string PosTxt
		{
			set;
			get;
		}

		public string VarNr
		{
			set;
			get;
		}

		public string AlternVar
		{
			set;
			get;
		}

		public int StartEntry { get; set; }
		public int StartLine { get; set; }

		public int? ContractorTxt
		{
			set;
			get;
		}

		public bool? UnitaryPrice
		{
			set;
			get;
		}


		#endregion

		public X451CatPos()
		{
			StartEntry = 0;
			StartLine = 0;
		}

		//==========================================================================================
		public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
		{
			while(!bElementEnds)
			{
				ReadAttributes(reader);		//read refId etc

				refElement = GetElementReference(x451.x451CatPosList) as X451CatPos;
				// Only an element with a foreign reference gets its CatChapter set. The cast
				// yields null if the referenced entry is not a chapter.
				if(refId != null)  //foreign reference
				{
					((X451CatPos) refElement).CatChapter = GetForeignReference(x451.x451CatChapterList) as X451CatChapter;
				}

				if(reader.Name == "X451CatPos" && reader.IsEmptyElement)
				{
					bElementEnds = true;
				}
				else
				{	
					reader.Read();
					if(reader.IsStartElement())
					{
						switch (reader.Name)
						{
							case "LPosNr":
								((X451CatPos) refElement).LPosNr = reader.ReadString();
								break;
							case "PosType":
								((X451CatPos) refElement).PosType = reader.ReadString();
								break;
							case "QuantityUnit":
								((X451CatPos) refElement).QuantityUnit.KuerzelXML = reader.ReadString();
								break;
							case "PosTxt":
								// The text of child elements is kept too; the reader stops on the end tag.
								((X451CatPos) refElement).PosTxt = XElement.Load(reader.ReadSubtree(), LoadOptions.PreserveWhitespace).Value;
								break;
							case "VarNr":
								((X451CatPos) refElement).VarNr = reader.ReadString();
								break;
							case "AlternVar":
								((X451CatPos) refElement).AlternVar = reader.ReadString();
								break;
							case "ContractorTxt":
								((X451CatPos)refElement).ContractorTxt = XmlConvert.ToInt32(reader.ReadString());
								break;
							case "UnitaryPrice":
								((X451CatPos)refElement).UnitaryPrice = XmlConvert.ToBoolean(reader.ReadString());
								break;
							default:
								log.Add(D5_Log.eTyp.Error, "X451CatPos: unexpected Keyword '" + reader.Name + "'", reader as IXmlLineInfo);
								break;
						}
					}
					else
						bElementEnds = (reader.Name == "X451CatPos");
				}
			}
		}
		//==========================================================================================
		public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
		{
			// CatChapter must be set before writing, since its eleId is read here.
			WriteStartElementX451(CatChapter.eleId, writer, log);		//X451CatPos

			WriteElementStringX451("LPosNr", LPosNr, writer, log);
			WriteElementStringX451("PosType", PosType, writer, log);
			WriteElementStringX451("QuantityUnit", QuantityUnit.KuerzelXML, writer, log);
			// PosTxt is escaped and then written raw, so its carriage returns stay as &#xD;.
			WriteElementRawStringX451("PosTxt", PosTxt, writer, log);

			WriteElementStringX451("VarNr", VarNr, writer, log);
			WriteElementStringX451("AlternVar", AlternVar, writer, log);
			WriteElementStringX451("ContractorTxt", ContractorTxt, writer, log);
			WriteElementStringX451("UnitaryPrice", UnitaryPrice, writer, log);

			WriteEndElementX451(writer, textwriter, log);		//X451CatPos
		}
		//==========================================================================================
		public static X451CatPos GetByNummer(X451CatChapter ch, string LPosNum, X451 x451)
		{
			X451CatPos el = null;

			// Linear search that returns the first position whose chapter is ch, whose LPosNr
			// equals LPosNum exactly and whose PosType is '2'. Later matches are ignored, and null
			// means none was found.
			for (int i = 0; i < x451.x451CatPosList.Count; i++)
			{
				el = x451.x451CatPosList[i] as X451CatPos;
				if (el.CatChapter == ch && el.LPosNr == LPosNum && el.PosType == "2")	//Arbeitsgattung = '2'
				{
					return el;
				}
			}

			return null;
		}
		//==========================================================================================
		public static IPositionsnummer MakeNummer(X451CatChapter ch, X451CatPos cp, X451 x451, D5_Log log)
		{
			string IfA92 = "";
			// Without an award, the language part falls back to '1' and an info entry is logged.
			if (x451.x451Award != null)
			{
				IfA92 = X451Award.ToIfA92Code(x451.x451Award.LanguageCode);
			}
			else
			{
				IfA92 = "1";
				log.Add(D5_Log.eTyp.Info, "X451Award fehlt: Sprachcode 'deutsch' wird als Default verwendet");
			}

			// Takes a two-digit year from the four-digit form: 2019 gives '2019' and then '19';
			// year 5 gives '0005' and then '05'.
			string jj = ch.VersionYear.ToString("D4").Substring(2, 2);

			// The chapter number is not zero-padded here. Example: ChapterNr 112, code '1' and
			// year 2019 give '112119'. With LPosNr '123456789', its first six characters are
			// appended, giving '112119123456'. An LPosNr shorter than six characters makes
			// Substring throw.
			if (cp == null)
			{
				return new Positionsnummer(ch.ChapterNr.ToString() + IfA92 + jj);
			}
			else
			{
				return new Positionsnummer(ch.ChapterNr.ToString() + IfA92 + jj + cp.LPosNr.Substring(0, 6));
			}
		}
		//==========================================================================================
	}
}
