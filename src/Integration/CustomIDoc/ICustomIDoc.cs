using ERPConnect.Idocs;
using System.Linq;

namespace TestScenarios.Integration.CustomIDoc
{
    /// <summary>
    /// Defines the members that extends a <see cref="Idoc"/> directly, allowing direct access to an IDoc configuration properties and structure.
    /// </summary>
    /// <remarks>
    /// Provides helper methods to get and set custom app server IDoc segment fields
    /// without explicit parsing from/to proper data types.
    /// </remarks>
    public interface ICustomIDoc
    {
        /// <summary>
        /// Gets the IDoc configuration and structure definition
        /// </summary>
        /// <remarks>Original object to which this members extend <see cref="Idoc"/></remarks>
        ICustomIDocData Configuration { get; }

        /// <summary>
        /// Get IDoc segment field value in the proper data type, as set by <see cref="ICustomIDocData"/>
        /// </summary>
        /// <param name="key">The simple Idoc field name, not the SAP field path</param>
        /// <param name="segment">The Idoc segment where the field is to be set, if completed will override the simple field name and if not found will throw an exception</param>
        /// <returns>Returns the current value of the segment field</returns>
        object GetFieldValue(string key, IdocSegment segment = null);

        /// <summary>
        /// Set the value for an IDoc segment and field
        /// </summary>
        /// <param name="segmentFieldName">Segment field simple name</param>
        /// <param name="segmentFieldValue">Value to set</param>
        /// <param name="segment">Optionally, explicitly set the segment name if one isn't directly inferred by the segment field name. Use <see cref="Idoc.Segments"/></param>
        /// <param name="replaceFrom">To replace string before setting the value.</param>
        /// <returns>True if the value is modified</returns>
        bool SetSegmentFieldValue(string segmentFieldName, string segmentFieldValue, IdocSegment segment = null, string replaceFrom = null);
    }
}
