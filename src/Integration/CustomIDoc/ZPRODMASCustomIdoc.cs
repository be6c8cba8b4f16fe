namespace TestScenarios.Integration.CustomIDoc
{
    /// <summary>
    /// Represents a ZPRODMAS IDOC
    /// </summary>
    public class ZPRODMASCustomIdoc : CustomIDoc
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZPRODMASCustomIdoc"/> class
        /// </summary>
        /// <param name="options">The options to write to the IDOC</param>
        public ZPRODMASCustomIdoc(ZPRODMASDataForIdoc options)
        {
            // All five fields below are written without a check, so an option set to null clears
            // those fields in the IDoc.
            options = options ?? new ZPRODMASDataForIdoc();

            this.InternalConstructor(options, IDocSchemas.ZPRODMAS, IDocTemplates.ZPRODMAS);

            this.SetSegmentFieldValue("WERKS", options.SAPFacility); // SAPFacility
            this.SetSegmentFieldValue("ARBPL", options.SAPArea); // SAPArea
            this.SetSegmentFieldValue("LAR01", options.ValidationType); // ValidationType
            this.SetSegmentFieldValue("ZZPRZ", options.Tolerance); // Tolerance
            this.SetSegmentFieldValue("ZZVOR", options.ToleranceSign); //ToleranceSign
        }
    }
}
