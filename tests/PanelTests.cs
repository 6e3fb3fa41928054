/*
 * Tests the menu's overlays: the settings panel with its blocker and lock event, and the quit menu
 * opened by Escape. The first test drives the shared in-process host and records the lock events.
 * The second runs the example as a process and compares its shows.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
    public class PanelTests
    {
        [Fact]
        public void SettingsLockAndTheBlockerClosesAndUnlocks()
        {
            World.Load("menu");
            var locks = new List<bool>();
            // The handler is removed in finally so that it does not outlive the test in the shared
            // host.
            CanvasBlocker.Callback record = locks.Add;
            CanvasBlocker.OnCanvasLocked += record;
            try
            {
                string opened = World.Printed(() => World.Run("click SettingsButton", "wait 1", "show"));
                Assert.Equal(new[] { true }, locks);
                string closed = World.Printed(() => World.Run("click Blocker", "wait 1", "show"));
                Assert.Equal(new[] { true, false }, locks);
                Assert.Contains("\n    SettingsPanel at", opened);
                Assert.Contains("\n    Blocker at", opened);
                Assert.DoesNotContain("Promo", opened);
                // While the panel is open, all five menu buttons have their colliders off.
                Assert.Equal(5, opened.Split('\n').Count(l => l.Contains("#but") && l.EndsWith("collider off")));
                Assert.DoesNotContain("Blocker at", closed);
                Assert.Contains("\n  Promo at", closed);
                Assert.DoesNotContain("collider off", closed);
                // Opening and closing again at once must still leave Promo shown and the play
                // button clickable.
                World.Run("click SettingsButton", "click SettingsButton", "wait 1");
                Assert.True(World.Find("Promo").activeSelf && World.Find("play").GetComponent<UnityEngine.BoxCollider>().enabled);
            }
            finally { CanvasBlocker.OnCanvasLocked -= record; }
        }

        [Fact]
        public void EscapeShowsQuitMenuCancelHidesOkQuits()
        {
            var player = new Player().Play("key Escape", "wait 1", "show", "click Cancel", "wait 1", "show", "key Escape", "wait 1", "click OK");
            Assert.Contains("at (0.00, 0.00)", player.Line("QuitPanel", 0));
            Assert.Contains("alpha 0.80", player.Line("QuitShade", 0));
            Assert.Equal(1, player.Count("music", 0));
            // Show 0 is the open quit menu: panel centred, shade at 0.80, five buttons locked.
            Assert.Equal(5, player.Shown(0).Count(l => l.Contains("#but") && l.EndsWith("collider off")));

            Assert.Null(player.Line("QuitBack", 1));
            // After Cancel, the last top-level music line is still playing and no collider is off.
            Assert.Contains("playing music", player.Shown(1).Last(l => l.StartsWith("  music ")));
            Assert.DoesNotContain("collider off", string.Join("\n", player.Shown(1)));
            Assert.Contains("> click OK\nApplication.Quit", player.Output);
        }
    }
}
