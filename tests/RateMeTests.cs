/*
 * These xUnit tests drive the rate-me dialogue through a scripted Player. Each test seeds saved
 * counts, runs semicolon-separated commands, and then checks numbered "show" snapshots, the output
 * log and the saved prefs. In the snapshots, index 0 is the first "show" command that runs.
 */
using System.IO;
using RateMePlugin;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Languages;

namespace Tests
{
    public class RateMeTests
    {
        /// <summary>
        /// Each use of ExitGame adds one "show", so each use takes the next snapshot index.
        /// </summary>
        const string ExitGame = "tap play;wait 1;tap exit;wait 1;show";

        // RateMeModule reads the saved counts at start.
        static Player Play(string counts, string commands)
        {
            var player = new Player();
            File.WriteAllText(Path.Combine(player.Dir, "PlayerPrefs.txt"), counts);
            return player.Play(commands.Split(';'));
        }

        static bool Shown(Player player, int show = -1) => player.Line("Panel", show) != null;

        /// <summary>
        /// This runs the exit sequence again on the same player, so the saved prefs carry over. It
        /// returns true only if the dialogue appears again.
        /// </summary>
        static bool ShownAfterARestart(Player player) => Shown(player.Play(ExitGame.Split(';')));

        [Fact]
        public void FourStarsRateOnceOpeningTheStorePage()
        {
            // Snapshot 0 is taken after the exit, 1 after clicking Star4, and 2 after Rate.
            Player player = Play("", ExitGame + ";click Star4;show;click Rate;wait 1;show");
            Assert.True(Shown(player, 0));
            for (int i = 1; i <= 5; i++)
                Assert.Contains(i <= 4 ? "alpha 1.00" : "alpha 0.39", player.Line("Star" + i, 1));
            Assert.Contains("OpenURL: market://details?id=org.example.picturepuzzle", player.Output);
            Assert.False(Shown(player, 2));
            Assert.NotNull(player.Line("play", 2));
            Assert.Contains("RateMeModule:positive\t1", player.Prefs);
            Assert.False(ShownAfterARestart(player));
        }

        [Fact]
        public void OneStarCountsANegativeRatingTwoAreTheLimit()
        {
            // Starting from a negative count of 1, one more one-star rating makes 2, and after
            // that the dialogue no longer appears.
            Player player = Play("RateMeModule:negative\t1", ExitGame + ";click Star1;click Rate;wait 1;show");
            Assert.True(Shown(player, 0));
            Assert.DoesNotContain("OpenURL", player.Output);
            Assert.Contains("RateMeModule:negative\t2", player.Prefs);
            Assert.False(ShownAfterARestart(player));
        }

        [Fact]
        public void CloseCountsAClosingShownAMinuteApartUpToFive()
        {
            // The closed count goes 3 to 4, then 5. The second exit comes right after the first
            // close and shows nothing (snapshot 2). After the 60-second wait it shows again
            // (snapshot 3).
            Player player = Play("RateMeModule:closed\t3", ExitGame + ";click Close;wait 1;show;" + ExitGame + ";wait 60;" + ExitGame + ";click Close");
            Assert.True(Shown(player, 0));
            Assert.NotNull(player.Line("play", 1));
            Assert.False(Shown(player, 2));
            Assert.True(Shown(player, 3));
            Assert.Contains("RateMeModule:closed\t5", player.Prefs);
            Assert.False(ShownAfterARestart(player));
        }

        [Fact]
        public void ImmediateDialogueSpeaksAndHidingRestoresTheScene()
        {
            World.Load("menu");
            RateMeModule rate = RateMeModule.Instance;
            AudioSource voice = rate.GetComponent<AudioSource>();
            Language before = GetLanguage();
            string Text() => World.Find("RateText").GetComponent<Text>().text;
            try
            {
                // A null nextScene means closing stays in the current scene, so "play" is not
                // found afterwards.
                rate.nextScene = null;
                rate.ShowDialogue(false);
                // The language changes after ShowDialogue(false) but before ShowDialogueImmediate,
                // yet the asserts expect English text and the "snd_en" clip.
                SetLanguage(Language.German);
                rate.ShowDialogueImmediate();
                World.Load("RateMe");
                Assert.StartsWith("If you like", Text());
                Assert.True(voice.isPlaying);
                Assert.Equal("snd_en", voice.clip.name);
                Assert.False(World.Find("Promo").activeSelf);

                World.Run("click Close");
                Assert.False(voice.isPlaying);
                Assert.True(World.Find("Promo").activeSelf);
                Assert.Null(World.Find("play"));

                SetLanguage(Language.Russian);
                rate.nextScene = "menu";
                rate.ShowDialogueImmediate();
                Assert.StartsWith("Если тебе", Text());
                Assert.Equal("snd_ru", voice.clip.name);
                World.Run("click Close");
                Assert.NotNull(World.Find("play"));
                // Closing with "menu" loads that scene and clears nextScene.
                Assert.Null(rate.nextScene);
            }
            finally { SetLanguage(before); }
        }
    }
}
