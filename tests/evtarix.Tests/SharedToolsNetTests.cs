/*
 * Reads the shared tools' XML configuration classes from inline XML through XmlSerializer, and
 * checks their fallbacks and clones, plus the registry helpers of Common. The registry test
 * creates keys under HKLM, deletes the whole subtree afterwards, and then checks that the helpers
 * give null once the keys are gone. The ODBC test checks that the JSON root keeps object
 * references, so a repeated entry is written as a $ref.
 */
using System.IO;
using System.Xml.Serialization;
using evtarix.SharedToolsNet;
using Microsoft.Win32;
using Newtonsoft.Json;
using Xunit;
using Config = evtarix.SharedToolsNet.ObdelixEditionServerConfigXml;
using Solutions = evtarix.SharedToolsNet.ObdelixEditionServerSolutionsXml;
using Odbc = evtarix.SharedToolsNet.ObdelixOdbcConfigXml;

namespace evtarix.Tests
{
    public class SharedToolsNetTests
    {
        /// <summary>
        /// Deserializes T straight from a string, so each test's XML can sit inline.
        /// </summary>
        private static T Read<T>(string aXml) => (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(aXml));

        [Fact]
        public void Registry_GivesThePrintServerPathAndReportValues()
        {
            const string root = @"SOFTWARE\Lornetro\SRVIMP\0,1,5,0";
            try
            {
                // The helpers read these keys; the test creates them itself instead of relying on
                // an installed server.
                using (RegistryKey general = Registry.LocalMachine.CreateSubKey(root + @"\GENERAL")) general.SetValue("Path", "/opt/srvimp");
                using (RegistryKey report = Registry.LocalMachine.CreateSubKey(root + @"\REPORT")) report.SetValue("Module", "ON");
                Assert.Equal("/opt/srvimp", Common.GetPrintServerInstallPath());
                Assert.Equal("ON", Common.GetReportValue("Module"));
                Assert.Null(Common.GetReportValue("Missing"));
            }
            finally
            {
                // Deletes the parent of both keys; false means no exception if the tree is already
                // gone.
                Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Lornetro", false);
            }
            // With the keys deleted, both helpers give null rather than throwing.
            Assert.Null(Common.GetPrintServerInstallPath());
            Assert.Null(Common.GetReportValue("Module"));
        }

        [Fact]
        public void EditionServerConfig_ReadsProfilesFallsBackToDefaultAndClones()
        {
            var server = Read<Config.ObdelixSrvImp>(@"<ObdelixSrvImp>
  <config id='DEFAULT' cap='c'><general prefixtitle='Default title' description='Default text' port='1890' lang='ENG'/>
    <jobs max='5'/><log number='3'/><processes max='4' min='1'/></config>
  <config id='P1'><general prefixtitle='' prefixname='P1-' port='1891'/><jobs/><log/><processes/></config>
</ObdelixSrvImp>");
            // P1's empty prefixtitle counts as unset, so the DEFAULT profile's title is used.
            Assert.Equal("Default title", server.GetPrefixTitle("P1", "none"));
            Assert.Equal("P1-", server.GetPrefixName("P1", "none"));
            // DEFAULT has no prefixname, so the caller's fallback comes back.
            Assert.Equal("none", server.GetPrefixName("DEFAULT", "none"));
            Assert.Equal("Default text", server.GetDescription("P1"));

            Config.Config source = server.Config[0];
            // The clone takes the new id and port, the solution profile name takes the id too, and
            // lang and cap are copied.
            Config.Config clone = source.Clone("P2", 1900);
            Assert.Equal(new[] { "P2", "P2", "1900", "ENG", "c" }, new[] { clone.Id, clone.General.ObdelixSolPrf, clone.General.Port, clone.General.Lang, clone.Cap });
            Assert.Equal(5, clone.Jobs.Max);
            clone.Jobs.Max = 9;
            // Jobs are copied, not shared: changing the clone's max leaves the source at 5.
            Assert.Equal(5, source.Jobs.Max);
        }

        [Fact]
        public void Solutions_ReadProfilesAndCloneSharesTheSolutions()
        {
            var solutions = Read<Solutions.Lornetro>(@"<lornetro><profile id='P1'><grpsols>
  <sol id='S1' cap='Sales'><odbc db='2' host='dbhost'/><adxcnx usr='admin'/><grpapps><app id='A1' port='8124'/></grpapps></sol>
</grpsols></profile></lornetro>");
            Solutions.Sol sol = solutions.Profile[0].Grpsols.Sol[0];
            Assert.Equal(2, sol.Odbc.Db);
            Assert.Equal("admin", sol.Adxcnx.Usr);
            Assert.Equal("8124", sol.Grpapps.App[0].Port);

            Solutions.Profile clone = solutions.Profile[0].Clone("P2");
            Assert.Equal("P2", clone.Id);
            // A profile clone shares the same solutions object rather than copying it.
            Assert.Same(solutions.Profile[0].Grpsols, clone.Grpsols);
        }

        [Fact]
        public void OdbcConfig_ReadsXmlAndWritesJsonWithReferenceIds()
        {
            var odbc = Read<Odbc.Adxodbc>(@"<adxodbc><dbms id='ORA' cap='Oracle'><driver id='D1' wireprotocol='tcp'>
  <attributes><attr id='A' value='1'/></attributes><default>yes</default></driver></dbms></adxodbc>");
            Odbc.Driver driver = odbc.Dbms[0].Driver[0];
            Assert.Equal("tcp", driver.Wireprotocol);
            Assert.Equal("1", driver.Attributes.Attr[0].Value);
            // The member is written @default because default is a C# keyword.
            Assert.Equal("yes", driver.@default);

            // Adding the same dbms object twice makes the serializer write the second one as a
            // reference to $id 2.
            odbc.Dbms.Add(odbc.Dbms[0]);
            string json = JsonConvert.SerializeObject(new Odbc.RootObject { Adxodbc = odbc });
            Assert.StartsWith("{\"Adxodbc\":{\"$id\":\"1\",\"Dbms\":[{\"$id\":\"2\",", json);
            Assert.EndsWith(",{\"$ref\":\"2\"}]}}", json);
        }
    }
}
