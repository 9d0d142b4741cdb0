/*
 * Sets up an 800×600 window and, once the graphics device exists, loads the sounds, the font and
 * the Director. The Director then gets every update and draws into one shared SpriteBatch. Each
 * frame reads input first, so Escape exits and Home restarts the game before the Director advances
 * by the elapsed seconds.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using F14.Common;
using SimpleInput;

namespace F14
{
    internal class F14Game : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch batch;
        internal Director director;

        public F14Game()
        {
            graphics = new GraphicsDeviceManager(this);
            // The code reckons with a window 800 wide and 600 high.
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 600;
        }

        protected override void LoadContent()
        {
            batch = new SpriteBatch(GraphicsDevice);
            Sound.Load();
            XNAExtras.BitmapFont font = new XNAExtras.BitmapFont(Path.Combine(AppContext.BaseDirectory, "Content", "Fonts", "DejaVuSans.ttf"), 20, batch);
            director = new Director(this, new GameTime(), GraphicsDevice, new Random(), font);
            director.LoadResources();
        }

        protected override void Update(GameTime gameTime)
        {
            // IM.Update must run first each frame, because IsKeyDown compares this frame's keys
            // with the last frame's. The false argument counts only a fresh press, so holding Home
            // restarts once, not every frame.
            IM.Update();
            if (IM.IsKeyDown(Keys.Escape, false))
                Exit();
            if (IM.IsKeyDown(Keys.Home, false))
                director.Reset();
            director.Update((float)gameTime.ElapsedGameTime.TotalSeconds, gameTime);
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            // Back to front, because the items layer by depth: backgrounds at 1, the player at 0.1, text at 0.
            batch.Begin(SpriteSortMode.BackToFront, BlendState.AlphaBlend);
            director.Draw(batch);
            batch.End();
            base.Draw(gameTime);
        }
    }
}
