/*
 * Tests the news feature of ObtavelPushService. This covers push-news.txt in the working
 * directory, the push scene it opens, the news image loaded over HTTP, and the notification and
 * helper calls. The news text has six lines: a flag that is 0 once seen, the title, the image
 * address without scheme, the text, a number and a package name. Served runs a local HTTP server
 * for the image during the test and hands it the matching news text.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PushTests
    {
        // News whose image, a 120 x 45 PNG, is served from 127.0.0.1 meanwhile.
        static void Served(Action<string> action)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            // Binding port 0 lets the system pick a free port, which the HTTP listener then takes
            // on 127.0.0.1.
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            byte[] png = Convert.FromHexString("89504E470D0A1A0A0000000D49484452000000780000002D08060000006527AF96");
            // Answers every request with the same bytes. When the listener is disposed at the end
            // of Served, GetContext throws and the loop ends.
            Task.Run(() =>
            {
                try
                {
                    for (HttpListenerContext c; (c = listener.GetContext()) != null; c.Response.Close())
                        c.Response.OutputStream.Write(png);
                }
                catch (Exception) { }
            });
            action($"1\nSale\n127.0.0.1:{port}/news.png\nTen new pictures\n1\norg.more\n");
        }

        [Fact]
        public void NewsOpenThePushSceneTheirActionTheStoreAndAreMarkedSeen() => Served(news =>
        {
            var player = new Player(news).Play("click News", "wait 1", "show", "click Action", "click Menu", "wait 1", "show");
            Assert.NotNull(player.Line("Action", 0));
            Assert.Contains("OpenURL: market://details?id=org.more", player.Output);
            // The service reports the store address it opened.
            Assert.Contains("on market://details?id=org.more reported", player.Output);
            Assert.NotNull(player.Line("play", 1));

            string file = Path.Combine(player.Dir, "push-news.txt");
            File.WriteAllText(file, File.ReadAllText(file).Replace("pictures\n1", "pictures\n2").Replace(news.Split('\n')[2], "a.png"));
            player.Play("click News", "click Action");
            // Here 0 is printed, against -1 with no news file, reflecting what the first run left.
            Assert.Contains("0:\t0\n", player.Output);
            Assert.Contains("ActionBtn", player.Output);
            Assert.DoesNotContain("OpenURL", player.Output);
        });

        [Fact]
        public void NoNewsFileMeansNoNewsAndNoPushScene()
        {
            var player = new Player().Play("click News", "show");
            Assert.Contains("0:\t-1\n", player.Output);
            Assert.Null(player.Line("Action"));
            Assert.NotNull(player.Line("play"));
        }

        [Fact]
        public void NewsImageLoadsOverHttpAndIsPassedOnWithTheTexts() => Served(news =>
        {
            World.Start();
            (Sprite icon, string title, string text) update = default;
            ObtavelPushService.NewsDataCallback record = (icon, title, text) => update = (icon, title, text);
            // Seen already: no news state left for other tests.
            File.WriteAllText("push-news.txt", "0" + news.Substring(1));
            ObtavelPushService.OnDataUpdated += record;
            try
            {
                ObtavelPushService.PSStart();
                // The image comes over a real socket, so frames run with 10 ms pauses, up to about
                // 5 s, until the callback delivers an icon.
                for (int i = 0; i < 500 && update.icon == null; i++, Thread.Sleep(10))
                    EngineHost.Frame(1f / 30);
                Assert.StartsWith("http://127.0.0.1:", ObtavelPushService.psimgurl);
                Assert.Equal(new Rect(0, 0, 120, 45), update.icon.rect);
                Assert.Equal(("Sale", "Ten new pictures"), (update.title, update.text));
            }
            finally
            {
                ObtavelPushService.OnDataUpdated -= record;
                File.Delete("push-news.txt");
                // With the file gone, starting again leaves the service without news for later
                // tests.
                ObtavelPushService.PSStart();
            }
        });

        [Fact]
        public void NotificationsAndHelpersReachThePlugin()
        {
            string printed = World.Printed(() =>
            {
                ObtavelPushService.PSShowNotif(90, "Back", "New", true, false, "small", "big");
                ObtavelPushService.PSNotifRepeating(60, 3600, "Daily", "Play");
                ObtavelPushService.PSCancelNotif();
            });
            Assert.Matches("\"Back\" / \"New\" in 90 s .*, sound on, vibrate off, icons 'small' / 'big'", printed);
            Assert.Matches("\"Daily\" / \"Play\" in 60 s .*, then every 3600 s, sound off, vibrate on", printed);
            Assert.Contains("PSReceiver: notifications cancelled", printed);

            // The cast drops any part hour, so a +5:30 offset gives 5.
            Assert.Equal((int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalHours, ObtavelPushService.PSTimeZone());
            Assert.InRange((DateTime.Now - DateTime.Parse(ObtavelPushService.PSCurrentDateTime())).TotalSeconds, 0, 5);
            // With both flags false, the 16 characters are only lower-case letters and digits.
            Assert.Matches("^[a-z0-9]{16}$", ObtavelPushService.PSRandomString(16, false, false));
        }
    }
}
