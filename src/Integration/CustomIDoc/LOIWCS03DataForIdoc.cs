/*
 * Holds the input for a LOIWCS03 IDoc; a null CreatedOn yields date 00010101.
 */
namespace TestScenarios.Integration.CustomIDoc
{
    using System;
    public class LOIWCS03DataForIdoc : ICustomIDocData
    {
        public IDocType IdocType => IDocType.LOIWCS03;

        public DateTime? CreatedOn { get; set; }

        public string DocNumber { get; set; }
    }
}
