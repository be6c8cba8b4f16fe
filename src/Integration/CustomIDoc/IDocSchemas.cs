namespace TestScenarios.Integration.CustomIDoc
{
    /// <summary>
    /// The schemas of the test IDocs: the IDoc type, and the segments and fields that its data holds.
    /// </summary>
    public static class IDocSchemas
    {
        /// <summary>
        /// Batch master IDoc: the material and the batch.
        /// </summary>
        public const string BATMAS03 = @"<IDOCSCHEMA IDOCTYP=""BATMAS03"">
  <SEGMENT NAME=""E1BATMAS""><FIELD NAME=""MATERIAL"" /><FIELD NAME=""BATCH"" /></SEGMENT>
</IDOCSCHEMA>";

        /// <summary>
        /// HR master data IDoc: an object, its infotype and the organizational assignment with the employee name and cost center.
        /// </summary>
        public const string HRMD_A09 = @"<IDOCSCHEMA IDOCTYP=""HRMD_A09"">
  <SEGMENT NAME=""E1PLOGI""><FIELD NAME=""OTYPE"" />
    <SEGMENT NAME=""E1PITYP""><FIELD NAME=""INFTY"" />
      <SEGMENT NAME=""E1P0001""><FIELD NAME=""ENAME"" /><FIELD NAME=""KOSTL"" /></SEGMENT>
    </SEGMENT>
  </SEGMENT>
</IDOCSCHEMA>";

        /// <summary>
        /// Provision of components IDoc: the control record alone.
        /// </summary>
        public const string LOIWCS03 = @"<IDOCSCHEMA IDOCTYP=""LOIWCS03"" />";

        /// <summary>
        /// Material confirmation IDoc: the material.
        /// </summary>
        public const string ZPROD01 = @"<IDOCSCHEMA IDOCTYP=""ZPROD01"">
  <SEGMENT NAME=""Z1PROD01""><FIELD NAME=""ZMATNR"" /></SEGMENT>
</IDOCSCHEMA>";

        /// <summary>
        /// Production master IDoc: the facility, the area, the validation type and the tolerance with its sign.
        /// </summary>
        public const string ZPRODMAS = @"<IDOCSCHEMA IDOCTYP=""ZPRODMAS"">
  <SEGMENT NAME=""Z1PRODMAS""><FIELD NAME=""WERKS"" /><FIELD NAME=""ARBPL"" /><FIELD NAME=""LAR01"" /><FIELD NAME=""ZZPRZ"" /><FIELD NAME=""ZZVOR"" /></SEGMENT>
</IDOCSCHEMA>";
    }
}
