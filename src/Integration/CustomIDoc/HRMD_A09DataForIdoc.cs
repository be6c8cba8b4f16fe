/*
 * Holds the input for an HRMD_A09 IDoc.
 */
namespace TestScenarios.Integration.CustomIDoc
{
    using System;

    public class HRMD_A09DataForIdoc : ICustomIDocData
    {
        public IDocType IdocType => IDocType.HRMD_A09;

        public DateTime? CreatedOn { get; set; }

        public string DocNumber { get; set; }

        public string EmployeeName { get; set; }

        public string CostCenter { get; set; }

        /// <summary>
        /// CreatedOn defaults to the current UTC time, so CREDAT and CRETIM reflect construction
        /// time unless overwritten.
        /// </summary>
        public HRMD_A09DataForIdoc()
        {
            this.CreatedOn = DateTime.UtcNow;
        }
    }
}
