/*
 * Holds one catalogue chapter (number, version year, revision, name) and moves it between XML and
 * memory. ReadX451 walks the reader through the chapter's child elements and stores each value on
 * refElement, the entry GetElementReference picks from x451.x451CatChapterList. WriteX451 emits
 * the same four children. GetAllByNumber searches that shared list by a chapter-number pattern.
 */
using System.Collections;
using System.Xml;
using System.IO;
using PRIDALOR.LIB;

namespace PRIDALOR.SIA451
{
	[System.Serializable]
	public class X451CatChapter : X451Element, X451IO
	{
		public int ChapterNr
		{
			set;
			get;
		}
		public int VersionYear
		{
			set;
			get;
		}
		public string Revision
		{
			set;
			get;
		}
		public string ChapterName
		{
			set;
			get;
		}
		//==========================================================================================
		public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
		{
			// Each pass advances one node. The loop ends on an empty X451CatChapter tag or on its
			// matching end tag; end tags of children, text and whitespace nodes have other names
			// and keep it running.
			while (!bElementEnds)
			{
				ReadAttributes(reader);		//read refId etc

				refElement = GetElementReference(x451.x451CatChapterList) as X451CatChapter;

				if(reader.IsEmptyElement && reader.Name == "X451CatChapter")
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
							case "ChapterNr":
								((X451CatChapter) refElement).ChapterNr = XmlConvert.ToInt32(reader.ReadString());
								break;
							case "VersionYear":
								((X451CatChapter) refElement).VersionYear = XmlConvert.ToInt32(reader.ReadString());
								break;
							case "Revision":
								string temp = reader.ReadString();
								// Empty or missing text leaves any Revision already on refElement
								// unchanged instead of overwriting it with an empty string.
								if (string.IsNullOrEmpty(temp))
									break;
								((X451CatChapter) refElement).Revision = temp;
								break;
							case "ChapterName":
								((X451CatChapter) refElement).ChapterName = reader.ReadString();
								break;
							default:
								log.Add(D5_Log.eTyp.Error, "X451CatChapter: unexpected Keyword '" + reader.Name + "'", reader as IXmlLineInfo);
								break;
						}
					}
					else
						bElementEnds = (reader.Name == "X451CatChapter");
				}
			}
		}
		//==========================================================================================
		public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
		{
			WriteStartElementX451(writer, log);		//X451CatChapter

			WriteElementStringX451("ChapterNr", ChapterNr, writer, log);
			WriteElementStringX451("VersionYear", VersionYear, writer, log);
			WriteElementStringX451("Revision", Revision, writer, log);
			WriteElementStringX451("ChapterName", ChapterName, writer, log);

			WriteEndElementX451(writer, textwriter, log);		//X451CatChapter
		}
		//==========================================================================================
		public ArrayList GetAllByNumber(string ChapterNr, X451 x451)
		{
			ArrayList refList = new ArrayList();

			X451CatChapter CatChapter = null;

			string s;
			// The pattern is matched as a prefix of the three-digit chapter number: the text
			// before '*' is the prefix, and anything after it is ignored. Example: '1*' gives L=1
			// and Num='1', so chapter 112 ('112') matches and chapter 7 ('007') does not. '12'
			// without '*' keeps L=2 and matches 120 to 129. An empty pattern matches every
			// chapter.
			int L = ChapterNr.IndexOf("*");
			string Num = ChapterNr;
			if (L >= 0)
			{
				Num = ChapterNr.Substring(0, L);
			}
			else
			{
				L = ChapterNr.Length;
			}

			for (int i = 0; i < x451.x451CatChapterList.Count; i++)
			{
				CatChapter = x451.x451CatChapterList[i] as X451CatChapter;

				s = CatChapter.ChapterNr.ToString("D3");

				if (s.Length >= L && s.Substring(0, L).CompareTo(Num) == 0)
				{
					refList.Add(CatChapter);
				}
			}

			return refList;
		}
	}
}
