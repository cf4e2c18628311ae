/*
 * XmlSerializer-mapped model of the server configuration: RootObject holds an ObdelixSrvImp, whose
 * list of Config profiles each carry general, jobs, log and processes settings as attributes.
 * Config.Clone derives a new profile from an existing one, giving it its own id and port. The
 * lookup methods on ObdelixSrvImp pick the last profile with a given id. When that profile's value
 * is null or empty, they fall back to the profile whose id is "DEFAULT".
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace evtarix.SharedToolsNet
{
    public class ObdelixEditionServerConfigXml
    {
        public class Config
        {
            [XmlAttribute("cap")]
            public string Cap { get; set; }

            [XmlElement("general")]
            public General General { get; set; }

            [XmlAttribute("id")]
            public string Id { get; set; }

            [XmlElement("jobs")]
            public Jobs Jobs { get; set; }

            [XmlElement("log")]
            public Log Log { get; set; }

            [XmlElement("processes")]
            public Processes Processes { get; set; }

            /// <summary>
            /// Builds fresh General, Jobs, Log and Processes objects and copies each value across,
            /// so later edits to the clone's children leave the source untouched. The source must
            /// have all four children set, or the first null one throws NullReferenceException.
            /// </summary>
            public Config Clone(String newProfileId, int port)
            {
                // ObdelixSolPrf is set to the new id as well, so the clone points at its own solution
                // profile rather than the source's.
                Config o = new Config
                {
                    Cap = this.Cap,
                    General = new General { ObdelixSolPrf = newProfileId },
                    Id = newProfileId
                };
                o.General.Description = this.General.Description;
                o.General.Hostname = this.General.Hostname;
                o.General.InstallPath = this.General.InstallPath;
                o.General.Lang = this.General.Lang;
                o.General.Log = this.General.Log;
                // Port is kept as text in the XML, so the number is converted (8085 becomes
                // "8085"); every other value is copied as is.
                o.General.Port = port.ToString();
                o.General.PrefixName = this.General.PrefixName;
                o.General.PrefixTitle = this.General.PrefixTitle;
                o.General.Pwd = this.General.Pwd;
                o.General.Restartrpts = this.General.Restartrpts;
                o.General.User = this.General.User;
                o.Jobs = new Jobs();
                o.Jobs.Max = this.Jobs.Max;
                o.Jobs.Purgetime = this.Jobs.Purgetime;
                o.Jobs.Vpalloc = this.Jobs.Vpalloc;
                o.Log = new Log();
                o.Log.Number = this.Log.Number;
                o.Log.Size = this.Log.Size;
                o.Processes = new Processes();
                o.Processes.Killtime = this.Processes.Killtime;
                o.Processes.Max = this.Processes.Max;
                o.Processes.Maxjobsbyprocess = this.Processes.Maxjobsbyprocess;
                o.Processes.Min = this.Processes.Min;
                return o;
            }
        }

        /// <summary>
        /// Holds the parsed server configuration; ObdelixSrvImp starts non-null, so callers can read it
        /// before anything is loaded.
        /// </summary>
        public class RootObject
        {
            public ObdelixSrvImp ObdelixSrvImp { get; set; } = new ObdelixSrvImp();
        }
        /// <summary>
        /// Attributes of the general element. Log and Restartrpts are ints, so an absent attribute
        /// leaves 0 and a non-numeric one makes deserialization fail.
        /// </summary>
        public class General
        {
            [XmlAttribute("ObdelixSolPrf")]
            public String ObdelixSolPrf { get; set; }

            [XmlAttribute("lang")]
            public String Lang { get; set; }

            [XmlAttribute("log")]
            public int Log { get; set; }

            [XmlAttribute("port")]
            public String Port { get; set; }

            [XmlAttribute("restartrpts")]
            public int Restartrpts { get; set; }

            [XmlAttribute("prefixname")]
            public String PrefixName { get; set; }

            [XmlAttribute("prefixtitle")]
            public String PrefixTitle { get; set; }

            [XmlAttribute("description")]
            public String Description { get; set; }

            [XmlAttribute("user")]
            public String User { get; set; }

            [XmlAttribute("pwd")]
            public String Pwd { get; set; }

            [XmlAttribute("hostname")]
            public String Hostname { get; set; }

            [XmlAttribute("installPath")]
            public String InstallPath { get; set; }
        }

        public class ObdelixSrvImp
        {
            [XmlElement("config")]
            public List<Config> Config { get; set; }

            /// <summary>
            /// FindLast means a later duplicate id wins; an unknown id yields null and .General
            /// throws, and the DEFAULT profile must exist once the fallback is reached. Only null
            /// is replaced by defaultValue: profile "" with DEFAULT null returns defaultValue, but
            /// profile "" with DEFAULT "" returns "".
            /// </summary>
            public string GetPrefixTitle(String profileId, String defaultValue)
            {
                var profileGeneral = Config.FindLast(p => p.Id == profileId).General;
                string result = profileGeneral.PrefixTitle;
                if (string.IsNullOrEmpty(result))
                {
                    var defaultGeneral = Config.FindLast(p => p.Id == "DEFAULT").General;
                    result = defaultGeneral.PrefixTitle ?? defaultValue;
                }
                return result;
            }

            /// <summary>
            /// Same resolution as GetPrefixTitle, applied to PrefixName.
            /// </summary>
            public string GetPrefixName(String profileId, String defaultValue)
            {
                var profileGeneral = Config.FindLast(p => p.Id == profileId).General;
                string result = profileGeneral.PrefixName;
                if (string.IsNullOrEmpty(result))
                {
                    var defaultGeneral = Config.FindLast(p => p.Id == "DEFAULT").General;
                    result = defaultGeneral.PrefixName ?? defaultValue;
                }
                return result;
            }

            /// <summary>
            /// Same resolution, except that a null DEFAULT description falls back to an empty
            /// string, so a returned result is never null.
            /// </summary>
            public String GetDescription(String profileId)
            {
                var profileGeneral = Config.FindLast(p => p.Id == profileId).General;
                string result = profileGeneral.Description;
                if (string.IsNullOrEmpty(result))
                {
                    var defaultGeneral = Config.FindLast(p => p.Id == "DEFAULT").General;
                    result = defaultGeneral.Description ?? string.Empty;
                }
                return result;
            }
        }

        /// <summary>
        /// Jobs, Log and Processes hold only int attributes; any attribute absent from the XML
        /// stays 0.
        /// </summary>
        public class Jobs
        {
            [XmlAttribute("max")]
            public int Max { get; set; }

            [XmlAttribute("purgetime")]
            public int Purgetime { get; set; }

            [XmlAttribute("vpalloc")]
            public int Vpalloc { get; set; }
        }

        public class Log
        {
            [XmlAttribute("number")]
            public int Number { get; set; }

            [XmlAttribute("size")]
            public int Size { get; set; }
        }

        public class Processes
        {
            [XmlAttribute("killtime")]
            public int Killtime { get; set; }

            [XmlAttribute("max")]
            public int Max { get; set; }

            [XmlAttribute("min")]
            public int Min { get; set; }

            [XmlAttribute("maxjobsbyprocess")]
            public int Maxjobsbyprocess { get; set; }
        }
    }
}
