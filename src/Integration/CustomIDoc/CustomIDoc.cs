namespace TestScenarios.Integration.CustomIDoc
{
    using System;
    using System.IO;
    using System.Text;
    using ERPConnect.Idocs;

    /// <summary>
    /// Base for the test IDocs. Subclasses call the parameterless constructor and then
    /// InternalConstructor, so they can replace null options before the IDoc is loaded.
    /// </summary>
    public abstract class CustomIDoc : Idoc, ICustomIDoc
    {
        #region Internal Constructor

        protected void InternalConstructor(ICustomIDocData configuration, string schema, string template)
        {
            // Configuration is stored first because SetIDocNumber reads it and writes a generated
            // DocNumber back into the caller's data object.
            this.Configuration = configuration;
            this.schema = schema;
            this.template = template;

            // The schema is loaded before the template data. The number and the creation stamp are
            // written last, so they take precedence over values the template may hold.
            this.LoadIdocSchema(new StringReader(schema));
            this.LoadXMLData(new StringReader(template));

            this.SetIDocNumber();
            this.SetIdocCreationDateAndTime();
        }

        #endregion Internal Constructor
        #region Public Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomIDoc"/> class
        /// </summary>
        public CustomIDoc()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomIDoc"/> class
        /// </summary>
        /// <param name="configuration">The configuration to setup the base idoc</param>
        /// <param name="schema">The schema to load the idoc</param>
        /// <param name="template">The template to load the idoc</param>
        public CustomIDoc(ICustomIDocData configuration, string schema, string template)
        {
            this.InternalConstructor(configuration, schema, template);
        }

        #endregion Public Constructor

        #region Public Properties

        /// <summary>
        /// Gets the configuration for this idoc.
        /// </summary>
        public ICustomIDocData Configuration { get; internal set; }

        #endregion Public Properties

        #region Internal Constants

        /// <summary>
        /// For example, string.Format(xmlNodeSnippet, "X", "1") gives "&lt;X&gt;1&lt;/X&gt;".
        /// </summary>
        internal const string xmlNodeSnippet = "<{0}>{1}</{0}>";

        #endregion Internal Constants

        #region Internal Fields

        internal string schema;

        internal string template;

        #endregion Internal Fields

        #region Public Methods

        /// <summary>
        /// Get a field value given a key. If a segment is not provided will run through all segments to find a match.
        /// </summary>
        /// <param name="key">The field key</param>
        /// <param name="segment">The segment to limit search</param>
        /// <returns></returns>
        public virtual object GetFieldValue(string key, IdocSegment segment = null)
        {
            object result = null;

            if (!string.IsNullOrEmpty(key))
            {
                if (segment == null)
                {
                    if (this.Segments != null)
                    {
                        foreach (IdocSegment s in this.Segments)
                        {
                            result = GetFieldValue(key, s);

                            if (result != null)
                                break;
                        }
                    }
                }
                else
                {
                    if (segment.Fields != null)
                    {
                        foreach (IdocSegmentField f in segment.Fields)
                            if (f.FieldName.Equals(key))
                            {
                                result = f.FieldValue;
                                break;
                            }

                        if (segment.HasChildren && result == null)
                        {
                            foreach (IdocSegment s in segment.ChildSegments)
                            {
                                result = GetFieldValue(key, s);

                                if (result != null)
                                    break;
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Sets the idoc segment field.
        /// </summary>
        /// <param name="segmentFieldName">Name of the segment field.</param>
        /// <param name="segmentFieldValue">The segment field value.</param>
        /// <param name="segment">The segment to search for, if none passed it will run through all segments.</param>
        /// <param name="replaceFrom">The replace from.</param>
        /// <returns></returns>
        public virtual bool SetSegmentFieldValue(string segmentFieldName, string segmentFieldValue, IdocSegment segment = null, string replaceFrom = null)
        {
            bool modified = false;
            if (segment == null)
            {
                if (this.Segments != null)
                {
                    foreach (IdocSegment s in this.Segments)
                        modified |= this.SetSegmentFieldValue(segmentFieldName, segmentFieldValue, s, replaceFrom);
                }
            }
            else
            {
                if (segment.Fields != null)
                {
                    foreach (IdocSegmentField f in segment.Fields)
                        if (f.FieldName.Equals(segmentFieldName) && (replaceFrom == null || replaceFrom == (f.FieldValue ?? string.Empty).ToString()))
                        {
                            f.FieldValue = segmentFieldValue;
                            modified = true;
                        }
                }

                if (segment.HasChildren)
                {
                    foreach (IdocSegment s in segment.ChildSegments)
                        modified |= this.SetSegmentFieldValue(segmentFieldName, segmentFieldValue, s, replaceFrom);
                }
            }

            return modified;
        }

        /// <summary>
        /// Get the first segment within the idoc that contains a specific field and is named correctly.
        /// </summary>
        /// <param name="segmentName">Name of the segment.</param>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="fieldValue">The field value.</param>
        /// <param name="segment">The segment.</param>
        /// <returns></returns>
        public virtual IdocSegment GetSegmentWithFieldValue(string segmentName, string fieldName, string fieldValue, IdocSegment segment = null)
        {
            if (segment == null)
            {
                if (this.Segments != null)
                {
                    foreach (IdocSegment s in this.Segments)
                    {
                        IdocSegment result = this.GetSegmentWithFieldValue(segmentName, fieldName, fieldValue, s);

                        if (result != null)
                            return result;
                    }
                }
            }
            else
            {
                if (segment.SegmentName.Equals(segmentName))
                {
                    if (segment.Fields != null)
                    {
                        foreach (IdocSegmentField f in segment.Fields)
                        {
                            if (f.FieldName.Equals(fieldName) && f.FieldValue.Equals(fieldValue))
                                return segment;
                        }
                    }
                }

                if (segment.HasChildren)
                {
                    foreach (IdocSegment s in segment.ChildSegments)
                    {
                        IdocSegment result = this.GetSegmentWithFieldValue(segmentName, fieldName, fieldValue, s);

                        if (result != null)
                            return result;
                    }
                }
            }

            return null;
        }

        #endregion Public Methods

        #region Internal Methods

        internal virtual void SetIDocNumber()
        {
            // "yyMMddHHmmssfff" gives 15 digits, so PadLeft adds one leading zero to reach 16. Two
            // IDocs built in the same millisecond get the same number.
            if (string.IsNullOrWhiteSpace(this.Configuration.DocNumber))
                this.Configuration.DocNumber = DateTime.UtcNow.ToString("yyMMddHHmmssfff").PadLeft(16, '0');
            this.DOCNUM = this.Configuration.DocNumber;
        }

        internal virtual void SetIdocCreationDateAndTime()
        {
            // An unset CreatedOn becomes DateTime.MinValue, which gives CREDAT "00010101" and
            // CRETIM "000000".
            var createdOn = this.Configuration.CreatedOn.GetValueOrDefault();
            this.CREDAT = createdOn.ToString("yyyyMMdd");
            this.CRETIM = createdOn.ToString("HHmmss");
        }

        #endregion Internal Methods
    }

    public static class IdocExtensionMethods
    {
        /// <summary>
        /// Returns the IDoc serialised as XML text. This is the body that goes into the integration
        /// message.
        /// </summary>
        public static string GetIdocBody(this ERPConnect.Idocs.Idoc idoc)
        {
            var sb = new StringBuilder();

            TextWriter writer = new StringWriter(sb);
            idoc.SaveXMLData(writer);

            return sb.ToString();
        }
    }
}
