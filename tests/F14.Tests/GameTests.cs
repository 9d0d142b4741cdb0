/*
 * xUnit tests that drive the real game through TheGame. Most bodies run on the game's own thread,
 * step the Director at 60 frames a second with chosen keys held, and read or set private fields by
 * name through reflection. One game instance is shared by every test, so most tests begin with
 * Director.Reset or FirstEnemy to start from a fresh game.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using F14.Common;
using Xunit;
using static F14.Tests.TheGame;

namespace F14.Tests
{
    public class GameTests
    {
        /// <summary>
        /// This is where the player is expected after a reset: the middle of the 800-wide window,
        /// 100 pixels above the 600 bottom.
        /// </summary>
        static readonly Vector2 bottomCentre = new Vector2(400, 500);

        [Fact]
        public void StartsWithThePlayerBottomCentreWithThreeLives()
        {
            Run((g, d) =>
            {
                // Only width and height are compared, because ClientBounds also carries the
                // window's position on screen.
                Assert.Equal(new Rectangle(0, 0, 800, 600), new Rectangle(0, 0, g.Window.ClientBounds.Width, g.Window.ClientBounds.Height));
                d.Reset();
                Assert.Equal(bottomCentre, d.p1.Pos);
                Assert.False(d.p1.IsDestroyed);
                Assert.Equal(3, d.p1.lives);
            });
        }

        [Fact]
        public void PlayerFliesByKeysAndStaysInsideTheWindow()
        {
            Run((g, d) =>
            {
                d.Reset();
                Step(d, 10, Keys.D);
                // Ten frames with D held move the player from 400 to 460, which is 60 pixels over
                // 10 frames.
                Assert.Equal(460, d.p1.Pos.X);
                Assert.Equal(100, d.p1.Frame.X); // the right-banking frame
                d.p1.Pos = new Vector2(-100, -100);
                Step(d, 1);
                // Placed off the top-left corner, the player is pulled back to (25, 40) in one
                // frame. Placed past the bottom-right, it ends at (775, 560), the same 25 and 40
                // margins from the right and bottom edges.
                Assert.Equal(new Vector2(25, 40), d.p1.Pos);
                d.p1.Pos = new Vector2(900, 700);
                Step(d, 1);
                Assert.Equal(new Vector2(775, 560), d.p1.Pos);
            });
        }

        [Fact]
        public void ShotsLeaveAtThePoolRateFlyUpAndAreRecycled()
        {
            Run((g, d) =>
            {
                d.Reset();
                SceneCollection pool = d.p1.GroupProjectiles[0];
                Step(d, 30, Keys.Space); // half a second at one shot per 0.15 s
                List<SceneItem> shots = pool.Where(s => !s.IsDestroyed).ToList();
                // Half a second at one shot per 0.15 s is 3.33 intervals, so the test accepts two
                // or three live shots rather than fix where the first launch falls.
                Assert.InRange(shots.Count, 2, 3);
                float y = shots[0].Pos.Y;
                Step(d, 1);
                // The shot is 7 pixels higher after one frame, so player shots climb a fixed 7
                // pixels a frame.
                Assert.Equal(y - 7, shots[0].Pos.Y);
                // 90 more frames at 7 pixels each is 630 pixels, enough to carry any shot past the
                // top of a 600-high window, so every shot must be destroyed and free for reuse.
                Step(d, 90);
                Assert.True(pool.IsAllDestroyed());
            });
        }

        [Fact]
        public void ScriptRunsInTimeOrderSpeedsUpAtTheWarningsAndEndsWithTheUfo()
        {
            Run((g, d) =>
            {
                d.Reset();
                var script = Get<List<ScriptItem>>(d, "Script");
                // The start times are compared with a sorted copy of themselves, so the script
                // list must already be in ascending time order.
                Assert.Equal(script.Select(s => s.Start).OrderBy(t => t), script.Select(s => s.Start));
                ScriptItem ufo = script.Last();
                Assert.Equal(TextureType.ufo, ufo.EnemyAttrib.TexType);
                Assert.Equal(60, ufo.EnemyAttrib.Health);
                Assert.Equal(100, ufo.EnemyAttrib.Points);

                // Squads spawn as the timeline reaches them.
                var enemies = Get<SceneCollection>(d, "Enemies");
                float first = script.First(s => s.Action == ScriptItem.ActionType.AddEnemy).Start;
                // This steps to two frames short of the first AddEnemy time, when no enemy may be
                // alive, then three frames past that, when exactly one is. For example, a start of
                // 3 s gives 178 frames, then 181 frames.
                Step(d, (int)(first * 60) - 2);
                Assert.True(enemies.IsAllDestroyed());
                Step(d, 3);
                Assert.Single(enemies, e => !e.IsDestroyed);
                // Clouds respawn with a frame from inside their sheet.
                Assert.All(Get<SceneCollection>(d, "clouds").Where(c => !c.IsDestroyed), c => Assert.True(c.Frame.Right <= c.T2D.Width));

                // The background speeds up from the first warning on.
                float warning = script.First(s => s.Sound == Sounds.warning2 && s.Action == ScriptItem.ActionType.PlaySound).Start;
                // The value is cast to double because gtt is read back as a double and
                // reflection's SetValue does not widen a float. Jumping straight to the warning
                // time lets one step pass it without playing the whole timeline.
                Set(d, "gtt", (double)warning);
                Step(d, 1);
                Assert.Equal(2, Get<ScrollingBackground>(d, "bg1").speed);
                Assert.Equal(3, Get<ScrollingBackground>(d, "bg2").speed);
            });
        }

        [Fact]
        public void SquadSentinelsPickRandomColumnsAnywhereOrInTheMiddleHalf()
        {
            Run((g, d) =>
            {
                d.Reset();
                var squads = Get<List<ScriptItem>>(d, "Script").Where(s => s.Action == ScriptItem.ActionType.AddEnemy).ToList();
                var anywhere = squads.Take(10).Select(s => s.EnemyAttrib.X).ToList();            // -1
                var middle = squads.Where(s => s.EnemyAttrib.TexType == TextureType.hind).Select(s => s.EnemyAttrib.X).ToList(); // -2
                // The first ten squads must land from 50 to 749, keeping 50 pixels from each side
                // of the 800 width. Hind squads must land from 200 to 599, the middle half.
                Assert.All(anywhere, x => Assert.InRange(x, 50, 749));
                Assert.All(middle, x => Assert.InRange(x, 200, 599));
                // Each set must hold at least two different columns, so a constant column fails
                // even when it lies in range.
                Assert.True(anywhere.Distinct().Count() > 1 && middle.Distinct().Count() > 1);
                Assert.All(squads.Where(s => s.EnemyAttrib.MovePattern == SceneItem.moveType.SweepLeft), s => Assert.Equal(600, s.EnemyAttrib.X));
            });
        }

        [Fact]
        public void LivingEnemyFiresAimedShotsAtThePlayer()
        {
            Run((g, d) =>
            {
                Enemy e = FirstEnemy(d);
                SceneCollection pool = e.GroupProjectiles[0];
                // Waits up to 6000 frames for the enemy's pool to launch a shot, then takes the
                // direction from the shot to the player. With no keys held the player stays put,
                // so after one frame the shot's movement must match that direction within 0.01.
                StepUntil(d, () => !pool.IsAllDestroyed());
                SceneItem shot = pool.First(s => !s.IsDestroyed);
                Vector2 from = shot.Pos;
                Vector2 aim = Vector2.Normalize(d.p1.Pos - from);
                Step(d, 1);
                Assert.True(Vector2.Distance(aim, Vector2.Normalize(shot.Pos - from)) < 0.01f);
            });
        }

        [Fact]
        public void KillingShotScoresAndExplodesWhileAWoundCostsOneHitPointAndTheShot()
        {
            Run((g, d) =>
            {
                Enemy e = FirstEnemy(d);
                // HighScore is zeroed first, so the later check shows that the kill itself raised
                // it to the score.
                Set(d, "HighScore", 0);
                var shot = (Projectile)d.p1.GroupProjectiles[0][0];
                // Health 2 makes the first hit a wound that leaves 1 and the second hit a kill.
                e.Health = 2;
                // The pool's first shot is reset and laid on the enemy directly, so the next
                // frame's collision check finds the overlap without waiting for a real launch.
                shot.Reset();
                shot.Pos = e.Pos;
                Step(d, 1);
                Assert.Equal(1, e.Health);
                Assert.False(e.IsDestroyed);
                Assert.True(shot.IsDestroyed);
                // A hit that does not kill adds no score.
                Assert.Equal(0, d.score);

                shot.Reset();
                shot.Pos = e.Pos;
                Step(d, 1);
                Assert.True(e.IsDestroyed);
                Assert.Equal(e.Points, d.score);
                Assert.Equal(d.score, Get<int>(d, "HighScore"));
                // An explosion is expected at the enemy's final position.
                Assert.Contains(Get<SceneCollection>(d, "Explosions"), x => !x.IsDestroyed && x.Pos == e.Pos);
            });
        }

        [Fact]
        public void PlayerLosesALifeToACollisionOrAShotButNotInItsFirstTwoSeconds()
        {
            Run((g, d) =>
            {
                Enemy e = FirstEnemy(d);
                // A lifeTime of 1 falls inside the player's first two seconds, when a collision
                // costs no life; 3 falls past them.
                d.p1.lifeTime = 1;
                e.Pos = d.p1.Pos;
                Step(d, 1);
                Assert.Equal(3, d.p1.lives);

                d.p1.lifeTime = 3;
                Step(d, 1);
                Assert.Equal(2, d.p1.lives);
                Assert.True(e.IsDestroyed);
                // After losing a life the player is back at bottom centre and alive.
                Assert.Equal(bottomCentre, d.p1.Pos);
                Assert.False(d.p1.IsDestroyed);

                var shot = (Projectile)e.GroupProjectiles[0][0];
                shot.Reset();
                shot.Pos = d.p1.Pos;
                // lifeTime is set past two seconds again before the enemy shot is laid on the
                // player.
                d.p1.lifeTime = 3;
                Step(d, 1);
                Assert.Equal(1, d.p1.lives);
                Assert.True(shot.IsDestroyed);
            });
        }

        [Fact]
        public void LastLifeEndsTheGameAndHomeStartsANewOne()
        {
            Run((g, d) =>
            {
                Enemy e = FirstEnemy(d);
                d.p1.lives = 1;
                d.p1.lifeTime = 3;
                e.Pos = d.p1.Pos;
                Step(d, 1);
                Assert.True(Get<bool>(d, "isGameOver"));
                Assert.True(d.p1.IsDestroyed);

                Hold(Keys.Home);
                // A real frame is run because the restart happens in F14Game.Update. Step last
                // read the keyboard with no keys held, so IM sees Home as freshly pressed and
                // calls director.Reset once.
                g.RunOneFrame(); // F14Game.Update
                Assert.False(Get<bool>(d, "isGameOver"));
                Assert.Equal(0, d.score);
                Assert.Equal(3, d.p1.lives);
                Assert.False(d.p1.IsDestroyed);
            });
        }

        [Fact]
        public void SpentScriptStartsTheLevelAgainOnceEveryEnemyIsGoneKeepingScoreAndLives()
        {
            Run((g, d) =>
            {
                FirstEnemy(d);
                d.score = 42;
                d.p1.lives = 2;
                // Setting scriptIndex to the script's length makes the script look spent while an
                // enemy is still alive.
                Set(d, "scriptIndex", Get<List<ScriptItem>>(d, "Script").Count);
                Step(d, 1);
                // gtt still above 5 shows the level did not restart while that enemy lived.
                Assert.True(Get<double>(d, "gtt") > 5);
                Get<SceneCollection>(d, "Enemies").DestroyAll();
                // Once every enemy is destroyed, the next frame puts gtt and scriptIndex back to
                // 0, while the score of 42 and the 2 lives carry over.
                Step(d, 1);
                Assert.Equal(0, Get<double>(d, "gtt"));
                Assert.Equal(0, Get<int>(d, "scriptIndex"));
                Assert.Equal(42, d.score);
                Assert.Equal(2, d.p1.lives);
            });
        }

        [Fact]
        public void RateTimerRestartsAtZeroAndAZeroRateIsAlwaysReady()
        {
            var pool = new SceneCollection { TargetRate = 0.25f };
            pool.Update(0.3f, new GameTime());
            Assert.True(pool.HasReachedTarget());
            // If the 0.05 s left over from 0.3 were kept, adding 0.2 would reach 0.25. A false
            // result therefore shows the timer counts from zero after reporting true.
            pool.Update(0.2f, new GameTime());
            Assert.False(pool.HasReachedTarget());
            var free = new SceneCollection();
            // A pool left at its default rate reports ready on every call, even twice in a row.
            free.Update(1, new GameTime());
            Assert.True(free.HasReachedTarget());
            Assert.True(free.HasReachedTarget());
        }

        [Fact]
        public void BounceAndBounceBoxTurnAtTheirLimits()
        {
            Run((g, d) =>
            {
                d.Reset();
                var e = (Enemy)Get<SceneCollection>(d, "Enemies")[0]; // destroyed: it moves but does not fire
                e.T2D = Get<TextureCache>(d, "textureCache").GetTexture(TextureType.harrierWhite); // 48x64
                e.BBSize = SceneItem.bbType.largest;
                e.MovePattern = SceneItem.moveType.BounceBox;
                // From (1000, 1000) with both speeds 1, the enemy is clamped to (776, 300) and
                // both speeds reversed. 776 is 800 less half the 48 width, and 300 is the bottom
                // of the upper-half box.
                e.Pos = new Vector2(1000, 1000);
                e.SpeedH = e.SpeedV = 1;
                e.Update(0, new GameTime());
                Assert.Equal(new Vector2(776, 300), e.Pos); // the box is the upper half
                Assert.Equal(-1, e.SpeedH);
                Assert.Equal(-1, e.SpeedV);
                e.Pos = new Vector2(400, -50);
                e.lifeTime = 0;
                // At y -50 with lifeTime 0 the enemy just moves to -51, unclamped. With lifeTime
                // 5, the same call clamps it to 32, half of 64, the larger side, and turns SpeedV
                // to 1.
                e.Update(0, new GameTime());
                Assert.Equal(-51, e.Pos.Y); // still flying in
                e.lifeTime = 5;
                e.Update(0, new GameTime());
                Assert.Equal(32, e.Pos.Y);
                Assert.Equal(1, e.SpeedV);

                e.MovePattern = SceneItem.moveType.Bounce;
                e.Pos = new Vector2(1000, 1000);
                e.Update(0, new GameTime());
                // 800 and 600, each less the 32 radius, give (768, 568).
                Assert.Equal(new Vector2(768, 568), e.Pos); // the window less the bounding radius
            });
        }

        [Fact]
        public void BackgroundStacksItsTexturesInOrderAndWrapsAfterOneFullCycle()
        {
            Run((g, d) =>
            {
                // Two 300-high textures make a 600-pixel cycle. Every update passes 0 as elapsed,
                // yet 600 updates take moveY to -600 and the 601st wraps it to 0, so the scroll
                // moves one pixel per update.
                var bg = new ScrollingBackground(g, g.GraphicsDevice, new Texture2D(g.GraphicsDevice, 8, 300), new Texture2D(g.GraphicsDevice, 8, 300));
                for (int i = 0; i < 600; i++)
                    bg.Update(0);
                Assert.Equal(-600, Get<int>(bg, "moveY"));
                bg.Update(0);
                Assert.Equal(0, Get<int>(bg, "moveY"));

                // Textures half the window wide stretch across it but keep their height: the first
                // fills the bottom half, the second the top half, and the other way round downward.
                var red = Filled(g.GraphicsDevice, Color.Red);
                var blue = Filled(g.GraphicsDevice, Color.Blue);
                Assert.Equal(new[] { Color.Blue, Color.Red }, Shown(g, new ScrollingBackground(g, g.GraphicsDevice, red, blue)));
                var down = new ScrollingBackground(g, g.GraphicsDevice, red, blue);
                down.Direction = -1;
                Assert.Equal(new[] { Color.Red, Color.Blue }, Shown(g, down));
            });
        }

        /// <summary>
        /// A 400×300 texture of one colour, half the window in each direction.
        /// </summary>
        static Texture2D Filled(GraphicsDevice device, Color colour)
        {
            var t = new Texture2D(device, 400, 300);
            t.SetData(Enumerable.Repeat(colour, 400 * 300).ToArray());
            return t;
        }

        // The colours at the middle of the window's top and bottom halves once the background is drawn.
        static Color[] Shown(Game g, ScrollingBackground bg)
        {
            using (var target = new RenderTarget2D(g.GraphicsDevice, 800, 600))
            using (var batch = new SpriteBatch(g.GraphicsDevice))
            {
                g.GraphicsDevice.SetRenderTarget(target);
                g.GraphicsDevice.Clear(Color.Black);
                batch.Begin();
                bg.Draw(batch);
                batch.End();
                g.GraphicsDevice.SetRenderTarget(null);
                var pixels = new Color[800 * 600];
                target.GetData(pixels);
                // Rows 150 and 450 at column 400 are the centres of the top and bottom halves,
                // indexed as row times 800 plus column.
                return new[] { pixels[150 * 800 + 400], pixels[450 * 800 + 400] };
            }
        }

        [Fact]
        public void ExplosionEndsAfterItsLastFrame()
        {
            Run((g, d) =>
            {
                var x = (AnimatedTexture)Get<SceneCollection>(d, "Explosions")[0];
                // Reset makes the pooled explosion live with lifeTime 0, so the updates that
                // follow set its lifeTime exactly.
                x.Reset();
                // 0.46 s must show frame 9 and 0.51 s must end the explosion, which implies ten
                // frames of 0.05 s.
                x.Update(0.46f, new GameTime());
                Assert.False(x.IsDestroyed);
                Assert.Equal(x.GetFrame(9), x.Frame);
                x.Update(0.05f, new GameTime());
                Assert.True(x.IsDestroyed);
            });
        }
    }
}
