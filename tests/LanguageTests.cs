/*
 * Tests language choice in the menu. Picking a language marks it in the list, changes the button
 * sprite, the localized texts and the sounds, and the choice is still in force at the next start.
 * The first test runs the example as a separate process; the others drive the shared in-process
 * host to check that the list slides open and back and scrolls to the current language.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Languages;

namespace Tests
{
    public class LanguageTests
    {
        [Fact]
        public void ChosenLanguageShowsEverywhereAndIsKept()
        {
            var player = new Player().Play("click LangButton", "click French", "show", "click Russian", "show", "tap play", "wait 1", "tap exit", "wait 1", "show");
            void Chosen(string lang, int show)
            {
                Assert.Contains("sprite " + lang, player.Line("LangButton", show));
                // The chosen language's line is the only line ending in " on".
                Assert.Equal(player.Line(lang, show), Assert.Single(player.Shown(show), l => l.EndsWith(" on")));
            }
            Chosen("French", 0);
            Chosen("Russian", 1);
            // Show -1 is the menu after coming back from the game.
            Assert.Contains("text \"Если тебе", player.Line("RateText"));
            Assert.Contains("Sound: snd_ru plays on RateMe", player.Output);

            // A new process in the same directory reads the saved choice.
            player.Play("show");
            Chosen("Russian", 0);
        }

        [Fact]
        public void ListSlidesOpenAndBack()
        {
            World.Load("menu");
            Transform panel = World.Find("LangPanel").transform, arrow = World.Find("LangArrow").transform;
            World.Run("click LangButton", "wait 1");
            Assert.Equal(new Vector3(0, -400, 0), panel.localPosition);
            Assert.Equal(180, arrow.localEulerAngles.z, 0.01f);
            World.Run("click LangButton", "wait 1");
            Assert.Equal(Vector3.zero, panel.localPosition);
            // w and -w both mean no rotation, hence the absolute value.
            Assert.Equal(1, System.Math.Abs(arrow.localRotation.w), 0.0001f);
        }

        [Fact]
        public void OpeningScrollsToTheCurrentLanguage()
        {
            Language before = GetLanguage();
            try
            {
                // The first, a middle one (1 - index / (count - 1)) and the last of six.
                foreach (var (lang, pos) in new[] { (Language.English, 1f), (Language.German, 3 / 5f), (Language.Spanish, 0f) })
                {
                    SetLanguage(lang);
                    World.Load("menu");
                    ScrollRect scroll = World.Find("LangScroll").GetComponent<ScrollRect>();
                    // The scroll is moved away first, so the checked position comes from opening
                    // the list. German at index 2 gives 1 - 2/5 = 0.6.
                    scroll.verticalNormalizedPosition = 0.5f;
                    World.Run("click LangButton");
                    Assert.Equal(pos, scroll.verticalNormalizedPosition, 0.001f);
                }
            }
            finally { SetLanguage(before); }
        }
    }
}
