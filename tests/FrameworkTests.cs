/*
 * Tests the shared framework pieces inside the test process: scene switching and loadable scenes,
 * coroutines and delayed calls across scene loads, the main-thread dispatcher, the persistent
 * service container, analytics output and the stored user id. Most tests reset through Menu,
 * advance time with World.Frames at 1/30 s a frame, and read the scene tree that Example.Host.Show
 * prints. The user-id test instead runs the example twice as a separate process in one directory.
 * World keeps one host for all tests, so a test that removes something shared puts it back.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using FenveFen;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.World;

namespace Tests
{
    public class FrameworkTests
    {
        // The menu loaded afresh, every setting on, nothing playing on the pool.
        internal static void Menu()
        {
            World.Start();
            GameSettings.EnableMusic(true);
            GameSettings.EnableSounds(true);
            GameSettings.EnableVibro(true);
            // Audio is stopped so that a sound or music left over from an earlier test in the
            // shared host does not add to the "playing" counts read from Pool.
            AudioController.Release();
            AudioController.Release();
            AudioController.StopMusic(AudioController.GetMusicSrc());
            Load("menu");
        }

        /// <summary>
        /// Runs Show with the console captured and returns the printed tree, one object per line,
        /// with children indented two spaces more than their parent.
        /// </summary>
        internal static string Shown() => World.Printed(Example.Host.Show);

        // The pool's show line: "playing <clip>" for each source playing, "(muted)" after a muted one.
        internal static string Pool() => Shown().Split('\n').First(l => l.StartsWith("ServiceContainer "));

        /// <summary>
        /// Counts non-overlapping occurrences. "playing a, playing b" split on "playing" gives
        /// three pieces, so the result is 2; text without the part gives one piece and 0.
        /// </summary>
        internal static int Count(string text, string part) => text.Split(part).Length - 1;

        /// <summary>
        /// An endless coroutine that calls step once each time it resumes, so a counter bumped by
        /// step tells how many frames it ran.
        /// </summary>
        static IEnumerator Tick(Action step)
        {
            while (true) { step(); yield return null; }
        }

        [Fact]
        public void SwitchLoadsTheNamedSceneAndKeepsWhatIsPlaying()
        {
            Menu();
            AudioController.PlaySound("Button - Click");
            SceneLoader.Instance.SwitchToScene(Scenes.game);
            Frames(2);
            // Only the click is playing, and it is still playing after the switch and two frames.
            Assert.Equal(1, Count(Pool(), "playing"));
            Assert.Contains("\nGame ", Shown());
        }

        [Fact]
        public void LoadableSceneFollowsTheLoadAndASecondEnumerationWaitsWithoutLoading()
        {
            Menu();
            var scene = new LoadableScene("Push");
            Assert.Equal(0, scene.progress);
            CoroutineHandler.Start(scene.GetEnumerator());
            // Starting the coroutine runs its first step at once, so progress is already in range
            // before any frame.
            Assert.InRange(scene.progress, 0.1f, 0.99f);
            Frames(1);
            var marker = new GameObject("Marker");
            IEnumerator second = scene.GetEnumerator();
            // A second enumeration during the load yields rather than finishing at once.
            Assert.True(second.MoveNext());
            Assert.False(scene.isDone);
            Frames(2);
            Assert.True(scene.isDone);
            Assert.Equal(1, scene.progress);
            Assert.False(second.MoveNext());
            Assert.False(scene.GetEnumerator().MoveNext());
            // A destroyed GameObject converts to false, so a live marker shows that nothing loaded
            // after it was made replaced the scene.
            Assert.True(marker);
        }

        [Fact]
        public void BackButtonInThePushSceneLoadsTheMenu()
        {
            var p = new Player(news: "1\nNews\n\nText\n0\norg.example.news\n")
                .Play("click News", "wait 0.5", "show", "click Back", "wait 0.5", "show");
            // Show 0 is the push scene with Back and no menu; show 1, after Back, is the menu
            // without the push canvas.
            Assert.NotNull(p.Line("Back", 0));
            Assert.Null(p.Line("play", 0));
            Assert.NotNull(p.Line("play", 1));
            Assert.Null(p.Line("PushCanvas", 1));
        }

        [Fact]
        public void CoroutinesOutliveOrEndWithTheSceneAndStopWhenAsked()
        {
            Menu();
            int kept = 0, onScene = 0, stopped = 0;
            Coroutine keptRoutine = CoroutineHandler.Start(Tick(() => kept++));
            CoroutineHandler.StartOnScene(Tick(() => onScene++));
            SceneManager.LoadScene("menu");
            Frames(1);
            (int keptBefore, int onSceneBefore) = (kept, onScene);
            Frames(2);
            // The scene-bound routine ended with the load, while the kept one gained one count per
            // frame.
            Assert.Equal((keptBefore + 2, onSceneBefore), (kept, onScene));
            CoroutineHandler.Stop(keptRoutine);
            CoroutineHandler.StartOnScene(Tick(() => stopped++));
            CoroutineHandler.StartOnScene(Tick(() => stopped++));
            CoroutineHandler.StopAllOnScene();
            Frames(2);
            // Each new routine ran one step when it was started, so stopped is 2 and stays there
            // after StopAllOnScene; kept stays unchanged after Stop.
            Assert.Equal((keptBefore + 2, 2), (kept, stopped));
        }

        [Fact]
        public void DelayedCallsFireOnTimeUnlessStoppedOrTheirSceneEnds()
        {
            Menu();
            string calls = "";
            DelayedCallHandler.DelayedCall(() => calls += "u", 0.5f);
            DelayedCallHandler.DelayedCallScaled(() => calls += "s", 0.5f);
            DelayedCallHandler.StopDelayedCall(DelayedCallHandler.DelayedCall(() => calls += "x", 0.2f));
            this.Invoke(() => calls += "i", 0.2f);
            this.Invoke(() => calls += "k", 0.2f, true, true);
            SceneManager.LoadScene("menu");
            // Twelve frames are 0.4 s, which is past the 0.2 s of k but short of the 0.5 s of u
            // and s. The load dropped i, k survived it with both flags true, and x was stopped
            // before it could run.
            Frames(12);
            Assert.Equal("k", calls);
            Frames(6);
            // Six more frames reach 0.6 s, and u fires before s.
            Assert.Equal("kus", calls);
        }

        [Fact]
        public void DispatcherRunsAnotherThreadsActionOnTheMainThreadNextFrame()
        {
            Menu();
            UnityMainThreadDispatcher.Enqueue(() => { });
            int thread = 0;
            var worker = new Thread(() => UnityMainThreadDispatcher.Enqueue(() => thread = Environment.CurrentManagedThreadId));
            worker.Start();
            worker.Join();
            // The worker only queued the action; it runs on the test's thread during the next
            // frame.
            Assert.Equal(0, thread);
            Frames(1);
            Assert.Equal(Environment.CurrentManagedThreadId, thread);
        }

        [Fact]
        public void ServiceContainerKeepsItsEventSystemAndChildrenAcrossScenes()
        {
            Menu();
            GameObject child = ServiceContainer.AddChild("Probe");
            SceneManager.LoadScene("game");
            Frames(2);
            string shown = Shown();
            // The tree is captured first; the probe is then destroyed and given a frame so that
            // later tests do not see it.
            GameObject.Destroy(child);
            Frames(1);
            Assert.Matches(@"\nServiceContainer [^\n]*\n  EventSystem [^\n]*\n  Probe ", shown);
        }

        [Fact]
        public void AnalyticsSendsEachEventAsItsSwitchSaysAndDropsItWithoutGoogleAnalytics()
        {
            Menu();
            string[] hits =
            {
                "StartApplication / StartApplication", "CloseApplication / CloseApplication", "", "AdMob Clicks / Banner clicked",
                "AdMob Clicks / Interstitial clicked", "OpenURL Android: MoreGames / Promo", "OpenURL Android: m / Promo", "Custom / m",
                "NeatPlugError: m / NeatPlug", "HomeAdsError: m / HomeAds"
            };
            for (int i = 0; i < hits.Length; i++)
                Assert.Equal(i == 2 ? "GoogleAnalytics screen: m" : "GoogleAnalytics event: " + hits[i] + " /  / 0",
                    World.Printed(() => AnalyticsManager.LogEvent((AnalyticsEvents)i, "m")).Trim());
            GameObject.Destroy(GoogleAnalytics.Instance.gameObject);
            Frames(1);
            // The finally block puts a GoogleAnalytics object back, kept across loads, for the
            // later tests in the shared host.
            try { Assert.Equal("", World.Printed(() => AnalyticsManager.LogEvent(AnalyticsEvents.Custom, "m"))); }
            finally { GameObject.DontDestroyOnLoad(new GameObject("GoogleAnalytics", typeof(GoogleAnalytics))); }
        }

        [Fact]
        public void UidIsMadeOnceAndKeptAcrossStarts()
        {
            var p = new Player().Play("wait 0");
            // The first run stores the id in PlayerPrefs.txt as "Utils:UID", a tab and the value.
            // The second run prints it as the client and keeps the same value.
            string uid = Regex.Match(p.Prefs, @"Utils:UID\t(\S+)").Groups[1].Value;
            Assert.True(Guid.TryParse(uid, out _));
            Assert.Contains("client " + uid + ")", p.Play("wait 0").Output);
            Assert.Contains("Utils:UID\t" + uid, p.Prefs);
        }
    }
}
