namespace PRIDALOR.CRB
{
  /// <summary>
  /// Kind of a price condition, as X451ConditionTypeEnum maps it to and from the X451 codes.
  /// </summary>
  public enum eKonditionArt
  {
    Unknown,
    RabattInPro,
    Mehrwertsteuerinpro,
    Skonto,
    RücklageInPro,
    RecyklingKosten,
    Baustellenreinigung,
    Werbung,
    Versicherung,
    EnergieKosten,
    WasserKosten,
    AbschlagInPro,
    Zuschlag,
    UserDef
  }
}
