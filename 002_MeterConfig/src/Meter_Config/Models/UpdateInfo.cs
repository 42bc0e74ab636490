/*
 * Maps an update description to an XML document rooted at UpdateInfo, holding version, description
 * and archive link as child elements.
 */
using System;
using System.Xml.Serialization;

namespace UpdateLibrary
{
    [Serializable]
    [XmlRoot("UpdateInfo")]
    public class UpdateInfo
    {
        [XmlElement("LastVersion")]
        public string LastVersion { get; set; }
        [XmlElement("Description")]
        public string Description { get; set; }
        [XmlElement("ZipLink")]
        public string ZipLink { get; set; }
    }
}
