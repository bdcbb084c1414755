/*
 * Checks the ATM, the daily gifts and the rate prompt across runs that share one prefs file, so
 * what one Start.Run saves is read by the next as after a restart. SetPref edits that file
 * directly, one key per line written as key, tab, value, to move the saved gift date back a day or
 * set the gift day. LateAnswering is a local HTTP server, reached through the http_proxy variable,
 * so the rate prompt's probe first gets an error and then succeeds. Culture and environment
 * changes are undone in finally blocks, because the tests run in one process without parallel
 * execution.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

/// <summary>Jobs 4, 5, 6: the ATM, the daily gifts and the rate prompt.</summary>
public class WorldTests
{
    /// <summary>
    /// Enters the ATM trigger and steps back to the origin, so each visit leaves the trigger before
    /// the next one enters it.
    /// </summary>
    const string VisitAtm = "move Player AtmTrigger\nwait 0.5\nmove Player 0 0 0\nwait 0.5\n";

    [Fact]
    public void AtmPaysThenRefusesUntilWaitCashPassesEvenAfterARestart()
    {
        string prefs = Start.NewPrefs();
        string first = Start.Run(VisitAtm + VisitAtm, prefs);
        Assert.Contains("MessageText: Received cash +300", first);
        Assert.Equal(1300, Start.Last(first, "Money:"));
        // A second visit in the same run is refused with a ten-minute wait.
        Assert.Contains("MessageText: No money on the account, wait 10m 00s", first);

        // A wait of -1 has passed at once.
        string second = Start.Run(VisitAtm + "set ATM ATM.waitCash -1\nwait 0.1\n" + VisitAtm, prefs);
        // The first visit of the second run is still refused, because the wait saved by the first
        // run carries over. The regex allows for the clock ticking under a minute. After waitCash
        // is set to -1 the next visit pays: 1300 + 300 = 1600.
        Assert.Matches("MessageText: No money on the account, wait (10m 00s|09m 5\\ds)", second);
        Assert.Equal(1600, Start.Last(second, "Money:"));
    }

    [Fact]
    public void AtmPaysTheAmountItAnnounces()
    {
        string output = Start.Run("set ATM ATM.cashMoney 450\n" + VisitAtm);
        Assert.Contains("MessageText: Received cash +450", output);
        Assert.Equal(1450, Start.Last(output, "Money:"));
    }

    [Fact]
    public void HitsBreakTheAtmUntilWaitDestPasses()
    {
        string prefs = Start.NewPrefs();
        // Three 60-point hits are expected to give exactly one police star, drop cash items (the
        // [2] clone is shown) and show the broken model. A visit then reports a sixty-minute wait.
        string output = Start.Run("call ATM ATM.HitATM 60\ncall ATM ATM.HitATM 60\ncall ATM ATM.HitATM 60\nwait 0.1\nshow CashItem(Clone)[2]\nshow AtmBroken\n" + VisitAtm, prefs);
        Assert.Contains("Stars: *", output);
        Assert.DoesNotContain("Stars: **", output);
        Assert.Contains("CashItem(Clone) active", output);
        Assert.Contains("AtmBroken active", output);
        Assert.Contains("MessageText: ATM is broken, wait 60m 00s", output);

        // A new run with the same prefs is still broken at its first visit. Setting waitDest to -1
        // brings the body back, and the next visit pays 300.
        string restart = Start.Run(VisitAtm + "set ATM ATM.waitDest -1\nwait 0.1\nshow AtmBody\n" + VisitAtm, prefs);
        Assert.Matches("MessageText: ATM is broken, wait (60m 00s|59m 5\\ds)", restart);
        Assert.Contains("AtmBody active", restart);
        Assert.Contains("MessageText: Received cash +300", restart);
    }

    static void SetPref(string prefs, string key, string value)
    {
        // Keeps every line except those for the key and appends the new value, so the file ends
        // with one line for that key. A missing file counts as empty.
        var lines = File.Exists(prefs) ? File.ReadAllLines(prefs) : new string[0];
        var kept = Array.FindAll(lines, l => !l.StartsWith(key + "\t"));
        File.WriteAllLines(prefs, kept);
        File.AppendAllText(prefs, key + "\t" + value + "\n");
    }

    [Fact]
    public void DailyGiftIsTakenOnceADayAndTheNextOneComesTheNextDay()
    {
        string prefs = Start.NewPrefs();
        // Gift2 is refused as not interactable, while Gift1 pays 1000 + 100 = 1100 and the panel
        // closes.
        string first = Start.Run("click Gift2\nclick Gift1\nwait 0.1\n", prefs);
        Assert.Contains("shown GiftPanel", first);
        Assert.Contains("refused: Gift2 is not interactable", first);
        Assert.Equal(1100, Start.Last(first, "Money:"));
        Assert.Contains("hidden GiftPanel", first);

        // A second run on the same day does not show the panel.
        Assert.DoesNotContain("shown GiftPanel", Start.Run("wait 0.1\n", prefs));

        // Moving the saved date back one day, in the long date format, makes the next run a new
        // day. Take1 is then hidden and Take2 pays 200, for 1100 + 200 = 1300.
        SetPref(prefs, "LastGiftDate", DateTime.Now.AddDays(-1).ToLongDateString());
        string nextDay = Start.Run("click Take1\nclick Take2\nwait 0.1\n", prefs);
        Assert.Contains("refused: Take1 is hidden", nextDay);
        Assert.Equal(1300, Start.Last(nextDay, "Money:"));
    }

    [Fact]
    public void TakenGiftStaysTakenAfterTheLanguageChanges()
    {
        string prefs = Start.NewPrefs();
        var culture = CultureInfo.CurrentCulture;
        try
        {
            // The gift is taken under German culture and read back under US English. The saved
            // date must still be read there without an error, and the panel stays closed.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Start.Run("click Take1\nwait 0.1\n", prefs);
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            string output = Start.Run("wait 0.1\n", prefs);
            Assert.DoesNotContain("error:", output);
            Assert.DoesNotContain("shown GiftPanel", output);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void DayFiveWrapsToDayOne()
    {
        string prefs = Start.NewPrefs();
        // Starting at day 5, the gift is taken, and the day after Take1 is on offer again. The
        // 1600 covers both runs' gifts on top of the 1000 start.
        SetPref(prefs, "Day", "5");
        Start.Run("click Take5\nwait 0.1\n", prefs);
        SetPref(prefs, "LastGiftDate", DateTime.Now.AddDays(-1).ToLongDateString());
        string output = Start.Run("click Take1\nwait 0.1\n", prefs);
        Assert.Equal(1600, Start.Last(output, "Money:"));
    }

    /// <summary>A server on this machine, as the probe's proxy: unavailable for the first request, it answers the rest.</summary>
    static TcpListener LateAnswering()
    {
        // Port 0 lets the system pick a free port, which the test reads back from LocalEndpoint.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // The accept loop runs on a pool task. Once Stop is called, the blocked accept throws and
        // the empty catch ends the task.
        Task.Run(() =>
        {
            try
            {
                // n counts connections: the first gets 503, every later one gets 200 with a
                // two-byte body, and each connection is closed after its single answer.
                for (int n = 0; ; n++)
                {
                    using (var client = listener.AcceptTcpClient())
                    {
                        var stream = client.GetStream();
                        var request = new StringBuilder();
                        var buffer = new byte[4096];
                        int read;
                        // Reads until the blank line that ends the headers, or until the client
                        // stops sending; any body is not read.
                        while (!request.ToString().Contains("\r\n\r\n") && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
                            request.Append(Encoding.ASCII.GetString(buffer, 0, read));
                        var answer = Encoding.ASCII.GetBytes((n == 0 ? "HTTP/1.1 503 Unavailable" : "HTTP/1.1 200 OK") + "\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
                        stream.Write(answer, 0, answer.Length);
                    }
                }
            }
            catch (Exception)
            {
            }
        });
        return listener;
    }

    [Fact]
    public void RatePanelOpensAfterItsTimerOnceTheProbeAnswersAndNotAgainThatDay()
    {
        string prefs = Start.NewPrefs();
        var server = LateAnswering();
        try
        {
            // Sending HTTP through the local server makes the probe's first request get the 503.
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
            // waitCash -1 lets every visit pay. The managers dump after the second visit shows
            // rateTime=True with no panel opened yet, because the first probe failed; the panel
            // opens only at the later visit.
            string output = Start.Run("set ATM ATM.waitCash -1\n" + VisitAtm + "wait 61\n" + VisitAtm + "show Managers\n" + VisitAtm, prefs);
            int noAnswer = output.IndexOf("rateTime=True");
            Assert.True(noAnswer > 0, "no answer: the prompt waits for the next visit");
            Assert.DoesNotContain("shown RatePanel", output.Substring(0, noAnswer));
            Assert.Contains("shown RatePanel", output.Substring(noAnswer));

            // A new run on the same day with the same prefs does not open the panel again, even
            // after the timer and a visit.
            string sameDay = Start.Run("set ATM ATM.waitCash -1\nwait 61\n" + VisitAtm, prefs);
            Assert.DoesNotContain("shown RatePanel", sameDay);
        }
        finally
        {
            server.Stop();
            // Clearing the proxy variable keeps later tests in this process from sending requests
            // to the stopped server.
            Environment.SetEnvironmentVariable("http_proxy", null);
        }
    }
}
