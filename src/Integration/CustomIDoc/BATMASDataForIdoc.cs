/*
 * Holds the input for a BATMAS03 IDoc.
 */
namespace TestScenarios.Integration.CustomIDoc
{
    using System;
    public class BATMASDataForIdoc : ICustomIDocData
    {
        public IDocType IdocType => IDocType.BATMAS03;

        /// <summary>
        /// Left null, CREDAT becomes 00010101 and CRETIM 000000.
        /// </summary>
        public DateTime? CreatedOn { get; set; }

        public string DocNumber { get; set; }

        public string BatchNumber { get; set; }

        public string Product { get; set; }
    }
}
