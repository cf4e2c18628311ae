/*
 * Exercises the evtarix.CommonTools library: the trace file writer, messages read from language
 * files with their fallbacks, the in-memory log, coded exceptions, the exception message
 * enumerator and the string and configuration helpers. Each test builds its own objects, mostly
 * through Tools, which pairs a fresh cObdelixTrace with a language code. Messages are read from
 * lan/Tools_<language>.xml under the test's base directory. Traces go to temporary files, which
 * are read back and checked line by line.
 */
using System;
using System.IO;
using System.Linq;
using evtarix.CommonTools;
using Xunit;

// The libraries keep static state (text objects, tray cache, registry): the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace evtarix.Tests
{
    public class CommonToolsTests
    {
        // Enum type and member names form the message ids, e.g. BaseException_eError_ExceptionType.
        private enum eError { ExceptionType, ExceptionMessage, Missing }

        /// <summary>
        /// Every call gives a new tools object with its own cObdelixTrace, which is never opened;
        /// the language is ENG unless another code is passed, as the DEU fallback check does.
        /// </summary>
        private static cObdelixCommonTools Tools(string aLanguage = "ENG") => new cObdelixCommonTools(new cObdelixTrace(), aLanguage);

        [Fact]
        public void Trace_WritesLevelledPrefixedIndentedLinesAndExceptions()
        {
            // GetTempFileName creates the file, so Open writes into an existing empty file, which
            // the test leaves in the temp folder.
            string file = Path.GetTempFileName();
            var trace = new cObdelixTrace();
            // Level eWarning lets steps, warnings and exceptions through but not the info line of
            // WriteMsg, as the asserts below check.
            Assert.True(trace.Open(MsgLevelEnum.eWarning, file));
            trace.Write(MsgLevelEnum.eStep, "step");
            trace.Indent();
            trace.Write(MsgLevelEnum.eWarning, "warning");
            trace.UnIndent();
            // One more UnIndent than Indent: the test expects no error from it.
            trace.UnIndent();
            trace.WriteMsg("info is above the level");
            trace.WriteException(new Exception("outer", new InvalidOperationException("inner")));
            trace.Close();

            string[] lines = File.ReadAllLines(file);
            // The expected lines fix the exact prefix of each level: '--> ' for the step, and five
            // spaces and '*   ' for the warning.
            Assert.Equal("--> step", lines[0]);
            Assert.Equal("     *   warning", lines[1]);
            Assert.DoesNotContain(lines, l => l.Contains("info is above"));
            // WriteException writes the outer type and, further in, the inner exception's type and
            // message.
            Assert.Contains("     *** Exception type:System.Exception", lines);
            Assert.Contains("          *** InnerException: System.InvalidOperationException", lines);
            Assert.Contains("          *** inner", lines);
            Assert.False(trace.IsTraceActive);
        }

        [Fact]
        public void Messages_ComeFromTheLanguageFileWithParametersAndFallbacks()
        {
            IObdelixText text = Tools().TextObj;
            // The ENG text of this id puts its one parameter after 'Exception type: ', so
            // typeof(int).FullName gives 'System.Int32'.
            Assert.Equal("Exception type: System.Int32", text.GetTextByEnum("BaseException", eError.ExceptionType, typeof(int).FullName));
            text.AppendTextId = true;
            // With AppendTextId on, the id follows the text in brackets; it is switched off again
            // because the same TextObj answers the next calls.
            Assert.Equal("Exception type: x (BaseException_eError_ExceptionType)", text.GetTextByEnum("BaseException", eError.ExceptionType, "x"));
            text.AppendTextId = false;
            // An id that the file lacks gives a 'Text ID not found' line instead of an exception,
            // and GetTextRawByID reports the miss through its out flag.
            Assert.Equal("Text ID not found : BaseException_eError_Missing ( )", text.GetTextByEnum("BaseException", eError.Missing));
            text.GetTextRawByID("BaseException", "eError", "Missing", out bool found);
            Assert.False(found);

            // No DEU file: the ENG file answers.
            Assert.Equal("Message: m", Tools("DEU").TextObj.GetTextByEnum("BaseException", eError.ExceptionMessage, "m"));
            // A DEU file without the id: the ENG file answers too.
            string lan = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            // The temporary folder gets a copy of the ENG file beside a DEU file with an empty
            // Messages root, so the lookup has to fall through to ENG.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lan", "Tools_ENG.xml"), Path.Combine(lan, "Tools_ENG.xml"));
            File.WriteAllText(Path.Combine(lan, "Tools_DEU.xml"), "<Messages />");
            Assert.Equal("Message: m", new cObdelixText("Tools_", "DEU", lan).GetTextByEnum("BaseException", eError.ExceptionMessage, "m"));
            // A missing folder throws DirectoryNotFoundException, and a folder without a file for
            // the prefix throws a plain Exception; Assert.Throws demands that exact type, not a
            // subclass.
            Assert.Throws<DirectoryNotFoundException>(() => new cObdelixText("Tools_", "ENG", "/no/such/folder"));
            Assert.Throws<Exception>(() => new cObdelixText("Missing_", "ENG", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "lan")));
        }

        [Fact]
        public void Log_KeepsLevelledLinesAndFormatsThem()
        {
            var log = new cObdelixLog();
            log.AddStep("s");
            log.AddWarning("w");
            log.AddError("e");
            log.AddMsg("m");
            // Every line, the first too, is preceded by a newline; the prefixes are '-->' for a
            // step, ' *  ' for a warning, '*** ' for an error and four spaces for info.
            Assert.Equal("\n-->s\n *  w\n*** e\n    m", log.ToString());
            Assert.Equal(new[] { MsgLevelEnum.eStep, MsgLevelEnum.eWarning, MsgLevelEnum.eError, MsgLevelEnum.eInfo }, log.AllMessages.Select(l => l.Level).ToArray());
            Assert.Equal("", new cObdelixLog().ToString());
        }

        [Fact]
        public void CodedException_CarriesCodeMessagesAndReachesTraceAndLog()
        {
            string file = Path.GetTempFileName();
            var trace = new cObdelixTrace();
            // The trace is open at level eError, and the lines of TraceException are still
            // expected to reach the file.
            trace.Open(MsgLevelEnum.eError, file);
            var tools = new cObdelixCommonTools(trace, "ENG");
            Exception inner;
            // Thrown and caught, not just constructed, so that the inner exception carries a stack
            // trace.
            try { throw new InvalidOperationException("inner cause"); } catch (Exception e) { inner = e; }

            BaseException coded = tools.GetBaseException("BaseException", eError.ExceptionMessage, inner, "boom");
            // IsCode matches the enum member or its name as a string, and another member of the
            // same enum does not match.
            Assert.True(coded.IsCode(eError.ExceptionMessage));
            Assert.True(coded.IsCode("ExceptionMessage"));
            Assert.False(coded.IsCode(eError.ExceptionType));
            // AllMessages holds the formatted coded message and then the inner exception's
            // message.
            Assert.Equal(new[] { "Message: boom", "inner cause" }, coded.AllMessages);

            var log = new cObdelixLog();
            coded.LogException(log, coded);
            // The Message line puts another 'Message: ' label before the coded text, which is
            // already 'Message: boom'; the inner messages come after an empty line, indented by
            // two spaces.
            Assert.Equal(new[] { "Exception type: evtarix.CommonTools.BaseException", "Exception code: ExceptionMessage", "Message: Message: boom", "All messages:", "", "  inner cause" },
                log.AllMessages.Select(l => l.Line));

            coded.TraceException();
            trace.Close();
            string traced = File.ReadAllText(file);
            Assert.Contains("Exception code: ExceptionMessage", traced);
            Assert.Contains("Inner exception:", traced);
            Assert.Contains("  Exception type: System.InvalidOperationException", traced);
            Assert.Contains("  Exception stack:", traced);
        }

        [Fact]
        public void EnumException_ListsEveryLineOfTheExceptionAndItsInnerOnes()
        {
            var tools = Tools();
            var lines = new System.Collections.Generic.List<string>();
            // Read with MoveNext and then CurrentMessage: the outer type and message come first,
            // then 'Inner exception:' and the inner lines indented by two spaces.
            iEnumExceptionMessage messages = tools.GetEnumMsgOfExceptions(tools, new Exception("outer", new ArgumentException("arg")));
            while (messages.MoveNext()) lines.Add(messages.CurrentMessage);
            Assert.Equal(new[] { "Exception type: System.Exception", "Message: outer", "Inner exception:", "  Exception type: System.ArgumentException", "  Message: arg" }, lines);
        }

        [Fact]
        public void Helpers_ConvertStringsAndReadTheConfiguration()
        {
            Assert.True(CommonHelper.IsBool("TRUE"));
            // 'TRUE' counts as a boolean and 'yes' does not; StringToBool gives false for 'yes'
            // instead of throwing.
            Assert.False(CommonHelper.IsBool("yes"));
            Assert.False(CommonHelper.StringToBool("yes"));
            Assert.True(CommonHelper.IsNumeric("-12"));
            // IsNumeric accepts signed whole numbers only, so '1.5' fails; StringToInt gives 0 for
            // text that is not a number.
            Assert.False(CommonHelper.IsNumeric("1.5"));
            Assert.Equal(42, CommonHelper.StringToInt("42"));
            Assert.Equal(0, CommonHelper.StringToInt("x"));

            // The value comes from the test assembly's configuration file; a key that the file
            // lacks throws InvalidOperationException.
            Assert.Equal("Comadc_V9.CaptureMgt", Tools().GetConfigurationFileValue("ComObdelixCaptureName", typeof(string)));
            Assert.Throws<InvalidOperationException>(() => Tools().GetConfigurationFileValue("Missing", typeof(string)));
        }
    }
}
