/*
 * Runs the built console program as a separate dotnet process for each case and checks what it
 * prints or writes. The cases cover usage, the info line, a text argument, -IF with -OF, EBCDIC
 * input and error lines. Run requires exit code 0 even for errors, so each outcome is told apart
 * only by its text. The sample is read once into Sample, which ConversionTests also uses, and
 * Program.doConversion called in-process gives the expected page.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

namespace VDA4905_2HTML.Tests
{
    /// <summary>
    /// Each job runs the built program as its own process, as a user starts it.
    /// </summary>
    public class JobTests
    {
        private static readonly String SamplePath = Path.Combine(AppContext.BaseDirectory, "lieferabruf.vda");
        internal static readonly String Sample = File.ReadAllText(SamplePath);

        private static String Run(params String[] args)
        {
            // Standard output can only be redirected with shell execution off, and it must be
            // redirected for StandardOutput to be readable.
            var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            // ArgumentList passes each value as one argument, so the whole sample text, spaces
            // included, reaches the program as a single argument.
            psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "VDA4905_2HTML.dll"));
            foreach (String a in args)
                psi.ArgumentList.Add(a);
            using (Process p = Process.Start(psi))
            {
                // Reading all output before WaitForExit keeps a full output pipe from blocking the
                // child while the test waits for it to end.
                String output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                Assert.Equal(0, p.ExitCode);
                return output;
            }
        }

        private static String TempFile()
        {
            // A fresh GUID name gives each test its own path, which does not exist until something
            // writes it.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        }

        [Fact]
        public void NoArgumentsPrintsUsage()
        {
            Assert.StartsWith("USAGE: VDA4905_2HTML  [-IF=InputFile]", Run());
        }

        [Fact]
        public void InfoPrintsVersionAndLicence()
        {
            Assert.Equal("VDA4905_2HTML Version 1.02 (c) 2009 J. Doe, licensed under the GPL version 2 or later." + Environment.NewLine, Run("-Info"));
        }

        [Fact]
        public void TextArgumentIsConvertedToConsole()
        {
            String output = Run(Sample);
            Assert.StartsWith("<HTML><HEAD>", output);
            Assert.Contains("<B>KUNDE</B><BR>K4711</TD>", output);
            Assert.EndsWith("</BODY></HTML>" + Environment.NewLine, output);
        }

        [Fact]
        public void InputFileIsWrittenToOutputFile()
        {
            String outFile = TempFile();
            try
            {
                // Writing to a file leaves standard output empty, and the file holds exactly what
                // doConversion returns, with no newline added.
                Assert.Equal("", Run("-IF=" + SamplePath, "-OF=" + outFile));
                Assert.Equal(Program.doConversion(Sample), File.ReadAllText(outFile));
            }
            finally
            {
                File.Delete(outFile);
            }
        }

        [Fact]
        public void EbcdicInputFileGivesTheSamePage()
        {
            // Code page 37 is not built into .NET Core; registering this provider makes
            // GetEncoding(37) available.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            String inFile = TempFile();
            try
            {
                File.WriteAllBytes(inFile, Encoding.GetEncoding(37).GetBytes(Sample));
                // The console form of the page ends with a newline, unlike the file form.
                Assert.Equal(Program.doConversion(Sample) + Environment.NewLine, Run("-EBCDIC", "-IF=" + inFile));
            }
            finally
            {
                File.Delete(inFile);
            }
        }

        [Fact]
        public void InputNotStartingWith511IsUnknown()
        {
            // Dropping the first 128 characters removes the 511 record, so the input starts with
            // another record type.
            Assert.Equal("Unknown file format:" + Environment.NewLine, Run(Sample.Substring(128)));
        }

        [Theory]
        [InlineData(1, "Textnachricht enthält keine 128 Zeichen großen Blöcke ! ->511")]
        [InlineData(4, "Wrong follow up segement. Expected was 512 after 511. Found was:518")]
        public void ConversionErrorsArePrintedInPlaceOfThePage(int status, String error)
        {
            // 1: a character beyond the last whole block; 4: the first 512 record left out, so each
            // record up to the next 512 is out of order and the last of them is named
            String message = status == 1 ? Sample + "X" : Sample.Remove(128, 128);
            // Only the start of the output is compared, so whatever follows the message does not
            // matter.
            Assert.StartsWith("Error while converting document : (Errorcode" + status + ") " + error, Run(message));
        }

        [Fact]
        public void MissingInputFileIsReportedAsALine()
        {
            String output = Run("-IF=" + TempFile());
            // A missing input file is printed as a single exception line, and no page is written.
            Assert.StartsWith("Unhandled exception occured:Could not find file", output);
            Assert.DoesNotContain("<HTML>", output);
        }
    }
}
