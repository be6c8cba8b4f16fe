/*
 * Builds a BATMAS03 IDoc from its schema and template, then overwrites every BATCH and MATERIAL
 * field in any segment with the given values.
 */
namespace TestScenarios.Integration.CustomIDoc
{
    public class BATMAS03CustomIdoc : CustomIDoc
    {
        public BATMAS03CustomIdoc(BATMASDataForIdoc options)
        {
            options = options ?? new BATMASDataForIdoc();

            this.InternalConstructor(options, IDocSchemas.BATMAS03, IDocTemplates.BATMAS03);

            // Null or empty values keep the template's own field values.
            if (!string.IsNullOrEmpty(options.BatchNumber))
            {
                this.SetSegmentFieldValue("BATCH", options.BatchNumber);
            }

            if(!string.IsNullOrEmpty(options.Product))
            {
                this.SetSegmentFieldValue("MATERIAL", options.Product);
            }
        }
    }
}
