/*
 * Converts the X451 string constants for classifications and condition types to and from the
 * program's own codes, and reads and writes actor roles and addresses. X451ClassificationEnum and
 * X451ConditionTypeEnum each hold one string and translate it in both directions: to three-digit
 * or one-digit codes and, for conditions, to eKonditionArt. The mappings cover only some
 * constants, so other values fall back to an empty or null result. X451ActorRole and X451Address
 * use the same node-by-node read loop as the other X451 elements, but differ in where they store
 * values and how they stop.
 */
using System;       // Serializable
using System.Linq;

using System.Xml;
using System.Xml.Serialization;

using System.IO;

using PRIDALOR.CRB;
using PRIDALOR.LIB;

namespace PRIDALOR.SIA451
{
    /// <summary>
    /// Wraps one classification string. The constants are the known values, but Classification
    /// itself is never checked against them.
    /// </summary>
    [Serializable]
    public class X451ClassificationEnum
    {
        /// <summary>
        /// The constants are upper case, and every switch below compares them exactly, so
        /// lower-case text matches nothing.
        /// </summary>
        public const string costtypeclassification = "COSTTYPECLASSIFICATION";
        public const string objectwithlocatedposition = "OBJECTWITHLOCATEDPOSITION";
        public const string elementclassification = "ELEMENTCLASSIFICATION";
        public const string equipmenttype = "EQUIPMENTTYPE";
        public const string nutzungsgliederung = "NUTZUNGSGLIEDERUNG";
        public const string raumgliederung = "RAUMGLIEDERUNG";
        public const string variantgroup = "VARIANTGROUP";
        public const string spacetype = "SPACETYPE";
        public const string userdefined = "USERDEFINED";

        public string Classification { get; set; }

        /// <summary>
        /// Seven of the nine constants have a code. Spacetype, userdefined, null and unknown text
        /// all give "". No constant maps to "006".
        /// </summary>
        public string ToGliederungsnummer()
        {
            switch (Classification)
            {
                case costtypeclassification:
                    return "001";
                case objectwithlocatedposition:
                    return "002";
                case elementclassification:
                    return "003";
                case equipmenttype:
                    return "004";
                case variantgroup:
                    return "005";
                case nutzungsgliederung:
                    return "007";
                case raumgliederung:
                    return "008";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Inverse of ToGliederungsnummer, but any other input, "006" included, sets null rather
        /// than "". So "006" comes back from ToGliederungsnummer as "".
        /// </summary>
        public void FromGliederungsnummer(string Gliederungsnummer)
        {
            switch (Gliederungsnummer)
            {
                case "001":
                    Classification = costtypeclassification;
                    break;
                case "002":
                    Classification = objectwithlocatedposition;
                    break;
                case "003":
                    Classification = elementclassification;
                    break;
                case "004":
                    Classification = equipmenttype;
                    break;
                case "005":
                    Classification = variantgroup;
                    break;
                case "007":
                    Classification = nutzungsgliederung;
                    break;
                case "008":
                    Classification = raumgliederung;
                    break;
                default:
                    Classification = null;
                    break;
            }
        }

        public X451ClassificationEnum()
        {
        }

        /// <summary>
        /// Example: new X451ClassificationEnum("003") has Classification ELEMENTCLASSIFICATION.
        /// </summary>
        public X451ClassificationEnum(string Gliederungsnummer)
        {
            FromGliederungsnummer(Gliederungsnummer);
        }

        /// <summary>
        /// Returns null after an unknown code was loaded.
        /// </summary>
        public string ToXmlString()
        {
            return Classification;
        }
    }


    /// <summary>
    /// Wraps one condition type string; it is likewise not validated on assignment.
    /// </summary>
    [Serializable]
    public class X451ConditionTypeEnum
    {
        public const string rebate = "REBATE";
        public const string vatrate = "VATRATE";
        public const string discount = "DISCOUNT";
        public const string retensionsum = "RETENSIONSUM";
        public const string recyclingcharge = "RECYCLINGCHARGE";
        public const string constructionsitecleaning = "CONSTRUCTIONSITECLEANING";
        public const string publicitysignboard = "PUBLICITYSIGNBOARD";
        public const string insurance = "INSURANCE";
        public const string energycosts = "ENERGYCOSTS";
        public const string watercosts = "WATERCOSTS";
        public const string reduction = "REDUCTION";
        public const string surcharge = "SURCHARGE";
        public const string userdefined = "USERDEFINED";

        public string Condition { get; set; }

        /// <summary>
        /// Only five of the thirteen constants have a code. A round trip through FromKonditionsart
        /// therefore turns RECYCLINGCHARGE into "" and leaves it "".
        /// </summary>
        public string ToKonditionsart()
        {
            switch (Condition)
            {
                case rebate:
                    return "1";
                case vatrate:
                    return "2";
                case discount:
                    return "3";
                case retensionsum:
                    return "4";
                case userdefined:
                    return "5";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Covers every constant. Null or any other text gives eKonditionArt.Unknown.
        /// </summary>
        public eKonditionArt ToKonditionArt()
        {
            switch (Condition)
            {
                case rebate:
                    return eKonditionArt.RabattInPro;

                case vatrate:
                    return eKonditionArt.Mehrwertsteuerinpro;

                case discount:
                    return eKonditionArt.Skonto;

                case retensionsum:
                    return eKonditionArt.RücklageInPro;

                case recyclingcharge:
                    return eKonditionArt.RecyklingKosten;

                case constructionsitecleaning:
                    return eKonditionArt.Baustellenreinigung;

                case publicitysignboard:
                    return eKonditionArt.Werbung;

                case insurance:
                    return eKonditionArt.Versicherung;

                case energycosts:
                    return eKonditionArt.EnergieKosten;

                case watercosts:
                    return eKonditionArt.WasserKosten;

                case reduction:
                    return eKonditionArt.AbschlagInPro;

                case surcharge:
                    return eKonditionArt.Zuschlag;

                case userdefined:
                    return eKonditionArt.UserDef;

                default:
                    return eKonditionArt.Unknown;
            }
        }

        /// <summary>
        /// Unknown codes set "" here, unlike FromGliederungsnummer, which sets null.
        /// </summary>
        public void FromKonditionsart(string code)
        {
            switch (code)
            {
                case "1":
                    Condition = rebate;
                    break;
                case "2":
                    Condition = vatrate;
                    break;
                case "3":
                    Condition = discount;
                    break;
                case "4":
                    Condition = retensionsum;
                    break;
                case "5":
                    Condition = userdefined;
                    break;
                default:
                    Condition = "";
                    break;
            }
        }

        /// <summary>
        /// Every constant survives ToKonditionArt followed by this method unchanged. Unknown and
        /// any other value give "".
        /// </summary>
        public void FromKonditionArt(eKonditionArt konditionart)
        {
            switch (konditionart)
            {
                case eKonditionArt.RabattInPro:
                    Condition = rebate;
                    break;

                case eKonditionArt.Mehrwertsteuerinpro:
                    Condition = vatrate;
                    break;

                case eKonditionArt.Skonto:
                    Condition = discount;
                    break;

                case eKonditionArt.RücklageInPro:
                    Condition = retensionsum;
                    break;

                case eKonditionArt.RecyklingKosten:
                    Condition = recyclingcharge;
                    break;

                case eKonditionArt.Baustellenreinigung:
                    Condition = constructionsitecleaning;
                    break;

                case eKonditionArt.Werbung:
                    Condition = publicitysignboard;
                    break;

                case eKonditionArt.Versicherung:
                    Condition = insurance;
                    break;

                case eKonditionArt.EnergieKosten:
                    Condition = energycosts;
                    break;

                case eKonditionArt.WasserKosten:
                    Condition = watercosts;
                    break;

                case eKonditionArt.AbschlagInPro:
                    Condition = reduction;
                    break;

                case eKonditionArt.Zuschlag:
                    Condition = surcharge;
                    break;

                case eKonditionArt.UserDef:
                    Condition = userdefined;
                    break;

                default:
                    Condition = "";
                    break;
            }
        }

        public string ToXmlString()
        {
            return Condition;
        }

        /// <summary>
        /// Declared new, this hides object.ToString only when called through an
        /// X451ConditionTypeEnum-typed reference. String formatting, or a call through object,
        /// still uses object.ToString.
        /// </summary>
        public new string ToString()
        {
            return Condition;
        }
    }


    /// <summary>
    /// Unlike the two wrappers above, its constants are lower case and it has no code mapping.
    /// </summary>
    [Serializable]
    public class X451RoleEnum : X451IObase
    {
        public const string supplier                    = "supplier";
        public const string manufacturer                = "manufacturer";
        public const string contractor                  = "contractor";
        public const string subcontractor               = "subcontractor";
        public const string architect                   = "architect";
        public const string structuralengineer          = "structuralengineer";
        public const string costengineer                = "costengineer";
        public const string client                      = "client";
        public const string buildingowner               = "buildingowner";
        public const string buildingoperator            = "buildingoperator";
        public const string mechanicalengineer          = "mechanicalengineer";
        public const string electricalengineer          = "electricalengineer";
        public const string projectmanager              = "projectmanager";
        public const string facilitiesmanager           = "facilitiesmanager";
        public const string civilengineer               = "civilengineer";
        public const string comissioningengineer        = "comissioningengineer";
        public const string engineer                    = "engineer";
        public const string owner                       = "owner";
        public const string consultant                  = "consultant";
        public const string constructionmanager         = "constructionmanager";
        public const string fieldconstructionmanager    = "fieldconstructionmanager";
        public const string reseller                    = "reseller";
        public const string userdefined                 = "userdefined";

        // enum X451RoleEnum
        public string Role { get; set; }

        /// <summary>
        /// A new instance starts as costengineer, so Role is null only if set so.
        /// </summary>
        public X451RoleEnum()
        {
            Role = costengineer;
        }

        public string ToXmlString()
        {
            return Role;
        }
    }


    [Serializable]
    public class X451ActorRole : X451Element, X451IO
    {
        public X451RoleEnum Role { get; set; }

        public X451Label UserDefinedRole { get; set; }

        public X451Text Description { get; set; }
                        
        /// <summary>
        /// Values are stored on this instance, not on refElement. Each child tag replaces the
        /// previous value, so a repeated Role keeps the last one.
        /// </summary>
        public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
        {
            while (!bElementEnds)
            {
                ReadAttributes(reader);
                // GetElementReference receives no list here.
                refElement = GetElementReference(null) as X451ActorRole;
                if ((reader.IsEmptyElement) && (reader.Name == "X451ActorRole"))
                    bElementEnds = true;
                else
                {
                    reader.Read();
                    if (reader.IsStartElement())
                        switch (reader.Name)
                        {
                            case "Role":
                                Role = new X451RoleEnum();
                                // The role text is taken as it is, without checking it against the
                                // constants.
                                Role.Role = reader.ReadString();
                                break;

                            case "UserDefinedRole":
                                UserDefinedRole = new X451Label();
                                UserDefinedRole.Label = reader.ReadString();
                                break;

                            case "Description":
                                Description = new X451Text();
                                Description.Text = reader.ReadString();
                                break;

                            default:
                                log.Add(D5_Log.eTyp.Error, string.Format("X451ActorRole: unexpected Keyword '{0}'", reader.Name), reader as IXmlLineInfo);
                                break;
                        }
                    else
                        bElementEnds = (reader.Name == "X451ActorRole");
                }
            }
        }

        public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
        {
            WriteStartElementX451(writer, log);

            // A missing Role is only logged; writing continues with the null value.
            if (Role == null) log.Add(D5_Log.eTyp.Error, "X451ActorRole hat keine 'Role'");
            WriteElementStringX451("Role", Role, writer, log);

            WriteElementStringX451("UserDefinedRole", UserDefinedRole, writer, log);
            WriteElementStringX451("Description", Description, writer, log);

            // Closes with the writer directly rather than WriteEndElementX451, so textwriter is
            // not passed on.
            writer.WriteEndElement();
        }

    }


    [Serializable]
    public class X451Address : X451Element, X451IO
    {
        public string Purpose { get; set; }

        public string Description { get; set; }

        public string UserDefinedPurpose { get; set; }

        /// <summary>
        /// Values go to refElement, as in the application reader.
        /// </summary>
        public void ReadX451(X451 x451, XmlReader reader, D5_Log log)
        {
            while (!bElementEnds)
            {
                ReadAttributes(reader);
                // The reference is looked up in two lists, the postal and the telecom address
                // list.
                refElement = GetElementReference(x451.x451PostalAddressList, x451.x451TelecomAddressList) as X451Address;
                // Contains tests for a substring of this space-separated text, so any of the three
                // element names matches. A shorter name such as "Address" would match too.
                if ((reader.IsEmptyElement) && ("X451Address X451PostalAddress X451TelecomAddress").Contains(reader.Name))
                    bElementEnds = true;
                else
                {
                    reader.Read();
                    // A node that is not a start tag ends the loop when its name is found in the
                    // same text. A text node's name is empty, and the empty string is contained in
                    // any string, so a text node also ends the loop.
                    if (reader.IsStartElement())
                        switch (reader.Name)
                        {
                            case "Purpose":
                                ((X451Address)refElement).Purpose = reader.ReadString();
                                break;

                            case "Description":
                                ((X451Address)refElement).Description = reader.ReadString();
                                break;

                            case "UserDefinedPurpose":
                                ((X451Address)refElement).UserDefinedPurpose = reader.ReadString();
                                break;

                            // An unknown child ends reading without a log entry, leaving the
                            // reader on that start tag for the code that called ReadX451.
                            default:
                                bElementEnds = true;
                                break;
                        }
                    else
                        bElementEnds = ("X451Address X451PostalAddress X451TelecomAddress").Contains(reader.Name);
                }
            }
        }

        /// <summary>
        /// Writes only the three child elements, with no enclosing start or end tag; the caller
        /// must open and close the address element around them.
        /// </summary>
        public void WriteX451(X451 x451, XmlWriter writer, TextWriter textwriter, D5_Log log)
        {
            WriteElementStringX451("Purpose", Purpose, writer, log);
            WriteElementStringX451("Description", Description, writer, log);
            WriteElementStringX451("UserDefinedPurpose", UserDefinedPurpose, writer, log);
        }
    }

}
