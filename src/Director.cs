/*
 * Runs one level of a vertical scrolling shooter. It builds pools of clouds, enemies and
 * explosions once. It turns a hand-built timeline of enemy spawns, sounds, background speed
 * changes and text messages into lists, then plays them back against a running game clock each
 * frame. LoadResources must run before Update or Draw, since it creates the player, backgrounds,
 * pools and script they use. Update advances the clock and every object, fires each script item
 * that has come due, replays the timeline once it is spent and the screen is clear, and resolves
 * hits. Draw renders the layers, score text, timed messages and the player.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using F14.Common;

namespace F14
{
    class Director
    {
        /// <summary>
        /// Created in LoadResources and null until then; every update, draw and collision step uses
        /// it.
        /// </summary>
        public Player p1;

        /// <summary>
        /// Signature shared by the enemy factory methods, so addSquad can build a squad of any kind
        /// from a spawn time and an x position.
        /// </summary>
        delegate ScriptItem CreateEnemy(float aStart, int aX);

        /// <summary>
        /// Default color for the text overloads that take no color.
        /// </summary>
        private Color fontColor = Color.Yellow; 
        /// <summary>
        /// Pool of cloud sprites; slots are recycled when destroyed instead of being allocated
        /// during play.
        /// </summary>
        private SceneCollection clouds = new SceneCollection();
        /// <summary>
        /// Fixed pool of enemy objects, sized in initCollections and filled in LoadResources; each
        /// AddEnemy script item takes over a destroyed slot.
        /// </summary>
        private SceneCollection Enemies = new SceneCollection();
        /// <summary>
        /// Sized ten above the enemy pool, so with 30 enemies there are 40 explosion slots.
        /// </summary>
        private SceneCollection Explosions = new SceneCollection();
        /// <summary>
        /// Set to zero only by a full Reset; Restart keeps it, so the score carries over when the
        /// script loops.
        /// </summary>
        public int score = 0;
        Dictionary<string, Texture2D> TextureCache = new Dictionary<string, Texture2D>();
        /// <summary>
        /// Timed spawns, sounds and background changes. Update consumes it in order through
        /// scriptIndex, so it must stay in order of start time.
        /// </summary>
        private List<ScriptItem> Script = new List<ScriptItem>();
        /// <summary>
        /// Timed on-screen messages, kept apart from Script and never consumed; Draw tests every
        /// entry against the clock on each frame.
        /// </summary>
        private List<ScriptItem> ScriptText = new List<ScriptItem>();
        /// <summary>
        /// Index of the first Script item not yet fired; it only moves forward until a reset puts
        /// it back to zero.
        /// </summary>
        private int scriptIndex = 0;
        /// <summary>
        /// Added to the speeds of each enemy the factory methods build, read at the moment the
        /// script is generated. GenerateScript changes it between squads to vary later waves; the
        /// horizontal one stays zero here.
        /// </summary>
        private float globalSpeedV = 0;
        private float globalSpeedH = 0;

        Random rand;
        Game myGame;
        GameTime myTime;
        GraphicsDevice device;
        XNAExtras.BitmapFont bFont;

        /// <summary>
        /// Source of every texture handed to the player, backgrounds, pools and spawned enemies.
        /// </summary>
        TextureCache textureCache;

        /// <summary>
        /// Window client size captured once in the constructor; spawn positions and most text
        /// placement use these values, while drawTextCenter reads the window size afresh on each
        /// call.
        /// </summary>
        int screenwidth;
        int screenheight;

        /// <summary>
        /// bg1 scrolls three city textures on the back layer; bg2 scrolls clouds above it.
        /// </summary>
        F14.Common.ScrollingBackground bg1;
        F14.Common.ScrollingBackground bg2;

        /// <summary>
        /// Advanced by elapsed on each Update and compared with script start and stop times; every
        /// reset sets it back to zero so the timeline replays.
        /// </summary>
        double gtt = 0; //game total time
        /// <summary>
        /// Set from the player's DoDestroy result in CheckCollisions; while true the script does
        /// not replay and Draw shows the restart prompt.
        /// </summary>
        bool isGameOver = false;
        /// <summary>
        /// Only raised by updateScore and never lowered by any reset, so it lasts for the life of
        /// this object.
        /// </summary>
        int HighScore = 0;
        string version = "v0.61";

        /// <summary>
        /// Keeps the game-over sound to one play per game over; cleared only by a full Reset.
        /// </summary>
        bool playedGameOverVoice;

        // Director handler
        public Director(Game aGame, GameTime aTime, GraphicsDevice aDevice, Random aRand, XNAExtras.BitmapFont aBf)
        {
            // Only stores the dependencies and window size; nothing is loaded here, so
            // LoadResources has to be called before Update or Draw.
            myGame = aGame;
            myTime = aTime;
            device = aDevice;
            rand = aRand;
            bFont = aBf;

            screenheight = aGame.Window.ClientBounds.Height;
            screenwidth = aGame.Window.ClientBounds.Width;
        }
        
        /// <summary>
        /// Must run before the pool loops in LoadResources, since MaxItems sets how many objects
        /// each loop allocates.
        /// </summary>
        private void initCollections()
        {
            clouds.MaxItems = 10;
            clouds.TargetRate = 0.2F;
            
            Enemies.MaxItems = 30;
            Explosions.MaxItems = Enemies.MaxItems + 10;
        }
        // draw text to screen
        public void drawText(Color aColor, int x, int y, string str, float aStart, float aStop, bool isCentered)
        {
            // The window is inclusive at both ends, so two messages that meet at one time, such as
            // one ending at 99 and the next starting at 99, are both drawn on that exact frame.
            // Centered text ignores x and y.
            if (gtt >= aStart && gtt <= aStop)
            {
                if (isCentered)
                    drawTextCenter(aColor, str);
                else
                    drawText(aColor, x, y, str);
            }
        }
        public void drawText(Color aColor, int x, int y, string str)
        {
            // Measures the string with kerning on and passes the measured width to DrawString.
            bFont.KernEnable = true;
            int len = bFont.MeasureString(str);
            bFont.DrawString(x, y, aColor, str, len);
        }
        public void drawText(int x, int y, string str)
        {
            drawText(fontColor, x, y, str);
        }
        public void drawTextCenter(Color aColor, string str)
        {
            bFont.KernEnable = true;
            int len = bFont.MeasureString(str);
            // Centers on both axes from the current window size: for an 800 by 600 window and a
            // 200 pixel wide string the text starts at x = 300, with y halfway down less half a
            // line height.
            bFont.DrawString((myGame.Window.ClientBounds.Width - len) / 2, (myGame.Window.ClientBounds.Height - bFont.LineHeight) / 2, aColor, str, len);
        }
        public void drawTextCenter(string str)
        {
            drawTextCenter(fontColor, str);
        }
        
        /// <summary>
        /// Order matters: collections are sized first, the texture cache must exist before any
        /// texture is fetched, and the player must exist before the bullets and enemies that are
        /// given it.
        /// </summary>
        public void LoadResources()
        {
            initCollections();
            textureCache = new TextureCache(device);
            p1 = new Player(myGame, device, rand, textureCache.GetTexture(TextureType.f14), TextureType.f14, textureCache.GetTexture(TextureType.f14Side));

            // setup some projectiles and add them to the player's defenses
            Projectile bullet = new Projectile(myGame, device, rand, textureCache.GetTexture(TextureType.projectilePhoenix), TextureType.projectilePhoenix, p1, Sounds.DoubleMachineGunFire, false);
            // Player weapon: negative vertical speed sends bullets up the screen, with at most 20
            // in flight.
            bullet.Player1 = p1;
            bullet.TargetRate = 0.15F;
            bullet.SpeedH = 0;
            bullet.SpeedV = -7;
            bullet.MaxProjectiles = 20;
            p1.AlphaProjectiles.Add(bullet);

            p1.Reset(); // Reset Player to start and put in proper position

            // Setup Background
            bg1 = new ScrollingBackground(myGame, device, new Texture2D[] { textureCache.GetTexture(TextureType.bgCity1), textureCache.GetTexture(TextureType.bgCity2), textureCache.GetTexture(TextureType.bgCity3) });
            bg1.Layer = 1; //Background layer 1.0 (farthest back)
            bg2 = new ScrollingBackground(myGame, device, new Texture2D[] { textureCache.GetTexture(TextureType.bgClouds) });
            bg2.speed = 2;
            bg2.Layer = 0.99F; //above 1 layer but still in the background

            // prepare pool - setup call backs and allocate max collection items
            for (int i = 0; i < clouds.MaxItems; i++)
            {
                // Each cloud uses a sheet of 4 frames; Update picks one at random whenever it
                // recycles the cloud.
                AnimatedTexture at = new AnimatedTexture(myGame, device, rand, textureCache.GetTexture(TextureType.bgCloudSheet), TextureType.bgCloudSheet, 4);
                at.hasCollision = false;
                at.MovePattern = SceneItem.moveType.VLine;
                at.VisibleCheck = SceneItem.visibleType.BottomOnly;
                at.skipAutoFrame = true; // we do our own auto frame this time
                clouds.Add(at);
            }

            for (int i = 0; i < Enemies.MaxItems; i++)
            {
                // Every enemy slot starts with the white harrier texture; each reuse by the script
                // swaps texture, speeds, path and weapons.
                Enemy t = new Enemy(myGame, device, rand, textureCache.GetTexture(TextureType.harrierWhite), TextureType.harrierWhite, p1);
                t.VisibleCheck = SceneItem.visibleType.BottomOnly;
                Enemies.Add(t);
            }

            for (int i = 0; i < Explosions.MaxItems; i ++)
            {
                // Each explosion is a 10-frame animation from one sheet; createExplosion places
                // and rescales a free one.
                AnimatedTexture t = new AnimatedTexture(myGame, device, rand, textureCache.GetTexture(TextureType.explosionReal), TextureType.explosionReal, 10);
                Explosions.Add(t);
            }

            Sound.Update();

            // Built last, since spawn positions depend on screenwidth and the random source.
            GenerateScript();

        }
        /// <summary>
        /// Soft reset used when the script has run out: replays the timeline while keeping score,
        /// lives and the player's current state.
        /// </summary>
        public void Restart()
        {
            Reset(false);
        }
        /// <summary>
        /// Full reset for a new game, which also clears score, lives, game-over state and the
        /// player.
        /// </summary>
        public void Reset()
        {
            Reset(true);
        }
        /// <summary>
        /// Both paths clear enemies, rebuild the script and rewind the clock; only a full reset
        /// touches score, lives, game over and the player.
        /// </summary>
        private void Reset(bool doFullReset)
        {
            // Every enemy is forced into the destroyed state and its projectiles removed, which
            // frees all pool slots for the replayed script.
            foreach (Enemy e in Enemies)
            {
                e.DestroyAllProjectiles();
                e.IsDestroyed = true;
            }
            scriptIndex = 0;
            // Rebuilt rather than reused, so random x positions are rolled again on each pass.
            GenerateScript();
            gtt = 0;

            // Background speeds go back to their starting values after the warning sequence raised
            // them.
            bg1.speed = 1;
            bg2.speed = 2;
            Sound.Update();

            if (doFullReset)
            {
                playedGameOverVoice = false;
                isGameOver = false;
                score = 0;
                p1.lives = p1.totalLives;
                p1.Reset();
            }
        }
        /// <summary>
        /// Builds the level timeline by chaining calls: each helper that returns a time hands the
        /// next step its start. With the values here the Get Ready message runs from 1 to 5 and the
        /// first wave begins at 5.
        /// </summary>
        public void GenerateScript()
        {
            float startTime = 0F;
            Script.Clear();
            ScriptText.Clear();
            
            // Time ite segment
            float avgSlow = 1.25F;   // rof is faster or slower or average
            float avgSlow2 = 1F;   // rof is faster or slower or average
            float avg = 0.75F;   // rof is faster or slower or average
            float avgFast = 0.25F;  // rof is faster or slower or average
            float avgFastest = 0.50F;  // rof is faster or slower or average
            float tweenTime = 0F; // track warning singal


            // Get Ready Voice
            startTime++;
            // After the increment the first items sit at time 1, so nothing fires on the very
            // first frame.
            scriptSound(startTime, Sounds.getready);
            startTime = ScriptMsg(startTime, 4F, Color.LightGreen, "Get Ready!");

            // spawn a few checker-eratic waves
            globalSpeedV = -2;
            // Ten enemies at random x, 0.75 seconds apart from time 5, returning 12.5; with
            // globalSpeedV at -2 they descend at 3.5 - 2 = 1.5.
            startTime = addSquad(ScriptVLine, startTime, avg, 10, -1); // from the top down the middle of the screen
            
            globalSpeedV = 0;

            // spawn 5 on left/five on right
            startTime = addSquad(ScriptSweepLeft, startTime, avgSlow2, 5, NormalX(75));
            // Each side gets five enemies one second apart from a fixed x at 75 or 25 percent of
            // the width; here the right squad starts where the left one ended.
            startTime = addSquad(ScriptSweepRight, startTime, avgSlow2, 5, NormalX(25));
            
            // Spawn a few that speed up
            globalSpeedV = -1;
            // Ten accelerating enemies at random x with a starting vertical speed of 1 - 1 = 0.
            startTime = addSquad(ScriptAccelerate, startTime, avgSlow2, 10, -1);

            // spawn five more planes in a row
            globalSpeedV = .5F;

            // The returned time is dropped here, so this left squad and the right squad below
            // start together and spawn in pairs.
            addSquad(ScriptSweepLeft, startTime, avgSlow2, 5, NormalX(75));
            startTime = addSquad(ScriptSweepRight, startTime, avgSlow2, 5, NormalX(25));

            // spawn more in eratic paterns.
            globalSpeedV = -1;
            // After a five second gap, twenty helicopters at random mid-screen x, 0.75 seconds
            // apart, with vertical speed 2 - 1 = 1.
            startTime += 5;
            startTime = addSquad(ScriptHeliSin, startTime, avg, 20, -2); //middle

            
            globalSpeedV = -2;
            startTime += 8;
            //Sin enenmies
            globalSpeedV = 5;
            startTime = addSquad(ScriptSin, startTime, avg, 10, -2); //middle
            globalSpeedV= 0;
            startTime = addSquad(ScriptSin, startTime, avg, 10, -2); // middle
            
            // spawn more type wave
            globalSpeedV = -2;
            // Thirty line enemies only a quarter second apart, the densest wave in the script.
            startTime = addSquad(ScriptVLine, startTime, avgFast, 30, -1);

            // pause before incomming UFO
            startTime += 10 ;

            // warning messages
            globalSpeedV = 0;
            // Keeps the time the warnings begin so the background speed-up below runs alongside
            // them, not after them.
            tweenTime = startTime;

            // Sound items take no time, so each warning sound lines up with the start of its one
            // second message; with the timings above the three warnings run from 98 to 101.
            scriptSound(startTime, Sounds.warning2);
            startTime = ScriptMsg(startTime, 1, Color.Red, "Warning!");
            scriptSound(startTime, Sounds.warning2);
            startTime = ScriptMsg(startTime, 1, Color.Red, "Warning!");
            scriptSound(startTime, Sounds.warning2);
            startTime = ScriptMsg(startTime, 1, Color.Red, "Warning!");

            // Change background from slow to fast
            for (float i = 2; i < 8; i++) // figure out speed change
            {
                // Six steps, i from 2 to 7, each half a second after the last: over 2.5 seconds
                // the city layer climbs to speed 7 and the clouds to 8.
                ScriptBg(tweenTime, i);
                tweenTime += avgFastest;
            } 

            // delay before UFO
            startTime += 3; // 3 second pause
            // UFO appears after the pause
            startTime = addSquad(ScriptUfo, startTime, avgSlow2, 1, NormalX(30));

            // Sort Everything in the script
            Script.Sort();

        }

        /// <summary>
        /// Appends count items spaced interval seconds apart and returns the time one interval
        /// after the last: start 5, interval 0.75 and count 10 place items at 5 through 11.75 and
        /// return 12.5. An x of -1 or -2 asks for a fresh random position per enemy; any other x is
        /// used for the whole squad.
        /// </summary>
        private float addSquad(CreateEnemy ce, float start, float interval, int count, int x)
        {
            bool doRandom = false;
            bool doMidscreenRandom = false;

            if (x == -1)
                doRandom = true;
            if (x == -2)
                doMidscreenRandom = true;

            // Add a squad of type CreateEnemy
            for (int i = 0; i < count; i++)
            {
                // x is overwritten on each pass, but the flags were fixed before the loop, so the
                // sentinel still applies to every member.
                if (doRandom)
                    x = GetRandomX();
                if (doMidscreenRandom)
                    x = GetRandomXmid();

                Script.Add(ce(start, x));
                start += interval;
            }

            return start; // return start of end.
        }
        private ScriptItem ScriptX(float start)
        {
            ScriptItem Item = new ScriptItem();
            return Item;
        }
        /// <summary>
        /// Queues a centered message shown from start to start + dur and returns the stop time, so
        /// the caller's timeline continues after it.
        /// </summary>
        private float ScriptMsg(float start, float dur, Color aColor, string msg)
        {
            ScriptItem Item = new ScriptItem();
            Item.Action = ScriptItem.ActionType.WriteText;
            Item.Start = start;
            Item.Stop = start + dur;
            Item.MsgAttrib.IsCentered = true; // default the msg to centered;
            Item.MsgAttrib.FColor = aColor;
            Item.MsgAttrib.Msg = msg;
            ScriptText.Add(Item);
            return Item.Stop;
        }
        /// <summary>
        /// Sounds do not advance the timeline; the caller keeps the same start for whatever comes
        /// next.
        /// </summary>
        private void scriptSound(float start, Sounds snd)
        {
            ScriptItem Item = new ScriptItem();
            Item.Action = ScriptItem.ActionType.PlaySound;
            Item.Start = start;
            Item.Sound = snd;
            Script.Add(Item);
        }
        /// <summary>
        /// The cloud layer is always set one faster than the city layer, so speed 4 gives 4 and 5.
        /// </summary>
        private void ScriptBg(float start, float speed)
        {
            ScriptItem Item = new ScriptItem();
            Item.Action = ScriptItem.ActionType.Background;
            Item.Start = start;
            Item.BG1Speed = speed;
            Item.BG2Speed = speed + 1;
            Script.Add(Item);
        }
        /// <summary>
        /// Helicopter on a sine path, rotated 180 degrees with DoRotate on and worth 10 points; its
        /// single aimed missile allows at most 3 in flight, and its speed follows globalSpeedV as
        /// the body's does.
        /// </summary>
        private ScriptItem ScriptHeliSin(float start, int x)
        {
            // Setup Attribute
            ScriptItem Item = new ScriptItem();
            Item.Action = ScriptItem.ActionType.AddEnemy;
            Item.Start = start;
            Item.EnemyAttrib.TexType = TextureType.hind;
            Item.EnemyAttrib.Rotate = 180;
            Item.EnemyAttrib.MovePattern = SceneItem.moveType.Sin;
            Item.EnemyAttrib.DoRotate = true;
            Item.EnemyAttrib.X = x;
            Item.EnemyAttrib.SpeedH = 2 + globalSpeedH;
            Item.EnemyAttrib.SpeedV = 2 + globalSpeedV;
            Item.EnemyAttrib.Points = 10;
            Item.EnemyAttrib.VisibleCheck = SceneItem.visibleType.BottomOnly;
            Item.EnemyAttrib.BBSize = SceneItem.bbType.largest;

            // Setup projectiles for this enemy
            ScriptItem.ProjectileStruct ps = new ScriptItem.ProjectileStruct();
            ps.TexType = TextureType.projectileMissle;
            ps.IsAimShot = true;
            ps.Scale = 1;
            ps.SpeedH = 0;
            ps.SpeedV = 5 + globalSpeedV;
            ps.Rof = 0.05F;
            ps.MaxProjectiles = 3;
            ps.ShootSound = Sounds.PeashooterFire;
            Item.EnemyAttrib.Projectiles = new ScriptItem.ProjectileStruct[1];
            Item.EnemyAttrib.Projectiles[0] = ps;

            // return
            return Item;
        }

        /// <summary>
        /// Same sine path as the helicopter but a green harrier without DoRotate, worth 5; it fires
        /// unaimed double-scale balls that move sideways as well as down.
        /// </summary>
        private ScriptItem ScriptSin(float start, int x)
        {
            // Setup Attribute
            ScriptItem Item = new ScriptItem();
            Item.Action = ScriptItem.ActionType.AddEnemy;
            Item.Start = start;
            Item.EnemyAttrib.TexType = TextureType.harrierGreen;
            Item.EnemyAttrib.Rotate = 180;
            Item.EnemyAttrib.MovePattern = SceneItem.moveType.Sin;
            Item.EnemyAttrib.DoRotate = false;
            Item.EnemyAttrib.X = x;
            Item.EnemyAttrib.SpeedH = 2 + globalSpeedH;
            Item.EnemyAttrib.SpeedV = 2 + globalSpeedV;
            Item.EnemyAttrib.Points = 5;
            Item.EnemyAttrib.VisibleCheck = SceneItem.visibleType.BottomOnly;
            Item.EnemyAttrib.BBSize = SceneItem.bbType.largest;

            // Setup projectiles for this enemy
            ScriptItem.ProjectileStruct ps = new ScriptItem.ProjectileStruct();
            ps.TexType = TextureType.projectileBall;
            ps.IsAimShot = false;
            ps.Scale = 2;
            ps.SpeedH = 5;
            ps.SpeedV = 5 + globalSpeedV;
            ps.Rof = 0.75F;
            ps.MaxProjectiles = 5;
            ps.ShootSound = Sounds.PeashooterFire;
            Item.EnemyAttrib.Projectiles = new ScriptItem.ProjectileStruct[1];
            Item.EnemyAttrib.Projectiles[0] = ps;

            // return
            return Item;
        }

        /// <summary>
        /// Harrier on the accelerate path with no sideways speed; its aimed shot is always 2 faster
        /// than its own starting vertical speed.
        /// </summary>
        private ScriptItem ScriptAccelerate(float start, int x)
        {
            // Setup Attribute
            ScriptItem Item = new ScriptItem();
            Item.Action = ScriptItem.ActionType.AddEnemy;
            Item.Start = start;
            Item.EnemyAttrib.TexType = TextureType.harrierGreen;
            Item.EnemyAttrib.Rotate = 180;
            Item.EnemyAttrib.MovePattern = SceneItem.moveType.Accelerate;
            Item.EnemyAttrib.DoRotate = false;
            Item.EnemyAttrib.X = x;
            Item.EnemyAttrib.SpeedH = 0 + globalSpeedH;
            Item.EnemyAttrib.SpeedV = 1 + globalSpeedV;
            Item.EnemyAttrib.Points = 5;
            Item.EnemyAttrib.VisibleCheck = SceneItem.visibleType.BottomOnly;
            Item.EnemyAttrib.BBSize = SceneItem.bbType.largest;

            // Setup projectiles for this enemy
            ScriptItem.ProjectileStruct ps = new ScriptItem.ProjectileStruct();
            ps.TexType = TextureType.projectileBall;
            ps.IsAimShot = true;
            ps.Scale = 2;
            ps.SpeedH = 0;
            // Derived after globalSpeedV is applied, so with globalSpeedV at -1 the shot moves at
            // 0 + 2 = 2.
            ps.SpeedV = Item.EnemyAttrib.SpeedV + 2;
            ps.Rof = 1F;
            ps.MaxProjectiles = 10;
            ps.ShootSound = Sounds.PeashooterFire;
            Item.EnemyAttrib.Projectiles = new ScriptItem.ProjectileStruct[1];
            Item.EnemyAttrib.Projectiles[0] = ps;

            // return
            return Item;
        }

        /// <summary>
        /// Harrier worth 2 points on the sweep right path, firing straight unaimed shots 4 faster
        /// than itself; ScriptSweepLeft differs in path and in leaving DoRotate unset.
        /// </summary>
        private ScriptItem ScriptSweepRight(float start, int x)
        {
            // Setup Attribute
            ScriptItem Item = new ScriptItem();
            Item.Action = ScriptItem.ActionType.AddEnemy;
            Item.Start = start;
            Item.EnemyAttrib.TexType = TextureType.harrierGreen;
            Item.EnemyAttrib.Rotate = 180;
            Item.EnemyAttrib.MovePattern = SceneItem.moveType.SweepRight;
            Item.EnemyAttrib.DoRotate = false;
            Item.EnemyAttrib.X = x;
            Item.EnemyAttrib.SpeedH = 0 + globalSpeedH;
            Item.EnemyAttrib.SpeedV = 2 + globalSpeedV;
            Item.EnemyAttrib.Points = 2;
            Item.EnemyAttrib.VisibleCheck = SceneItem.visibleType.BottomOnly;
            Item.EnemyAttrib.BBSize = SceneItem.bbType.largest;

            // Setup projectiles for this enemy
            ScriptItem.ProjectileStruct ps = new ScriptItem.ProjectileStruct();
            ps.TexType = TextureType.projectileBall;
            ps.IsAimShot = false;
            ps.Scale = 2;
            ps.SpeedH = 0;
            ps.SpeedV = Item.EnemyAttrib.SpeedV + 4;
            ps.Rof = 1F;
            ps.MaxProjectiles = 10;
            ps.ShootSound = Sounds.PeashooterFire;
            Item.EnemyAttrib.Projectiles = new ScriptItem.ProjectileStruct[1];
            Item.EnemyAttrib.Projectiles[0] = ps;

            // return
            return Item;
        }
        private ScriptItem ScriptSweepLeft(float start, int x)
        {
            // Setup Attribute
            ScriptItem Item = new ScriptItem();
            Item.Action = ScriptItem.ActionType.AddEnemy;
            Item.Start = start;
            Item.EnemyAttrib.TexType = TextureType.harrierGreen;
            Item.EnemyAttrib.Rotate = 180;
            Item.EnemyAttrib.MovePattern = SceneItem.moveType.SweepLeft;
            Item.EnemyAttrib.X = x;
            Item.EnemyAttrib.SpeedH = 0 + globalSpeedH;
            Item.EnemyAttrib.SpeedV = 2 + globalSpeedV;
            Item.EnemyAttrib.Points = 2;
            Item.EnemyAttrib.VisibleCheck = SceneItem.visibleType.BottomOnly;
            Item.EnemyAttrib.BBSize = SceneItem.bbType.largest;

            // Setup projectiles for this enemy
            ScriptItem.ProjectileStruct ps = new ScriptItem.ProjectileStruct();
            ps.TexType = TextureType.projectileBall;
            ps.IsAimShot = false;
            ps.Scale = 2;
            ps.SpeedH = 0;
            ps.SpeedV = Item.EnemyAttrib.SpeedV + 4;
            ps.Rof = 1F;
            ps.MaxProjectiles = 10;
            ps.ShootSound = Sounds.PeashooterFire;
            Item.EnemyAttrib.Projectiles = new ScriptItem.ProjectileStruct[1];
            Item.EnemyAttrib.Projectiles[0] = ps;

            // return
            return Item;
        }

        /// <summary>
        /// White harrier on a straight vertical line; it sets no Points, so Update leaves the
        /// slot's earlier points in place.
        /// </summary>
        private ScriptItem ScriptVLine(float start, int x)
        {
            // Setup Attribute
            ScriptItem Item = new ScriptItem();
            Item.Action = ScriptItem.ActionType.AddEnemy;
            Item.Start = start;
            Item.EnemyAttrib.TexType = TextureType.harrierWhite;
            Item.EnemyAttrib.Rotate = 180;
            Item.EnemyAttrib.MovePattern = SceneItem.moveType.VLine;
            Item.EnemyAttrib.DoRotate = false;
            Item.EnemyAttrib.X = x;
            Item.EnemyAttrib.SpeedH = 0 + globalSpeedH;
            Item.EnemyAttrib.SpeedV = 3.5f + globalSpeedV;
            Item.EnemyAttrib.VisibleCheck = SceneItem.visibleType.BottomOnly;
            Item.EnemyAttrib.BBSize = SceneItem.bbType.largest;

            // Setup projectiles for this enemy
            ScriptItem.ProjectileStruct ps = new ScriptItem.ProjectileStruct();
            ps.TexType = TextureType.projectileBall;
            ps.IsAimShot = true;
            ps.Scale = 2;
            ps.SpeedH = 0;
            // globalSpeedV enters this value twice, once through the enemy speed and once
            // directly: at -2 the shot moves at 1.5 + 4 - 2 = 3.5.
            ps.SpeedV = Item.EnemyAttrib.SpeedV + 4 + globalSpeedV;
            ps.Rof = 2F;
            ps.MaxProjectiles = 10;
            ps.ShootSound = Sounds.PeashooterFire;
            Item.EnemyAttrib.Projectiles = new ScriptItem.ProjectileStruct[1];
            Item.EnemyAttrib.Projectiles[0] = ps;

            // return
            return Item;
        }

        /// <summary>
        /// Boss item: bounce box path, 60 health where the other kinds end up with 1, 100 points,
        /// the smallest bounding box, no rotation, and three aimed weapons with different sprites,
        /// rates and limits. It has the latest start in the timeline.
        /// </summary>
        private ScriptItem ScriptUfo(float start, int x)
        {
            // Setup Attribute
            ScriptItem Item = new ScriptItem();
            Item.Action = ScriptItem.ActionType.AddEnemy;
            Item.Start = start;
            Item.EnemyAttrib.TexType = TextureType.ufo;
            Item.EnemyAttrib.Rotate = 0;
            Item.EnemyAttrib.MovePattern = SceneItem.moveType.BounceBox;
            Item.EnemyAttrib.DoRotate = false;
            Item.EnemyAttrib.X = x;
            Item.EnemyAttrib.SpeedH = 1 + globalSpeedH;
            Item.EnemyAttrib.SpeedV = 1 + globalSpeedV;
            Item.EnemyAttrib.Health = 60;
            Item.EnemyAttrib.Points = 100;
            Item.EnemyAttrib.VisibleCheck = SceneItem.visibleType.BottomOnly;
            Item.EnemyAttrib.BBSize = SceneItem.bbType.smallest;

            // Setup projectiles for this enemy
            ScriptItem.ProjectileStruct ps = new ScriptItem.ProjectileStruct();
            ps.TexType = TextureType.projectilePlasma;
            ps.IsAimShot = true;
            ps.Scale = 1;
            ps.SpeedH = 0;
            ps.SpeedV = Item.EnemyAttrib.SpeedV + 2;
            ps.Rof = 0.1F;
            ps.MaxProjectiles = 10;
            ps.ShootSound = Sounds.PeashooterFire;

            ScriptItem.ProjectileStruct ps2 = new ScriptItem.ProjectileStruct();
            ps2.TexType = TextureType.projectileBall;
            ps2.IsAimShot = true;
            ps2.Scale = 2;
            ps2.SpeedH = 0;
            ps2.SpeedV = Item.EnemyAttrib.SpeedV + 3;
            ps2.Rof = 1.25F;
            ps2.MaxProjectiles = 5;
            ps2.ShootSound = Sounds.PeashooterFire;

            ScriptItem.ProjectileStruct ps3 = new ScriptItem.ProjectileStruct();
            ps3.TexType = TextureType.projectileFireball;
            ps3.IsAimShot = true;
            ps3.Scale = 1.2F;
            ps3.SpeedH = 0;
            ps3.SpeedV = Item.EnemyAttrib.SpeedV + 4;
            ps3.Rof = 3.5F;
            ps3.MaxProjectiles = 1;
            ps3.ShootSound = Sounds.PeashooterFire;
            // Update builds one Projectile per array entry, so this enemy carries three weapons at
            // once.
            Item.EnemyAttrib.Projectiles = new ScriptItem.ProjectileStruct[3];
            Item.EnemyAttrib.Projectiles[0] = ps;
            Item.EnemyAttrib.Projectiles[1] = ps2;
            Item.EnemyAttrib.Projectiles[2] = ps3;

            // return
            return Item;
        }
        /// <summary>
        /// Converts a percentage to pixels of the height captured at construction; Convert.ToInt32
        /// rounds to the nearest integer, with halves going to the even one.
        /// </summary>
        protected int NormalY(float YPercent)
        {
            // return the passed percentage of the Bg height - expped between 0 and 100
            return Convert.ToInt32(screenheight * (YPercent / 100));
        }

        /// <summary>
        /// For an 800 pixel wide window NormalX(75) is 600 and NormalX(25) is 200.
        /// </summary>
        protected int NormalX(float XPercent)
        {
            // return the passed percentage of the Bg width - expped between 0 and 100
            return Convert.ToInt32(screenwidth * (XPercent / 100));
        }

        private int GetRandomX()
        {
            // Keeps a 50 pixel margin; the upper bound is exclusive, so at width 800 values run
            // from 50 to 749.
            return rand.Next(50, screenwidth - 50);
        }

        private int GetRandomXmid()
        {
            // Middle half of the screen: at width 800, from 200 up to 599.
            return rand.Next(NormalX(25), screenwidth - NormalX(25));
        }
        /// <summary>
        /// Per-frame step; elapsed drives the script clock and every pool, and collisions are
        /// checked last so they see this frame's positions.
        /// </summary>
        public void Update(float elapsed, GameTime agt)
        {
            gtt += elapsed;

            // Update Player - also handles userinput
            p1.Update(elapsed, agt);
            
            //Update transitional objects
            bg1.Update(elapsed);
            bg2.Update(elapsed);

            //Update Parallax objects with a flip over
            clouds.Update(elapsed, agt);
            // A new cloud is released only when the pool reports its target reached, and only the
            // first destroyed cloud found is recycled per frame.
            if (clouds.HasReachedTarget())
            {
                foreach (AnimatedTexture c in clouds)
                {
                    if (c.IsDestroyed)
                    {
                        c.Reset();
                        // The upper bound of Next is exclusive, so frames 0 through FrameCount - 1
                        // are possible.
                        c.Frame = c.GetFrame(rand.Next(0, c.FrameCount));
                        c.Pos.X = rand.Next(0, screenwidth);
                        // Starts one frame height above the top edge, so it scrolls into view.
                        c.Pos.Y = -c.Frame.Height;
                        // Clouds always fall faster than the cloud background: with bg2.speed 2
                        // the speed is 3 up to 9, the upper bound of 10 excluded.
                        c.SpeedV = rand.Next(Convert.ToInt32(bg2.speed) + 1, Convert.ToInt32(bg2.speed) + 8);
                        c.Layer = 0.98F; // place behind a transitional but on top of the parallax background
                        break; // only add one...
                    }
                }
            }

            // Script System - from (scriptIndex) back, because the list is sorted...
            for (int i = scriptIndex; i < Script.Count; i++)
            {
                // Every item whose start has passed fires on the same frame; the loop stops at the
                // first one still in the future, which relies on Script being in start order.
                ScriptItem si = Script[i];
                if (gtt >= si.Start)
                {
                    switch (si.Action)
                    {
                        case ScriptItem.ActionType.AddEnemy:
                            foreach (Enemy e in Enemies)
                            {
                                // A slot is reused only if the enemy is destroyed and none of its
                                // earlier shots remain, since its weapon list is cleared and
                                // rebuilt below.
                                if (e.IsDestroyed && e.AreAllProjectilesDestoryed())
                                {
                                    e.T2D = textureCache.GetTexture(si.EnemyAttrib.TexType);
                                    e.BBSize = si.EnemyAttrib.BBSize;
                                    e.SpeedH = si.EnemyAttrib.SpeedH;
                                    e.SpeedV = si.EnemyAttrib.SpeedV;
                                    e.Pos.X = si.EnemyAttrib.X;

                                    // Places the enemy one body height above EnemyAttrib.Y, so a Y
                                    // of zero starts it just off the top edge.
                                    e.Pos.Y = -e.Height + si.EnemyAttrib.Y;
                                    // Script angles are in degrees; 180 becomes pi radians here.
                                    e.Rotate = MathHelper.ToRadians(si.EnemyAttrib.Rotate);
                                    // Items that leave Health at zero or below get 1, so one hit
                                    // destroys them.
                                    if (si.EnemyAttrib.Health > 0)
                                        e.Health = si.EnemyAttrib.Health;
                                    else
                                        e.Health = 1;
                                    // Points is left as it was in the slot when the item gives
                                    // none.
                                    if (si.EnemyAttrib.Points > 0)
                                        e.Points = si.EnemyAttrib.Points;
                                    e.DoRotate = si.EnemyAttrib.DoRotate;
                                    e.MovePattern = si.EnemyAttrib.MovePattern;
                                    e.VisibleCheck = si.EnemyAttrib.VisibleCheck;

                                    e.AlphaProjectiles.Clear();

                                    foreach (ScriptItem.ProjectileStruct p in si.EnemyAttrib.Projectiles)
                                    {
                                        Projectile Bullet = new Projectile(myGame, device, rand, textureCache.GetTexture(p.TexType), p.TexType, e, p.ShootSound, p.IsAimShot);
                                        Bullet.SpriteScale = p.Scale;
                                        Bullet.SpeedH = p.SpeedH;
                                        Bullet.SpeedV = p.SpeedV;
                                        Bullet.PosOffset.X = p.PosOffsetX;
                                        Bullet.PosOffset.Y = p.PosOffsetY;
                                        Bullet.TargetRate = p.Rof;
                                        Bullet.MaxProjectiles = p.MaxProjectiles;
                                        Bullet.Player1 = p1;
                                        e.AlphaProjectiles.Add(Bullet);
                                    }
                                    e.Reset();// start the spawn
                                    // Only one enemy spawns per item; if every slot is busy the
                                    // item still counts as fired and no enemy appears.
                                    break;
                                }
                            }
                            break;
                        case ScriptItem.ActionType.Background:
                            bg1.speed = si.BG1Speed;
                            bg2.speed = si.BG2Speed;
                            break;
                        case ScriptItem.ActionType.PlaySound:
                            Sound.Play(si.Sound);
                            break;
                    }
                    // Advanced for every due item, whatever its action.
                    scriptIndex++;
                }
                else
                    break;
            }

            // When the timeline is spent, the player is not game over, and every enemy is
            // destroyed, the level replays with score and lives kept.
            if ((isGameOver == false && scriptIndex >= Script.Count) && Enemies.IsAllDestroyed())
            {
                Restart();
            }
            // Plays on the first frame after isGameOver becomes true, and only once until a full
            // Reset.
            if (isGameOver == true && playedGameOverVoice == false)
            {
                Sound.Play(Sounds.gameover);
                playedGameOverVoice = true;
            }

            // Update Enemies. No projectiles on the screen, but the one avaliable to shot has them.
            Enemies.Update(elapsed, true, agt);
            Explosions.Update(elapsed, agt);

            // Check for hits on enemies, Check player bullets against enemy
            CheckCollisions();
        }
        /// <summary>
        /// Three passes: player shots against enemies, then each enemy's body against the player,
        /// then each enemy's shots against the player. Each hit takes one health point, and
        /// createExplosion marks whatever it explodes as destroyed.
        /// </summary>
        private void CheckCollisions()
        {
            foreach (SceneCollection sc in p1.GroupProjectiles)
            {
                foreach (Projectile w in sc)
                {

                    foreach (Enemy e in Enemies)
                    {
                        if (!e.IsDestroyed && !w.IsDestroyed)
                        {
                            if (w.BB.Intersects(e.BB))
                            {
                                // A shot that does not finish the enemy explodes at its own
                                // position, which also destroys the shot, so the later enemies in
                                // this loop skip it.
                                e.Health -= 1;
                                if (e.Health <= 0)
                                {
                                    w.IsDestroyed = true;
                                    createExplosion(e);
                                    updateScore(e.Points);
                                    // After a kill the shot is spent, so the loop moves on to the
                                    // next shot.
                                    break;
                                }
                                else
                                    createExplosion(w);
                            }
                        }
                    }
                }
            }

            foreach (Enemy e in Enemies)
            {
                if (!e.IsDestroyed && !p1.IsDestroyed)
                {
                    // Contact counts only once p1.lifeTime is above 2.0; the same test guards
                    // enemy shots below.
                    if (p1.lifeTime > 2.0F)
                    {
                        if (e.BB.Intersects(p1.BB))
                        {
                            e.Health -= 1;
                            if (e.Health <= 0)
                            {
                                updateScore(e.Points);
                                createExplosion(e);
                            }
                            // Ramming always destroys the player, even when the enemy survives;
                            // DoDestroy's result decides whether the game is over.
                            createExplosion(p1);
                            isGameOver = p1.DoDestroy();
                            break; // this causes an infiinte loop otherwise
                        }
                    }
                }

                // Check enemy projectiles for penatrations
                foreach (SceneCollection sc in e.GroupProjectiles)
                {
                    foreach (Projectile eb in sc)
                    {
                        if (!p1.IsDestroyed && !eb.IsDestroyed)
                        {
                            if (p1.lifeTime > 2.0F)
                            {
                                if (eb.BB.Intersects(p1.BB))
                                {
                                    // Once the player is exploded and marked destroyed, the
                                    // IsDestroyed test skips any remaining shots this frame.
                                    eb.IsDestroyed = true;
                                    createExplosion(p1);

                                    isGameOver = p1.DoDestroy();
                                    break; // this causes an infiinte loop otherwis
                                }
                            }
                        }
                    }
                }                                               
            }
        }

        private void updateScore(int pts)
        {
            score += pts;
            // High score follows the running score as soon as it passes it.
            if (score > HighScore)
                HighScore = score;
        }

        private void createExplosion(SceneItem item)
        {
            try
            {
                // Scales the explosion so its frame matches the item's larger side, using the
                // first pool entry's frame size for all; if this throws, a scale of 2 is used
                // instead.
                if (item.Width > item.Height)
                    createExplosion(item, item.Width / Explosions[0].Frame.Width);
                else
                    createExplosion(item, item.Height / Explosions[0].Frame.Height);
            }
            catch (Exception)
            {
                createExplosion(item, 2);
            }
        }
        private void createExplosion(SceneItem item, float aScale)
        {
            item.IsDestroyed = true;

            // A zero scale is replaced by 1.
            if (aScale == 0)
                aScale = 1;

            // Takes the first free explosion; if all are playing nothing is shown or heard, though
            // the item is already marked destroyed above.
            foreach (AnimatedTexture s in Explosions)
            {
                if (s.IsDestroyed)
                {
                    // The player gets the ship explosion sound, every other item the rocket sound.
                    if (item is Player)
                        Sound.Play(Sounds.ExplodeShip);
                    else
                        Sound.Play(Sounds.RocketExplode);
                    s.Pos = item.Pos;
                    s.SpriteScale = aScale;
                    s.Reset();
                    break;
                }
            }
        }

        /// <summary>
        /// Position-only variant: it marks nothing destroyed and always uses the rocket sound.
        /// </summary>
        private void createExplosion(Vector2 aPos, float aScale)
        {
            if (aScale == 0)
                aScale = 1;

            foreach (AnimatedTexture s in Explosions)
            {
                if (s.IsDestroyed)
                {
                    Sound.Play(Sounds.RocketExplode);
                    s.Pos = aPos;
                    s.SpriteScale = aScale;
                    s.Reset();
                    break;
                }
            }
        }

        /// <summary>
        /// Draws backgrounds, clouds, enemies and explosions, then score and messages, and the
        /// player last.
        /// </summary>
        public void Draw(SpriteBatch Batch)
        {


            // Drwa transitional background objects
            bg1.Draw(Batch);
            bg2.Draw(Batch);

            // Draw Parallax background objects
            clouds.Draw(Batch);

            // Draw object on screen, evil guys first and then the you (that way you are drawn on top of them).
            Enemies.Draw(Batch);

            // Draw explosions
            Explosions.Draw(Batch);

            // Draw metric info to the screen
            drawText(10, 10, "Score: " + score.ToString());
            // High score starts at the middle of the width captured at construction; the version
            // string sits 30 pixels above the bottom.
            drawText((screenwidth / 2), 10, "High Score: " + HighScore.ToString());
            drawText(10, screenheight - 30, version);

            // Shown for as long as isGameOver is set; only a full Reset clears it.
            if (isGameOver) drawTextCenter("Press Home to restart or Esc to Quit.");

            // Add Script Messages
            foreach (ScriptItem m in ScriptText)
            {
                // Each message carries its own time window, so the timed overload decides on every
                // frame whether it appears; centered messages ignore their X and Y.
                drawText(m.MsgAttrib.FColor, m.MsgAttrib.X, m.MsgAttrib.Y, m.MsgAttrib.Msg, m.Start, m.Stop, m.MsgAttrib.IsCentered);
            }

            // Draw Player
            p1.Draw(Batch);
        }
    }
}
