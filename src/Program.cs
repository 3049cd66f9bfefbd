/*
 * Reads a message from a file or from the command line, converts it to HTML through the VDA4905
 * class when it begins with "511", and writes the result to a file or the console. Main first
 * parses every argument into the static fields, then reads the input, and only then acts on them.
 * An input file takes precedence over message text. doConversion turns conversion failures and
 * exceptions into plain text, so errors reach the same destination as a successful result.
 */
using System;
using System.IO;
using System.Text;

namespace VDA4905_2HTML
{
    class Program
    {
        /// <summary>
        /// Printed only when -Info is given, in place of any conversion.
        /// </summary>
        private static String versionInfo = "VDA4905_2HTML Version 1.02 (c) 2009 J. Doe, licensed under the GPL version 2 or later.";
        #region Variables
        /// <summary>
        /// Parsed options shared by Main's later steps: an empty outFile means console output, and
        /// a null textMessage means no message argument was seen.
        /// </summary>
        private static String outFile = "";
        private static string textMessage;
        private static Boolean convertFromEBCDIC = false;
        private static String inFile = "";
        private static Boolean showInfo = false;
        #endregion

        #region methods
        public static void Main(string[] args)
        {
            // On .NET Core, code page 37 is not built in, so this registration must come before
            // GetEncoding(37); that call runs even without -EBCDIC, so without the registration
            // every -IF run would fail.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            try
            {
                // do we have arguments? (filename, or string)
                if (args.Length == 0)
                {
                    Console.WriteLine("USAGE: VDA4905_2HTML  [-IF=InputFile] [-OF=OutputFile if not, output will be written to console]  [TEXTMESSAGE if no -IF option] [-EBCDIC convert textfile from EBC dictionary] [-Info]");
                }
                else
                {
                    // parse arguments
                    foreach (String s in args)
                    {
                        // Matching is a case-insensitive prefix test, so "-ebcdic" works and
                        // "-INFOX" also sets showInfo. Values keep their original case because
                        // Substring works on s, not on the uppercased copy. Any unmatched argument
                        // becomes the message, and the last one wins.
                        if (s.ToUpper().StartsWith("-IF="))
                        {
                            // parameter is input file
                            inFile = s.Substring(4);
                        }
                        else if (s.ToUpper().StartsWith("-OF="))
                        {
                            // parameter is output file
                            outFile = s.Substring(4);

                        }
                        else if (s.ToUpper().StartsWith("-EBCDIC"))
                        {
                            // textfile is EBCDIC
                            convertFromEBCDIC = true;
                        }
                        else if (s.ToUpper().StartsWith("-INFO"))
                        {
                            // show version and license info
                            showInfo = true;
                        }
                        else
                        {
                            // parameter is message-text
                            textMessage = s;
                        }
                    }
                    // read inputfile or textMessage
                    String sMessage = "";
                    // read input from file if any
                    if (inFile.Length > 0)
                    {
                        // read full inputfile
                        StreamReader sr;

                        // read file as EBCDIC or normal
                        Encoding ebcdicEncoding=Encoding.GetEncoding(37);
                        // Without -EBCDIC, the reader uses its default, UTF-8 unless a byte-order
                        // mark says otherwise.
                        if (!convertFromEBCDIC)
                        {
                            sr = new System.IO.StreamReader(inFile);
                        }
                        else
                        {
                            sr = new System.IO.StreamReader(inFile, ebcdicEncoding);
                        }

                        // perform reading
                        Char[] cBuffer = new char[1];
                        // One character is appended per pass. ReadBlock returns the count actually
                        // read, so a pass that reads 0 characters appends nothing.
                        while (!sr.EndOfStream)
                        {
                            int iRead = sr.ReadBlock(cBuffer, 0, 1);
                            sMessage += new String(cBuffer, 0, iRead);
                        }
                        sr.Close();

                    }
                    else if (textMessage != null)
                    {
                        // use message text from command line
                        sMessage = textMessage;
                    }

                    // display version info
                    if (showInfo)
                    {
                        // The input has already been read at this point, so with -Info and -IF a
                        // missing file is still reported instead of the version, and nothing is
                        // converted.
                        System.Console.WriteLine(versionInfo);
                        return;
                    }

                    // check if VDA4905
                    if (sMessage.StartsWith("511"))
                    {
                        // do Conversion
                        String rMessage=doConversion(sMessage);
                        // StreamWriter on a path creates the file or overwrites an existing one.
                        if (outFile.Length > 0)
                        {
                            // write output to outFile
                            StreamWriter sw = new StreamWriter(outFile);
                            sw.Write(rMessage);
                            sw.Flush();
                            sw.Close();
                        }
                        else
                        {
                            System.Console.WriteLine(rMessage);
                        }
                    }
                    else
                    {
                        // Also reached when neither -IF nor message text was given, because
                        // sMessage stays empty.
                        System.Console.WriteLine("Unknown file format:");
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches file and encoding errors from the steps above and prints only the
                // message, with no stack trace.
                System.Console.WriteLine("Unhandled exception occured:" + ex.Message);
            }
        }

        /// <summary>
        /// Wraps the VDA4905 conversion so it always returns a string, either HTML or an error
        /// description.
        /// </summary>
        public static String doConversion(String message)
        {
            try
            {
                VDA4905 vda = new VDA4905(message);
                // A status of 0 is treated as success; any other value is reported together with
                // sConversionError.
                if (vda.iConversionStatus == 0)
                {
                    return Tools.PurgeHtml(vda.sHtml);
                }
                else
                {
                    return "Error while converting document : (Errorcode" + vda.iConversionStatus.ToString() + ") " + vda.sConversionError;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are returned as text, so Main writes them to the output file or
                // console just like HTML.
                return "Unhandled exception occured:" + ex.Message;
            }
        }
        #endregion

    }
}
