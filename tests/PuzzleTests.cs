/*
 * Tests the puzzle scene. Most tests read Session, a single process run with numbered shows. In
 * it, two pictures are solved, one drop goes wrong, a balloon is tapped, and Next leads back to
 * the first picture. The other tests drive the shared in-process host with Load, Press and Frames
 * to check timing and scaling.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Tests.World;

namespace Tests
{
    public class PuzzleTests
    {
        /// <summary>
        /// Sixteen commands: for each i from 1 to 4, press on Slot i, move to Place i, release
        /// there, then wait 0.2 s.
        /// </summary>
        static readonly string[] Solve = Enumerable.Range(1, 4).SelectMany(i => new[] { "down Slot" + i, "move Place" + i, "up Place" + i, "wait 0.2" }).ToArray();

        // Two pictures played to the end with one wrong drop; the show numbers are in the comments.
        static readonly Lazy<Player> Session = new(() => new Player().Play(new[] { "tap play", "wait 1", "show", // 0
            "down Slot1", "move Place2", "show", "up Place2", "wait 1", "show" } // 1, 2
            .Concat(Solve).Concat(new[] { "show", "wait 3", "show", "wait 3.7", "show", "wait 1", "show", // 3, 4, 5, 6
                "click Next", "wait 0.2", "show", "wait 2", "show" }) // 7, 8
            .Concat(Solve).Concat(new[] { "show", "tap Ball(Clone)", "show", // 9, 10
                "wait 8", "click Next", "wait 2", "show" }).ToArray())); // 11

        static Player Round => Session.Value;

        /// <summary>
        /// The two shows may hold different pictures; the name that is present tells which.
        /// </summary>
        static string Picture(int show) => Round.Line("Picture4(Clone)", show) != null ? "Picture4(Clone)" : "Picture3(Clone)";

        static string[] Balls(int show) => Round.Shown(show).Where(l => l.StartsWith("Ball(Clone)")).ToArray();

        /// <summary>
        /// Parses group 1 with the invariant culture, so "alpha 0.80" with "alpha (.*)" gives 0.8.
        /// </summary>
        static float Number(string line, string pattern) => float.Parse(Regex.Match(line, pattern).Groups[1].Value, CultureInfo.InvariantCulture);

        static Transform Press(string name)
        {
            Transform t = Find(name).transform;
            // Puts the pointer down at the object's screen position, as seen by the main camera.
            Input.SetPointer(Camera.main.WorldToScreenPoint(t.position), true);
            return t;
        }

        [Fact]
        public void LoadFillsTheSlotsForThreeAndFourPieces()
        {
            foreach (int show in new[] { 0, 8 })
            {
                // Four slots are 0.5 apart from 0.75 down to -0.75, and three are 0.55 apart. Any
                // slot beyond the piece count must be absent.
                string[] ys = Picture(show) == "Picture4(Clone)" ? new[] { "0.75", "0.25", "-0.25", "-0.75" } : new[] { "0.55", "0.00", "-0.55" };
                Assert.StartsWith("  " + Picture(show) + " at (0.31, 0.00)", Round.Line(Picture(show), show));
                for (int i = 0; i < 4; i++)
                    Assert.Equal(i < ys.Length ? $"  Slot{i + 1} #item at (-1.40, {ys[i]}) sprite small{i + 1} alpha 1.00" : null, Round.Line("Slot" + (i + 1), show));
            }
        }

        [Fact]
        public void DownTakesAPieceThatFollowsThePointer()
        {
            Assert.Contains("> down Slot1\nSound: scaleUP plays on scaleUP", Round.Output);
            Assert.StartsWith("Piece(Clone) at (0.81, 0.50) sprite big1", Round.Line("Piece(Clone)", 1));
            Assert.Null(Round.Line("Slot1", 1));
            Load("game");
            Press("Slot1");
            Frames(1);
            Transform piece = EngineHost.Roots.First(g => g.name == "Piece(Clone)").transform;
            // One frame after the press the piece is still growing; after ten frames it has
            // reached the root's scale.
            Assert.InRange(piece.localScale.x, 0.45f * C_LocaPosition.m_proporScale, 0.6f);
            Frames(9);
            Assert.Equal(C_LocaPosition.m_proporScale, piece.localScale.x);
        }

        [Fact]
        public void WrongDropFliesBackToTheSlot()
        {
            Assert.Contains("> up Place2\nSound: movingNOT plays on movingNOT", Round.Output);
            Assert.Null(Round.Line("Piece(Clone)", 2));
            Assert.Contains("sprite small1", Round.Line("Slot1", 2));
            // Place1 never got the big sprite, so the piece was not placed.
            Assert.DoesNotContain("big", Round.Line("Place1", 2));
        }

        [Fact]
        public void RightDropFillsThePlaceWithStars()
        {
            Assert.Contains("> up Place1\nSound: movingOK plays on movingOK", Round.Output);
            Assert.EndsWith("Place1 at (-0.19, 0.50) sprite big1 alpha 1.00 collider off", Round.Line("Place1", 3));
            // The right drop leaves the place filled and no longer clickable, with at least eight
            // stars.
            Assert.True(Round.Count("Star(Clone)", 3) >= 8);
        }

        [Fact]
        public void CompletionRaisesBalloonsApplauseAndLaterTheNextButton()
        {
            foreach (int show in new[] { 3, 9 }) Assert.Equal(21, Balls(show).Length);
            Assert.Contains("playing aplodisment", Round.Line("aplodisment", 3));
            // Shows 3 to 6 fall 0.2, 3.2, 6.9 and 7.9 s after the last drop, so Next appears
            // between 6.9 and 7.9 s.
            Assert.Null(Round.Line("Next", 5));
            Assert.NotNull(Round.Line("Next", 6));
        }

        [Fact]
        public void NextFadesToTheOtherPictureAndBackToAnUntouchedFirst()
        {
            // Show 7, taken 0.2 s after Next, catches the fader part way.
            Assert.True(Number(Round.Line("Fader", 7), "alpha (.*)") > 0.1f);
            Assert.NotEqual(Picture(0), Picture(8));
            Assert.Null(Round.Line(Picture(0), 8));
            Assert.Equal(Picture(0), Picture(11));
            // Back at the first picture, the places match show 0, so the earlier solve left
            // nothing behind.
            Assert.Equal(Round.Shown(0).Where(l => l.Contains("Place")), Round.Shown(11).Where(l => l.Contains("Place")));
            foreach (int show in new[] { 8, 11 }) Assert.Null(Round.Line("Next", show));
        }

        [Fact]
        public void BalloonLeftAloneRisesFadesAndGoes()
        {
            // Balls are matched by their order in the tree across shows 3, 4 and 5.
            string[][] life = { Balls(3), Balls(4), Balls(5) };
            for (int i = 0; i < 21; i++)
            {
                float[] y = life.Select(b => Number(b[i], @", (.*)\)")).ToArray(), alpha = life.Select(b => Number(b[i], "alpha (.*)")).ToArray();
                // Each ball keeps rising, while its alpha climbs to exactly 1 at show 4 and falls
                // again by show 5.
                Assert.True(y[0] < y[1] && y[1] < y[2] && alpha[0] < alpha[1] && alpha[2] < alpha[1], string.Join(" / ", life.Select(b => b[i])));
                Assert.Equal(1, alpha[1]);
            }
            Assert.Empty(Balls(6));
        }

        [Fact]
        public void BalloonTappedPops()
        {
            Assert.Contains("> tap Ball(Clone)\nSound: ballLup plays on ballLup", Round.Output);
            Assert.Equal(20, Balls(10).Length);
            Load("game");
            // The View's C_View is switched off before one ball is made at the origin from the
            // first ml_ballOR prefab.
            EngineHost.Roots.First(g => g.name == "View").GetComponent<C_View>().enabled = false;
            var ball = (GameObject)UnityEngine.Object.Instantiate(EngineHost.Roots.First(g => g.name == "Game").GetComponent<C_Game>().ml_ballOR[0], Vector3.zero, Quaternion.identity);
            Frames(3);
            Press("Ball(Clone)");
            Frames(3);
            // The == operator reports a destroyed object as null.
            Assert.True(ball == null);
        }

        [Fact]
        public void FishFollowsTheHeldPointerAndStaysWhereReleased()
        {
            Player p = new Player().Play("tap play", "wait 1", "down fish", "move 900,300", "show", "up 900,300", "move 640,700", "show");
            // The fish followed the pointer to 900,300 and did not move with the later move after
            // release.
            foreach (int show in new[] { 0, 1 }) Assert.StartsWith("fish #fish at (0.72, -0.17)", p.Line("fish", show));
        }

        [Fact]
        public void EscapeGoesToTheMenu()
        {
            Player p = new Player().Play(new[] { "tap play", "wait 1" }.Concat(Solve).Concat(new[] { "key Escape", "show" }).ToArray());
            Assert.Contains("> key Escape\nSound: but plays on but", p.Output);
            Assert.NotNull(p.Line("play"));
            Assert.Null(p.Line("Game"));
        }

        [Fact]
        public void PictureRootAndBordersFollowTheScreen()
        {
            Load("menu");
            // The aspect is 1280/720 ≈ 1.77778, and 1.77778 / 1.77875 ≈ 0.999454. So scale = 1 -
            // 0.000546 × 2 ≈ 0.99891.
            float scale = 1 - (1 - 1280f / 720 / 1.77875f) * 2;
            Transform root = new GameObject("Root", typeof(C_LocaPosition)).transform, left = new GameObject("Left", typeof(AutoBorder)).transform;
            var right = new GameObject("Right", typeof(C_AutoBorder));
            right.GetComponent<C_AutoBorder>().me_border = C_AutoBorder.Border.right;
            Assert.Equal(new Vector3(scale, scale, 1), root.localScale);
            Assert.Equal(scale, C_LocaPosition.m_proporScale);
            // Scale is checked before any frame; the borders are checked only after one, at
            // -aspect and +aspect in world x.
            Frames(1);
            Assert.Equal(-1280f / 720, left.position.x, 4);
            Assert.Equal(1280f / 720, right.transform.position.x, 4);
        }

        [Fact]
        public void ButtonPressScalesItAndPutsItBack()
        {
            Load("menu");
            Transform rate = Press("rate");
            Frames(1);
            Input.SetPointer(Vector3.zero, false);
            Frames(1);
            // One frame after release the button is at 1.1, and three frames later it is back at
            // 1.
            Assert.Equal(new Vector3(1.1f, 1.1f, 1), rate.localScale);
            Frames(3);
            Assert.Equal(Vector3.one, rate.localScale);
        }

        [Fact]
        public void StarSpinsAndIsGoneInAboutTwoSeconds()
        {
            var star = new GameObject("Star", typeof(C_Star));
            Frames(30);
            // Thirty frames are 1 s.
            Assert.InRange(star.transform.eulerAngles.z, 270, 340);
            Frames(21);
            Assert.True(star != null);
            // The star still exists at 51 frames (1.7 s) and is gone by 66 (2.2 s).
            Frames(15);
            Assert.True(star == null);
        }
    }
}
