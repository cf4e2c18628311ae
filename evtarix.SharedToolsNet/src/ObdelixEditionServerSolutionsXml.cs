/*
 * XmlSerializer-mapped model of the solutions file: RootObject wraps a lornetro element that lists
 * profiles. Each profile groups solutions, and each solution carries an optional adxcnx
 * connection, odbc settings and a list of apps. Lists and holder objects start as empty instances,
 * so a new tree can be filled or walked without null checks. Adxcnx and Odbc stay null until they
 * are set or read from XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace evtarix.SharedToolsNet
{
    public class ObdelixEditionServerSolutionsXml
    {
        /// <summary>
        /// XmlType names the type for serialization; the element name itself comes from the
        /// XmlElement on RootObject.Lornetro.
        /// </summary>
        [XmlType("lornetro")]
        public class Lornetro
        {
            [XmlElement("profile")]
            public List<Profile> Profile { get; set; } = new List<Profile>();
        }

        public class RootObject
        {
            [XmlElement("lornetro")]
            public Lornetro Lornetro { get; set; } = new Lornetro();
        }

        public class Profile
        {
            /// <summary>
            /// Shallow copy: only the id changes. The clone shares this profile's Grpsols instance,
            /// so adding or removing a sol through either profile shows in both.
            /// </summary>
            public Profile Clone(String newProfileId)
            {
                return new Profile { Id = newProfileId, Grpsols = this.Grpsols };
            }

            [XmlAttribute("id")]
            public String Id { get; set; }

            [XmlElement("grpsols")]
            public Grpsols Grpsols { get; set; } = new Grpsols();
        }

        public class Grpsols
        {
            [XmlElement("sol")]
            public List<Sol> Sol { get; set; } = new List<Sol>();
        }

        public class Sol
        {
            /// <summary>
            /// Unlike the collection holders, Adxcnx and Odbc have no initializer and are null when
            /// their elements are absent.
            /// </summary>
            [XmlElement("adxcnx")]
            public Adxcnx Adxcnx { get; set; }

            [XmlAttribute("id")]
            public String Id { get; set; }

            [XmlAttribute("cap")]
            public String Cap { get; set; }

            [XmlAttribute("multimain")]
            public String Multimain { get; set; }

            [XmlElement("odbc")]
            public Odbc Odbc { get; set; }

            [XmlElement("grpapps")]
            public Grpapps Grpapps { get; set; } = new Grpapps();
        }

        public class Grpapps
        {
            [XmlElement("app")]
            public List<App> App { get; set; } = new List<App>();
        }

        public class Odbc
        {
            [XmlAttribute("base")]
            public String Base { get; set; }

            /// <summary>
            /// Db is the only int attribute here, so a non-numeric value makes deserialization
            /// fail, while the ports stay strings.
            /// </summary>
            [XmlAttribute("db")]
            public int Db { get; set; }

            [XmlAttribute("driver")]
            public String Driver { get; set; }

            [XmlAttribute("host")]
            public String Host { get; set; }

            [XmlAttribute("hostnamepublic")]
            public String Hostnamepublic { get; set; }

            [XmlAttribute("id")]
            public String Id { get; set; }

            [XmlAttribute("instance")]
            public String Instance { get; set; }

            [XmlAttribute("port")]
            public String Port { get; set; }

            [XmlAttribute("portpublic")]
            public String PortPublic { get; set; }

            [XmlAttribute("internalhost")]
            public String Internalhost { get; set; }
        }

        public class Adxcnx
        {
            [XmlAttribute("host")]
            public String Host { get; set; }

            [XmlAttribute("port")]
            public String Port { get; set; }

            [XmlAttribute("psswd")]
            public String Psswd { get; set; }

            [XmlAttribute("usr")]
            public String Usr { get; set; }
        }

        public class App
        {
            [XmlAttribute("id")]
            public String Id { get; set; }

            [XmlAttribute("folder")]
            public String Folder { get; set; }

            [XmlAttribute("host")]
            public String Host { get; set; }

            [XmlAttribute("port")]
            public String Port { get; set; }

            [XmlAttribute("type")]
            public String Type { get; set; }
        }
    }
}
