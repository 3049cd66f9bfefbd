/*
 * Checks the in-process conversion of the shared sample. Sequences of its fixed 128-character
 * records are fed to VDA4905 to reach each error status. The full sample's page is split into
 * schedules so single rows and cells can be checked. The static Tools helpers for dates, code
 * texts and HTML escaping are also tested directly. All input comes from JobTests.Sample, so both
 * test classes need the same sample file next to the test assembly.
 */
using System;
using System.Linq;
using Xunit;

namespace VDA4905_2HTML.Tests
{
    public class ConversionTests
    {
        // The sample's records: 0 = 511, 1 = 512, 2 = 513, 3 = 514, 4 = 515, 5 = 517, 6 = 518,
        // 7 = second 512, 8 = its 513, 9 = 519.
        private static String Records(String indices)
        {
            // Each index picks one 128-character record by its offset, and the records are joined
            // in the given order, so repeats and reordering are allowed. For example, "0,2,9"
            // takes characters 0–127, 256–383 and 1152–1279, which is 384 characters in all. An
            // index past the sample's end makes Substring throw.
            return String.Concat(indices.Split(',').Select(i => JobTests.Sample.Substring(int.Parse(i) * 128, 128)));
        }

        private static String[] Schedules()
        {
            // The full sample must convert with status 0 first, so that the pieces checked later
            // are schedules and not an error page.
            VDA4905 vda = new VDA4905(JobTests.Sample);
            Assert.Equal(0, vda.iConversionStatus);
            return vda.sHtml.Split("<HR>");
        }

        /// <summary>
        /// Each case pairs a status with a record order that reaches it. Status 2 leaves out the
        /// closing 519, status 4 skips 512 after 511, status 5 skips 513, status 6 repeats 511,
        /// status 7 puts 513 after 514, and status 8 puts 515 before 514.
        /// </summary>
        [Theory]
        [InlineData(1, "0,1,2,9", "X")]
        [InlineData(2, "0,1,2", "")]
        [InlineData(4, "0,2,9", "")]
        [InlineData(5, "0,1,3,9", "")]
        [InlineData(6, "0,1,2,0,9", "")]
        [InlineData(7, "0,1,2,3,2,9", "")]
        [InlineData(8, "0,1,2,4,3,9", "")]
        [InlineData(9, "0,1,2,5,4,9", "")]
        [InlineData(9, "0,1,2,6,5,9", "")]
        public void ChecksSetTheirErrorStatus(int status, String indices, String tail)
        {
            // The tail adds characters after the whole records; only the status 1 case uses it, to
            // leave a partial block.
            VDA4905 vda = new VDA4905(Records(indices) + tail);
            Assert.Equal(status, vda.iConversionStatus);
            Assert.NotEqual("", vda.sConversionError);
            // A failed check must leave no table cell in the page, so no partial schedule is
            // shown.
            Assert.DoesNotContain("<TD", vda.sHtml);
        }

        [Fact]
        public void CallOffDatesShowSpecialAndPeriodicCodes()
        {
            String[] schedules = Schedules();
            // 333333, 444444 and plain dates, then 555555 (no row) turns the 514 dates periodic:
            // week, month, week range and 999999
            Assert.Contains("<TR><TD>Rückstand</TD><TD>120</TD><TD>ST</TD></TR><TR><TD>Sofortbedarf</TD><TD>80</TD><TD>ST</TD></TR>"
                + "<TR><TD>14.12.26</TD><TD>500</TD><TD>ST</TD></TR><TR><TD>21.12.26</TD><TD>600</TD><TD>ST</TD></TR>"
                + "<TR><TD>Woche 02/27</TD><TD>700</TD><TD>ST</TD></TR><TR><TD>Monat 03/27</TD><TD>2800</TD><TD>ST</TD></TR>"
                + "<TR><TD>Woche 05/27 bis 07/27</TD><TD>1400</TD><TD>ST</TD></TR><TR><TD>Rest</TD><TD>9000</TD><TD>ST</TD></TR></TABLE >", schedules[0]);
            // without 555555: 222222, a plain date and 999999; blank fields give no row
            Assert.Contains("<TR><TD>Kein Bedarf</TD><TD>0</TD><TD>ST</TD></TR><TR><TD>15.12.26</TD><TD>150</TD><TD>ST</TD></TR>"
                + "<TR><TD>Rest</TD><TD>4000</TD><TD>ST</TD></TR></TABLE >", schedules[1]);
        }

        [Fact]
        public void SchedulesAreSplitAndShowTheirOwnBlocks()
        {
            String[] schedules = Schedules();
            // Exactly two pieces means one rule divides the page, one per 512 record in the
            // sample.
            Assert.Equal(2, schedules.Length);
            Assert.Contains("<B>Lieferabruf</B><BR>1001</TD>", schedules[0]);
            Assert.Contains("<B>Lieferabruf</B><BR>1002</TD>", schedules[1]);
            // with 515: its part number, releases and planning horizon
            Assert.Contains("<B>Ergänzende Sachnummer</B><BR>ERG-55</TD>", schedules[0]);
            Assert.Contains("<B>Anfang</B><BR>01.12.2026</TD><TD WIDTH=\"33%\"><B>Ende</B><BR>31.01.2027</TD><TD WIDTH=\"33%\"><B>Menge</B><BR>30000</TD>", schedules[0]);
            Assert.Contains("<B>Datum Planungshorizont</B><BR>30.06.2027</TD>", schedules[0]);
            // without 515: an empty cell
            Assert.Contains("<B>Ergänzende Sachnummer</B><BR>&nbsp;</TD>", schedules[1]);
            Assert.DoesNotContain("Planungshorizont", schedules[1]);
            // 517 and 518 belong to the first schedule only
            Assert.Contains("<TD WIDTH=\"33%\">GITTERBOX KD</TD><TD WIDTH=\"33%\">GB-L 1200</TD><TD WIDTH=\"33%\">250</TD>", schedules[0]);
            Assert.Contains("<TD WIDTH=\"33%\">Bitte Termine einhalten</TD><TD WIDTH=\"33%\">Anlieferung Tor 1</TD><TD WIDTH=\"33%\">Rueckfragen an AB</TD>", schedules[0]);
            Assert.DoesNotContain("Packanleitung", schedules[1]);
            Assert.DoesNotContain("Textangaben", schedules[1]);
        }

        [Fact]
        public void LastReceiptShowsAllDigitsOfItsQuantity()
        {
            String[] schedules = Schedules();
            // The two quantities have four and three digits, so a cut to a fixed width or added
            // padding would show up in one of them.
            Assert.Contains("<B>LS-Datum</B><BR>07.12.2026</TD><TD WIDTH=\"33%\"><B>Menge</B><BR>1500</TD>", schedules[0]);
            Assert.Contains("<B>LS-Datum</B><BR>09.12.2026</TD><TD WIDTH=\"33%\"><B>Menge</B><BR>300</TD>", schedules[1]);
        }

        [Fact]
        public void DateChecks()
        {
            // The short form is six digits read as year, month, day. 091231 passes, 090230 fails
            // because February has no 30th, and blanks and null are rejected. The long form needs
            // eight digits and rejects a six-digit value.
            Assert.True(Tools.CheckDateValid("091231"));
            Assert.False(Tools.CheckDateValid("090230"));
            Assert.False(Tools.CheckDateValid("      "));
            Assert.False(Tools.CheckDateValid(null));
            Assert.True(Tools.CheckLongDateValid("20091231"));
            Assert.False(Tools.CheckLongDateValid("091231"));
            // an unset date shows as an empty cell
            Assert.Equal("&nbsp;", Tools.getHtml(DateTime.MinValue.ToString("dd.MM.yyyy")));
            // Six characters from offset 33 of the first record are blanked; the assertion below
            // shows they hold the transmission date, which then turns into an empty cell.
            VDA4905 vda = new VDA4905(JobTests.Sample.Remove(33, 6).Insert(33, "      "));
            Assert.Contains("<B>Übertragungsdatum</B><BR>&nbsp;</TD>", vda.sHtml);
        }

        [Theory]
        [InlineData("l", "Laut Abruf", "Serie", "s")]
        [InlineData("T", "Täglich", "Erstmuster", "M")]
        [InlineData("Q", "Q", "Q", "Q")]
        public void IntervalAndUsageKeyTexts(String code, String interval, String requirement, String requirementCode)
        {
            // The code parameter feeds only the interval lookup and requirementCode only the
            // requirement lookup. The Q row shows that both return a code they do not know
            // unchanged.
            Assert.Equal(interval, Tools.interval2Text(code));
            Assert.Equal(requirement, Tools.requirementKey2Text(requirementCode));
        }

        [Fact]
        public void PurgeHtmlReplacesUmlautsOnly()
        {
            // Only the six umlauts become entities; <, & and ß come back as they are.
            Assert.Equal("&auml;&Auml;&ouml;&Ouml;&uuml;&Uuml;<&ß", Tools.PurgeHtml("äÄöÖüÜ<&ß"));
        }
    }
}
