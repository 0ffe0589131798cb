using System;
using System.Xml.Serialization;

namespace MelroVel.Diagnostic.Test
{
    /// <summary>
    /// XmlSerializer needs the public parameterless constructor and public fields, not this
    /// attribute.
    /// </summary>
    [Serializable]
    public class DiagnosticUserDescription
    {
        /* TextDescription can be plain text or mark-up containing line-breaks and text formatting */
        public string DiagnosticText;

        /* Constructor to assign all fields */
        public DiagnosticUserDescription(string TextDescription)
        {
            DiagnosticText = TextDescription;

        }


        /* Empty Constructor for (de)serialize */
        public DiagnosticUserDescription() { } // Required by XML serializer
    }

    /* Auxillary class for loading/storing customer relevant description to/from config-file = Collection of above type */
    [Serializable]
    public class ConfigurableUserDescription
    {
        /// <summary>
        /// Matched against registered IDs when importing.
        /// </summary>
        public int DiagnosticID;
        /// <summary>
        /// Null is serialized as an absent element.
        /// </summary>
        public DiagnosticUserDescription Description;

        /* Empty Constructor for (de)serialize */
        public ConfigurableUserDescription() { } // Required by XML serializer

        /* Construct from existing diagnostic and User-Description */
        public ConfigurableUserDescription(int diagnosticID, DiagnosticUserDescription userDescription)
        {
            DiagnosticID = diagnosticID;
            Description = userDescription;
        }
    }
}
