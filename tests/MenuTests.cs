/*
 * Tests the main menu by running the example as a separate process. The tests cover what appears
 * at start, the admob preference, and what each of the five buttons does, judged from the printed
 * output, the shows and PlayerPrefs.txt.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartShowsTheMenu()
        {
            Player p = new Player().Play("show");
            foreach (string name in new[] { "Main Camera", "Sound", "Settings", "LangButton", "QuitMenu", "News" }) Assert.NotNull(p.Line(name));
            // Each of the five buttons carries the #but tag.
            foreach (string but in new[] { "play", "music", "rate", "admob", "exit" }) Assert.Contains($"{but} #but at", p.Line(but));
            Assert.Contains("sprite sound_on", p.Line("Sound"));
            Assert.Contains(p.Shown(), l => l.EndsWith("playing music"));
        }

        [Fact]
        public void AdmobIsSetToOneOnlyWhenMissing()
        {
            // A fresh run writes admob 1, while a file that already holds admob 0 keeps it.
            Assert.Contains("admob\t1", new Player().Play("show").Prefs);
            var bought = new Player();
            File.WriteAllText(Path.Combine(bought.Dir, "PlayerPrefs.txt"), "admob\t0\n");
            Assert.Contains("admob\t0", bought.Play("show").Prefs);
        }

        [Fact]
        public void PlayLoadsTheGameWithAPictureAndItsPieces()
        {
            Player p = new Player().Play("tap play", "wait 1", "show");
            Assert.Contains("> tap play\nSound: but plays on but", p.Output);
            Assert.Null(p.Line("play"));
            // The game loads either a three-piece or a four-piece picture; the number of
            // small-sprite #item slots must match the one that loaded.
            int pieces = p.Line("Picture4(Clone)") != null ? 4 : 3;
            Assert.NotNull(p.Line($"Picture{pieces}(Clone)"));
            Assert.Equal(pieces, p.Shown().Count(l => l.Contains("#item at") && l.Contains("sprite small")));
        }

        [Fact]
        public void MusicTurnsOffAndOnAndStaysOffAtTheNextStart()
        {
            // The taps go tap, show, tap, show, tap: show 0 is off, show 1 is on, and the last tap
            // leaves music off in the saved prefs.
            Player p = new Player().Play("tap music", "show", "tap music", "show", "tap music");
            for (int show = 0; show < 2; show++)
            {
                Assert.Contains(show == 0 ? "sprite sound_off" : "sprite sound_on", p.Line("Sound", show));
                Assert.Equal(show == 1, p.Shown(show).Any(l => l.EndsWith("playing music")));
            }
            // A tap plays the music button's own sound before the button sound.
            Assert.Contains("> tap music\nSound: music plays on music\nSound: but plays on but", p.Output);
            Assert.Contains("sound\t0", p.Prefs);
            // The next start reads sound 0 and keeps both the sprite and the music off.
            p.Play("show");
            Assert.Contains("sprite sound_off", p.Line("Sound"));
            Assert.DoesNotContain(p.Shown(), l => l.EndsWith("playing music"));
        }

        [Fact]
        public void RateOpensTheStorePage()
        {
            // Takes the first line printed after the tap.
            string opened = new Player().Play("tap rate").Output.Split("> tap rate\n")[1].Split('\n')[0];
            Assert.Matches("^OpenURL: market://details\\?id=.", opened);
            Assert.DoesNotContain("org.example.picturepuzzle", opened);
        }

        [Fact]
        public void RemoveAdsAsksTheStoreAndStaysUnpaid()
        {
            Player p = new Player().Play("tap admob");
            Assert.Contains("> tap admob\nBillingManager: the purchase of admob was not paid", p.Output);
            Assert.Contains("admob\t1", p.Prefs);
        }

        [Fact]
        public void ExitQuitsAndEndsTheRun()
        {
            Player p = new Player().Play("tap exit", "show");
            // Nothing follows Quit, so the show after exit never printed.
            Assert.EndsWith("> tap exit\nApplication.Quit\n", p.Output);
        }
    }
}
