/*
 * Builds a LOIWCS03 IDoc from schema and template, setting only its number and creation date and
 * time.
 */
namespace TestScenarios.Integration.CustomIDoc
{
    public class LOIWCS03CustomIdoc : CustomIDoc
    {
        public LOIWCS03CustomIdoc(LOIWCS03DataForIdoc options)
        {
            options = options ?? new LOIWCS03DataForIdoc();

            this.InternalConstructor(options, IDocSchemas.LOIWCS03, IDocTemplates.LOIWCS03);
        }
    }
}
