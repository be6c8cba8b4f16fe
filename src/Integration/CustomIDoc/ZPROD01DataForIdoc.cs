/*
 * Holds the input for a ZPROD01 IDoc; ProductName, when set, fills every ZMATNR field.
 */
using System;

namespace TestScenarios.Integration.CustomIDoc
{
    public class ZPROD01DataForIdoc : ICustomIDocData
    {
        public IDocType IdocType => IDocType.ZPROD01;

        public DateTime? CreatedOn { get; set; }

        public string DocNumber { get; set; }

        public string ProductName { get; set; }
    }
}
