/*
 * A vehicle steered by keyboard or controller one, clamped inside the window and given lives. Each
 * update moves it by SpeedH or SpeedV per held direction, picks the frame, fires its first
 * projectile group and clamps. DoDestroy spends a life and respawns through Reset at the bottom
 * centre.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using F14.Common;
using SimpleInput;
#endregion
//
namespace F14
{
	//
	internal class Player : Vehicle
	{
		/// <summary>
		/// Source regions of 50 by 80: the middle one for idle, the left and right ones for
		/// sideways moves.
		/// </summary>
		Rectangle 						rNeutral = new Rectangle(50,0,50,80);
		Rectangle 						rLeft = new Rectangle(0,0,50,80);
		Rectangle 						rRight = new Rectangle(100,0,50,80);
		public Texture2D				lifeTex = null;
		public int						lives = 3;
		public int						totalLives = 3;
		Rumble							rumble = null;
		//
		public override bool IsDestroyed
		{
			get
			{
				return isDestroyed;
			}
			set
			{
				isDestroyed = value;
				if(value)
					lifeTime = 0f;
			}
		}
		//
		public Player(Game aGame, GraphicsDevice aDevice,
			Random r, Texture2D tex2d, TextureType tt,
			Texture2D lifet) : base(aGame,aDevice,r,tex2d,tt)
		{
			Layer = 0.1f;
			SpeedV = 6;
			SpeedH = 6;
			Frame = rNeutral;
			//
			lifeTex = lifet;
			lives = totalLives;
			//
			rumble = new Rumble(myGame, device, 0.5f);
		}
		//
		public bool DoDestroy()
		{
			// Only a destroyed player loses a life. With lives left it respawns and returns false;
			// otherwise it returns true without resetting, so from 1 life the count drops to 0 and
			// true is returned.
			if(IsDestroyed)
			{
				lives--;
				rumble.Reset();
			}
			if(lives > 0)
			{
				Reset();
			}
			else
				return true;
			return false;
		}
		//
		public override void Reset()
		{
			Pos.X = myGame.Window.ClientBounds.Width / 2f;
			Pos.Y = myGame.Window.ClientBounds.Height - 100;
			base.Reset();
		}
		protected override void UpdateEx(float elapsed, GameTime agt)
		{
			base.UpdateEx(elapsed, agt);
			//
			Frame = rNeutral;
			// Up and down both apply when held together and cancel out; right is checked last, so
			// its frame wins over left.
			if(IM.IsKeyDown(Keys.W,true) ||
				IM.ControllerLeftStick(PlayerIndex.One).Y > 0 ||
				IM.ControllerUpBtnDown(PlayerIndex.One))
				Pos.Y -= SpeedV;
			if(IM.IsKeyDown(Keys.S,true) ||
				IM.ControllerLeftStick(PlayerIndex.One).Y < 0 ||
				IM.ControllerDownBtnDown(PlayerIndex.One))
				Pos.Y += SpeedV;
			if(IM.IsKeyDown(Keys.A,true) ||
				IM.ControllerLeftStick(PlayerIndex.One).X < 0 ||
				IM.ControllerLeftBtnDown(PlayerIndex.One))
			{
				Pos.X -= SpeedH;
				Frame = rLeft;
			}
			if(IM.IsKeyDown(Keys.D,true) ||
				IM.ControllerLeftStick(PlayerIndex.One).X > 0 ||
				IM.ControllerRightBtnDown(PlayerIndex.One))
			{
				Pos.X += SpeedH;
				Frame = rRight;
			}
			//
			if(IM.IsKeyDown(Keys.Space,true) ||
				IM.ControllerABtnDown(PlayerIndex.One) ||
				IM.ControllerRightTrigger(PlayerIndex.One) > 0)
					Fire(GroupProjectiles[0]);
			//
			if(Pos.X+Width/2 >= myGame.Window.ClientBounds.Width)
				Pos.X = myGame.Window.ClientBounds.Width-Width/2;
			// The clamps treat Pos as the sprite centre, so a 50-wide sprite in an 800-wide window
			// keeps X between 25 and 775.
			if(Pos.X <= Width/2)
				Pos.X = Width/2;
			if(Pos.Y+Height/2 >= myGame.Window.ClientBounds.Height)
				Pos.Y = myGame.Window.ClientBounds.Height-Height/2;
			if(Pos.Y <= Height/2)
				Pos.Y = Height/2;
			//
			rumble.Update(elapsed,agt);
		}
		//
		public override void Draw(SpriteBatch Batch)
		{
			int				w, h;

			base.Draw(Batch);
			//draw lives
			w = myGame.Window.ClientBounds.Width - lifeTex.Width;
			h = myGame.Window.ClientBounds.Height - lifeTex.Height;
			// Draws lives minus one icons leftward from the bottom-right corner, so with 3 lives
			// two icons appear.
			for(int a = 0; a < lives-1; a++)
			{
				Batch.Draw(lifeTex, new Vector2(w,h), Color.White);
				w -= lifeTex.Width;
			}
		}
	}
}
