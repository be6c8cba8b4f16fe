namespace TestScenarios.Integration.CustomIDoc
{
    using System;
    /// <summary>
    /// Base class for ZPRODMAS IDOC options
    /// </summary>
    public class ZPRODMASDataForIdoc : ICustomIDocData
    {
        /// <summary>
        /// Gives the Idoc Type
        /// </summary>
        public IDocType IdocType => IDocType.ZPRODMAS;

        /// <summary>
        /// The date to set as created date
        /// </summary>
        public DateTime? CreatedOn { get; set; }

        /// <summary>
        /// The document id to use
        /// </summary>
        public string DocNumber { get; set; }

        /// <summary>
        /// The SAP facility
        /// </summary>
        public string SAPFacility { get; set; }

        /// <summary>
        /// The SAP area
        /// </summary>
        public string SAPArea { get; set; }

        /// <summary>
        /// The validation type
        /// </summary>
        public string ValidationType { get; set; }

        /// <summary>
        /// The tolerance
        /// </summary>
        public string Tolerance { get; set; }

        /// <summary>
        /// The tolerance sign
        /// </summary>
        public string ToleranceSign { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ZPRODMASDataForIdoc"/> class
        /// </summary>
        public ZPRODMASDataForIdoc()
        {
            // The constructor fills all five IDoc fields, so only the values a caller overrides
            // differ from these. ToleranceSign defaults to an empty string, not null. CreatedOn
            // defaults to construction time.
            this.CreatedOn = DateTime.UtcNow;
            this.SAPFacility = "8600";
            this.SAPArea = "18000";
            this.ValidationType = "PROD";
            this.Tolerance = "50.0";
            this.ToleranceSign = string.Empty;
        }
    }
}
