/*
 * Exercises AudioController and GameSettings against the engine stubs: sound and music playback,
 * the pool of AudioSource components on ServiceContainer, sound lists with pauses, cross-fading,
 * releasing, muting, pausing, and the settings toggles with their saved prefs. Most tests start
 * from Menu(), run the game forward with Frames, and check either the string World.Printed returns
 * for an action or the state of the AudioSources. Pool() and Shown() give text listings that the
 * tests scan with Count or Contains. One test drives a Player through scripted clicks and checks
 * its Line output and Prefs across two Play calls.
 */
using System.Collections.Generic;
using System.Linq;
using FenveFen;
using UnityEngine;
using Xunit;
using static Tests.FrameworkTests;
using static Tests.World;

namespace Tests
{
    public class AudioTests
    {
        /// <summary>
        /// Every assertion below expects this clip to last 0.2 seconds.
        /// </summary>
        const string Click = "Button - Click";

        /// <summary>
        /// Read fresh on each access, so comparing Length before and after a call shows whether the
        /// pool grew.
        /// </summary>
        static AudioSource[] Sources => ServiceContainer.gameObject.GetComponents<AudioSource>();

        [Fact]
        public void PlaySoundUsesAFreePooledSourceAndGrowsThePoolWhenAllPlay()
        {
            Menu();
            int sources = Sources.Length;
            float length = 0;
            // The loop runs sources - 1 times (4 calls when the pool has 5 sources), and every
            // call must print exactly one play line without adding a source.
            string played = World.Printed(() => { for (int i = 1; i < sources; i++) length = AudioController.PlaySound(Click); });
            Assert.Equal(0.2f, length, 3);
            Assert.Equal(sources - 1, Count(played, "Sound: Button - Click plays on ServiceContainer\n"));
            Assert.Equal(sources, Sources.Length);
            AudioController.PlaySound(Click);
            // The next call adds exactly one source, so the pool holds sources + 1.
            Assert.Equal(sources + 1, Sources.Length);
            Frames(7);
            AudioController.PlaySound(Click);
            // Seven frames must free at least one source, because this play leaves the pool at
            // sources + 1.
            Assert.Equal(sources + 1, Sources.Length);
            // An empty name and an unknown name both return 0 and print no play line.
            Assert.DoesNotContain("plays", World.Printed(() => Assert.Equal(0, AudioController.PlaySound("") + AudioController.PlaySound("Missing"))));
        }

        [Fact]
        public void SoundListPlaysItsClipsOneAfterAnotherWithPauses()
        {
            Menu();
            // The list holds two clicks with a "||0.5" item between them, and the call must report
            // a total of 1 second.
            Assert.Equal(1f, AudioController.PlaySound(new[] { Click, "||0.5", Click }, 0.1f), 3);
            var starts = new List<int>();
            // A frame counts as a start when its printed output mentions the clip, so the list
            // must produce exactly two starts in 45 frames.
            for (int frame = 1; frame <= 45; frame++)
                if (World.Printed(() => Frames(1)).Contains("Sound: Button - Click")) starts.Add(frame);
            Assert.Equal(2, starts.Count);
            Assert.Equal(1, starts[0]);
            // The second click must start at frame 24 or 25; the range absorbs rounding of frame
            // time.
            Assert.InRange(starts[1], 24, 25);
        }

        [Fact]
        public void PlayMusicRestartsOnlyAnotherOrAStoppedClip()
        {
            Menu();
            // The first active AudioSource under the root named View serves as an explicit music
            // source.
            AudioSource menuMusic = EngineHost.Roots.First(r => r.name == "View").GetComponentsInChildren<AudioSource>()[0];
            Assert.Equal(0.2f, AudioController.PlayMusic(Click, menuMusic), 3);
            Assert.Equal(0.2f, AudioController.PlayMusic(Click), 3);
            // Asking for the clip already playing, with or without the explicit source, returns 0
            // and prints nothing.
            Assert.Equal("", World.Printed(() => Assert.Equal(0, AudioController.PlayMusic(Click) + AudioController.PlayMusic(Click, menuMusic))));
            AudioController.StopMusic(menuMusic);
            // After StopMusic the same clip starts again on that source.
            Assert.Equal(0.2f, AudioController.PlayMusic(Click, menuMusic), 3);
            Assert.Contains("  music at (0.00, 0.00) playing Button - Click\n", Shown());
        }

        [Fact]
        public void ReleaseStopsWhatWasPlayedAndKeepsTheMusicOnceWhenAsked()
        {
            Menu();
            AudioController.PlaySound(Click);
            AudioController.PlayMusic(Click);
            // Only the next Release spares the music: the first Release leaves one source playing
            // and the second stops it too.
            AudioController.DoNotReleaseMusic();
            AudioController.Release();
            Assert.Equal(1, Count(Pool(), "playing"));
            AudioController.Release();
            Assert.Equal(0, Count(Pool(), "playing"));
        }

        [Fact]
        public void CrossFadeFadesOutSwapsAndFadesBackToTheOldVolume()
        {
            Menu();
            AudioController.PlayMusic(Click);
            AudioController.SetMusicVolume(0.6f);
            AudioSource music = AudioController.GetMusicSrc();
            AudioController.CrossFadeMusic(Click);
            // For the first nine frames no clip restarts, while the music volume drops into the
            // 0.01 to 0.5 range from 0.6.
            Assert.DoesNotContain("plays", World.Printed(() => Frames(9)));
            Assert.InRange(music.volume, 0.01f, 0.5f);
            // Within the next seven frames the clip plays again, and twenty frames later the
            // volume is back at 0.6.
            Assert.Contains("Sound: Button - Click plays on ServiceContainer", World.Printed(() => Frames(7)));
            Frames(20);
            Assert.Equal(0.6f, music.volume, 3);
        }

        [Fact]
        public void SettingsMuteAndSetTheVolumeOfWhatWasPlayed()
        {
            Menu();
            AudioController.PlaySound(Click);
            AudioController.PlayMusic(Click);
            GameSettings.EnableSounds(false);
            // Muting sounds marks one source muted; muting music marks a second one.
            Assert.Equal(1, Count(Pool(), "(muted)"));
            GameSettings.EnableMusic(false);
            Assert.Equal(2, Count(Pool(), "(muted)"));
            AudioController.SetSoundsVolume(0.3f);
            AudioController.SetMusicVolume(0.7f);
            // Volume changes still reach muted sources that are playing, so sorted ascending they
            // read 0.3 then 0.7.
            Assert.Equal(new[] { 0.3f, 0.7f }, Sources.Where(s => s.isPlaying).Select(s => s.volume).OrderBy(v => v));
        }

        [Fact]
        public void UnpausingDoesNotReplayAMutedCategoryOrAFinishedSound()
        {
            Menu();
            AudioController.PlaySound(Click);
            AudioController.PlaySound(Click);
            // After seven frames the first two clicks are finished; the third click and the music
            // start after that.
            Frames(7);
            AudioController.PlaySound(Click);
            AudioController.PlayMusic(Click);
            AudioController.Pause(true);
            Assert.Equal(0, Count(Pool(), "playing"));
            GameSettings.EnableMusic(false);
            AudioController.Pause(false);
            // After unpausing, only the third click plays: finished sounds and the muted music
            // category stay silent.
            Assert.Equal(1, Count(Pool(), "playing"));
        }

        [Fact]
        public void ClipPlaysAtTheCameraOnlyWithSoundsOn()
        {
            Menu();
            Camera.main.transform.position = new Vector3(1, 2, -10);
            AudioClip clip = LanguageAudio.GetSoundByName(Click, true);
            AudioController.PlaySound(clip, new Vector3(5, 5, 0));
            // The clip is reported at the camera's x and y (1, 2), not at the (5, 5) passed to
            // PlaySound.
            Assert.Contains("\nOne shot audio at (1.00, 2.00) playing Button - Click\n", Shown());
            GameSettings.EnableSounds(false);
            // With sounds off, playing the clip prints nothing.
            Assert.Equal("", World.Printed(() => AudioController.PlaySound(clip)));
        }

        [Fact]
        public void SettingsTogglesSaveTheirStateAndShowItAfterARestart()
        {
            string[] toggles = { "MusicToggle", "SoundsToggle", "VibroToggle" };
            var p = new Player().Play("click SettingsButton", "click MusicToggle", "click SoundsToggle", "click VibroToggle", "show");
            Assert.All(toggles, t => Assert.EndsWith(" on", p.Line(t)));
            // The ServiceContainer line must mention "Click (muted)" four times after the four
            // clicks.
            Assert.Equal(4, Count(p.Line("ServiceContainer"), "Click (muted)"));
            Assert.Contains("GameSettings:music\t0\nGameSettings:sounds\t0\nGameSettings:vibro\t0", p.Prefs);
            p.Play("click SettingsButton", "show", "click MusicToggle", "click SoundsToggle", "click VibroToggle", "show");
            // The second Play on the same Player first shows every toggle still ending in on;
            // after one more click each line ends in off and the prefs flip from 0 to 1.
            Assert.All(toggles, t => Assert.EndsWith(" on", p.Line(t, 0)));
            Assert.All(toggles, t => Assert.EndsWith(" off", p.Line(t)));
            Assert.Contains("GameSettings:music\t1\nGameSettings:sounds\t1\nGameSettings:vibro\t1", p.Prefs);
        }

        [Fact]
        public void ButtonClickSoundPlaysTheClickAndVibratesOnlyWithVibroOn()
        {
            Menu();
            // A click plays the click sound and then prints a 10 ms vibration.
            Assert.Contains("Sound: Button - Click plays on ServiceContainer\nVibrator: vibrate 10 ms\n", World.Printed(() => World.Run("click SettingsButton")));
            GameSettings.EnableVibro(false);
            // With vibro off, the same click prints no Vibrator line.
            Assert.DoesNotContain("Vibrator", World.Printed(() => World.Run("click SettingsButton")));
        }
    }
}
