/*
 * Builds a ZPROD01 IDoc from schema and template, then writes the product name into each ZMATNR
 * field in any segment.
 */
namespace TestScenarios.Integration.CustomIDoc
{
    public class ZPROD01IdocCustomIdoc : CustomIDoc
    {
        public ZPROD01IdocCustomIdoc(ZPROD01DataForIdoc options)
        {
            options = options ?? new ZPROD01DataForIdoc();

            this.InternalConstructor(options, IDocSchemas.ZPROD01, IDocTemplates.ZPROD01);
           
            // Null or empty keeps the template value.
            if(!string.IsNullOrEmpty(options.ProductName))
            {
                this.SetSegmentFieldValue("ZMATNR", options.ProductName);
            }
        }
    }
}
