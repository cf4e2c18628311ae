/*
 * Model of the ODBC configuration XML, also annotated for Json.NET: an adxodbc root lists dbms
 * entries, each naming drivers whose attributes element carries attr id/value pairs and an
 * optional coerce entry.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace evtarix.SharedToolsNet
{
    public class ObdelixOdbcConfigXml
    {
        /// <summary>
        /// IsReference makes Json.NET write $id and $ref, so a Dbm reached twice in one graph is
        /// written once and referenced afterwards.
        /// </summary>
        [Newtonsoft.Json.JsonObject(IsReference = true)]
        public class Dbm
        {
            [XmlElement("driver")]
            public List<Driver> Driver { get; set; }

            [XmlAttribute("id")]
            public String Id { get; set; }

            [XmlAttribute("cap")]
            public String Cap { get; set; }
        }

        [XmlRoot("adxodbc"), Newtonsoft.Json.JsonObject(IsReference = true, Id = "adxodbc")]
        public class Adxodbc
        {
            [XmlElement("dbms")]
            public List<Dbm> Dbms { get; set; }
        }


        public class RootObject
        {
            [XmlElement("adxodbc"), Newtonsoft.Json.JsonProperty]
            public Adxodbc Adxodbc { get; set; }
        }

        public class Driver
        {
            [XmlAttribute("id")]
            public String Id { get; set; }

            [XmlAttribute("wireprotocol")]
            public String Wireprotocol { get; set; }

            [XmlAttribute("wireprotocolmode")]
            public String Wireprotocolmode { get; set; }

            [XmlAttribute("substitution")]
            public String Substitution { get; set; }

            [XmlElement("attributes")]
            public Attributes Attributes { get; set; }

            /// <summary>
            /// With no XML attribute, XmlSerializer maps this as a child element named default; the
            /// @ lets the keyword serve as a name.
            /// </summary>
            public string @default { get; set; }
        }

        public class Attributes
        {
            [XmlElement("attr")]
            public List<Attr> Attr { get; set; }

            [XmlElement("coerce")]
            public Coerce Coerce { get; set; }
        }

        public class Coerce
        {
            /// <summary>
            /// Unattributed, so XmlSerializer reads it from a child element named Attr, keeping the
            /// property's capitalisation.
            /// </summary>
            public Attr Attr { get; set; }
        }

        public class Attr
        {
            [XmlAttribute("id")]
            public String Id { get; set; }

            [XmlAttribute("value")]
            public String Value { get; set; }
        }
    }
}
