using ERPConnect.Idocs;

using System;

namespace TestScenarios.Integration
{
    /// <summary>
    /// Defines the members of the object that controls and provides the IDoc Message class generation and structure definition
    /// </summary>
    public interface ICustomIDocData
    {
        /// <summary>
        /// Gets the IDoc type, the same as the type of the ERPConnect IDoc Message <see cref="Idoc.IDOCTYP"/>
        /// </summary>
        IDocType IdocType { get; }

        /// <summary>
        /// Gets or sets the Date and time of the IDoc creation
        /// </summary>
        DateTime? CreatedOn { get; set; }

        /// <summary>
        /// Gets or sets the document number for the IDoc 
        /// </summary>
        string DocNumber { get; set; }
    }
}
