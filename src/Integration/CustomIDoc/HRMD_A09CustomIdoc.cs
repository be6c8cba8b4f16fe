/*
 * Builds an HRMD_A09 IDoc, then swaps the employee name and cost center into ENAME and KOSTL
 * fields that still hold their template values.
 */
namespace TestScenarios.Integration.CustomIDoc
{
    public class HRMD_A09CustomIdoc : CustomIDoc
    {
        public HRMD_A09CustomIdoc(HRMD_A09DataForIdoc options = null)
        {
            this.InternalConstructor(options ?? new HRMD_A09DataForIdoc(), IDocSchemas.HRMD_A09, IDocTemplates.HRMD_A09);

            if (options != null)
            {
                if (!string.IsNullOrEmpty(options.EmployeeName))
                {
                    // Only ENAME fields whose value is exactly DEFAULT_NAME change; others keep
                    // their value.
                    this.SetSegmentFieldValue("ENAME", options.EmployeeName, replaceFrom: "DEFAULT_NAME");
                }

                if (!string.IsNullOrEmpty(options.CostCenter))
                {
                    this.SetSegmentFieldValue("KOSTL", options.CostCenter, replaceFrom: "18000");
                }
            }
        }
    }
}
