// Stand-in for the IDoc class library that ERPConnect.Idocs names: an IDoc, its segments and their fields, read and written as IDoc XML.
namespace ERPConnect.Idocs
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// An IDoc: its control record and its segments. Its schema (<c>&lt;IDOCSCHEMA IDOCTYP="..."&gt;</c> with nested
    /// <c>&lt;SEGMENT NAME="..."&gt;</c> elements, each with its <c>&lt;FIELD NAME="..."/&gt;</c> elements) gives the IDoc type and the
    /// segments and fields its data may hold; its data is the IDoc XML: the root named by the IDoc type, an <c>IDOC</c> element
    /// holding the control record <c>EDI_DC40</c> and then the segments, each an element with its fields and child segments.
    /// </summary>
    public class Idoc
    {
        /// <summary>
        /// The loaded schema.
        /// </summary>
        private XElement schema;

        /// <summary>Gets the IDoc type, given by the schema.</summary>
        public string IDOCTYP { get; private set; }

        /// <summary>Gets or sets the IDoc number.</summary>
        public string DOCNUM { get; set; }

        /// <summary>Gets or sets the creation date, as yyyyMMdd.</summary>
        public string CREDAT { get; set; }

        /// <summary>Gets or sets the creation time, as HHmmss.</summary>
        public string CRETIM { get; set; }

        /// <summary>Gets the top segments.</summary>
        public List<IdocSegment> Segments { get; } = new List<IdocSegment>();

        /// <summary>
        /// Loads the schema: the IDoc type and the segments and fields of its data.
        /// </summary>
        public void LoadIdocSchema(TextReader reader)
        {
            this.schema = XElement.Load(reader);
            this.IDOCTYP = (string)this.schema.Attribute("IDOCTYP");
        }

        /// <summary>
        /// Loads the control record and the segments from the IDoc XML; each segment gets the fields of the schema, those
        /// missing in the data empty. A segment or field that the schema does not hold is refused.
        /// </summary>
        public void LoadXMLData(TextReader reader)
        {
            if (this.schema == null)
            {
                throw new InvalidOperationException("No IDoc schema is loaded");
            }

            XElement idoc = XElement.Load(reader).Element("IDOC");
            XElement control = idoc.Element("EDI_DC40");
            this.DOCNUM = (string)control.Element("DOCNUM");
            this.CREDAT = (string)control.Element("CREDAT");
            this.CRETIM = (string)control.Element("CRETIM");
            this.Segments.Clear();
            this.Segments.AddRange(idoc.Elements().Where(e => e != control).Select(e => this.Segment(this.schema, e)));
        }

        /// <summary>
        /// Writes the control record and the segments as the IDoc XML that <see cref="LoadXMLData"/> reads.
        /// </summary>
        public void SaveXMLData(TextWriter writer)
        {
            XElement control = new XElement("EDI_DC40", new XAttribute("SEGMENT", "1"), new XElement("DOCNUM", this.DOCNUM), new XElement("IDOCTYP", this.IDOCTYP), new XElement("CREDAT", this.CREDAT), new XElement("CRETIM", this.CRETIM));
            writer.Write(new XElement(this.IDOCTYP, new XElement("IDOC", new XAttribute("BEGIN", "1"), control, this.Segments.Select(Element))).ToString());
        }

        /// <summary>
        /// The segment of a data element, as the schema of its parent defines it.
        /// </summary>
        private IdocSegment Segment(XElement parent, XElement data)
        {
            XElement definition = parent.Elements("SEGMENT").FirstOrDefault(s => (string)s.Attribute("NAME") == data.Name.LocalName);
            if (definition == null)
            {
                throw new InvalidDataException(string.Format("{0} is not a segment or field of {1} in the schema of {2}", data.Name.LocalName, (string)parent.Attribute("NAME"), this.IDOCTYP));
            }

            List<string> fields = definition.Elements("FIELD").Select(f => (string)f.Attribute("NAME")).ToList();
            IdocSegment segment = new IdocSegment { SegmentName = data.Name.LocalName };
            segment.Fields.AddRange(fields.Select(f => new IdocSegmentField { FieldName = f, FieldValue = (string)data.Element(f) ?? string.Empty }));
            segment.ChildSegments.AddRange(data.Elements().Where(e => !fields.Contains(e.Name.LocalName)).Select(e => this.Segment(definition, e)));
            return segment;
        }

        /// <summary>
        /// The data element of a segment.
        /// </summary>
        private static XElement Element(IdocSegment segment)
        {
            return new XElement(segment.SegmentName, new XAttribute("SEGMENT", "1"), segment.Fields.Select(f => new XElement(f.FieldName, f.FieldValue)), segment.ChildSegments.Select(Element));
        }
    }

    /// <summary>
    /// A segment of an IDoc: its fields and its child segments.
    /// </summary>
    public class IdocSegment
    {
        /// <summary>Gets or sets the segment name.</summary>
        public string SegmentName { get; set; }

        /// <summary>Gets the fields.</summary>
        public List<IdocSegmentField> Fields { get; } = new List<IdocSegmentField>();

        /// <summary>Gets the child segments.</summary>
        public List<IdocSegment> ChildSegments { get; } = new List<IdocSegment>();

        /// <summary>Gets whether it has child segments.</summary>
        public bool HasChildren
        {
            get { return this.ChildSegments.Count > 0; }
        }
    }

    /// <summary>
    /// A field of a segment.
    /// </summary>
    public class IdocSegmentField
    {
        /// <summary>Gets or sets the field name.</summary>
        public string FieldName { get; set; }

        /// <summary>Gets or sets the value.</summary>
        public string FieldValue { get; set; }
    }
}
