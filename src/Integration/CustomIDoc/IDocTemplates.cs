namespace TestScenarios.Integration.CustomIDoc
{
    /// <summary>
    /// The templates of the test IDocs: the IDoc XML that an IDoc starts from, before its number, creation stamp and options are set.
    /// </summary>
    public static class IDocTemplates
    {
        /// <summary>
        /// Batch master IDoc.
        /// </summary>
        public const string BATMAS03 = @"<BATMAS03><IDOC BEGIN=""1"">
  <EDI_DC40 SEGMENT=""1""><DOCNUM /><IDOCTYP>BATMAS03</IDOCTYP><CREDAT /><CRETIM /></EDI_DC40>
  <E1BATMAS SEGMENT=""1""><MATERIAL>MATERIAL</MATERIAL><BATCH>BATCH</BATCH></E1BATMAS>
</IDOC></BATMAS03>";

        /// <summary>
        /// HR master data IDoc, with the default employee name and cost center.
        /// </summary>
        public const string HRMD_A09 = @"<HRMD_A09><IDOC BEGIN=""1"">
  <EDI_DC40 SEGMENT=""1""><DOCNUM /><IDOCTYP>HRMD_A09</IDOCTYP><CREDAT /><CRETIM /></EDI_DC40>
  <E1PLOGI SEGMENT=""1""><OTYPE>P</OTYPE>
    <E1PITYP SEGMENT=""1""><INFTY>0001</INFTY>
      <E1P0001 SEGMENT=""1""><ENAME>DEFAULT_NAME</ENAME><KOSTL>18000</KOSTL></E1P0001>
    </E1PITYP>
  </E1PLOGI>
</IDOC></HRMD_A09>";

        /// <summary>
        /// Provision of components IDoc.
        /// </summary>
        public const string LOIWCS03 = @"<LOIWCS03><IDOC BEGIN=""1"">
  <EDI_DC40 SEGMENT=""1""><DOCNUM /><IDOCTYP>LOIWCS03</IDOCTYP><CREDAT /><CRETIM /></EDI_DC40>
</IDOC></LOIWCS03>";

        /// <summary>
        /// Material confirmation IDoc.
        /// </summary>
        public const string ZPROD01 = @"<ZPROD01><IDOC BEGIN=""1"">
  <EDI_DC40 SEGMENT=""1""><DOCNUM /><IDOCTYP>ZPROD01</IDOCTYP><CREDAT /><CRETIM /></EDI_DC40>
  <Z1PROD01 SEGMENT=""1""><ZMATNR>MATERIAL</ZMATNR></Z1PROD01>
</IDOC></ZPROD01>";

        /// <summary>
        /// Production master IDoc.
        /// </summary>
        public const string ZPRODMAS = @"<ZPRODMAS><IDOC BEGIN=""1"">
  <EDI_DC40 SEGMENT=""1""><DOCNUM /><IDOCTYP>ZPRODMAS</IDOCTYP><CREDAT /><CRETIM /></EDI_DC40>
  <Z1PRODMAS SEGMENT=""1""><WERKS /><ARBPL /><LAR01 /><ZZPRZ /><ZZVOR /></Z1PRODMAS>
</IDOC></ZPRODMAS>";
    }
}
