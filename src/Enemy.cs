using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace F14
{
	internal class Enemy : Vehicle
	{
		public override bool IsDestroyed 
        {
			get
			{
				if (isDestroyed)
					return true;

				return false;
			}

			set
			{
				// Destroying restarts lifeTime. Reviving re-arms the first shot and picks a new
				// fire delay.
				isDestroyed = value;
				isFirstShot = !value;

				if (value)
				{
					lifeTime = 0;
				}
				else
				{
					UpdateDelay();
				}
			} //end set
		} //end IsDestroyed

		public bool DoRotate = false;
		private bool isFirstShot;
		private float initDelay = 0.0f;
		public Player p1;
		public int Points = 1;

		public Enemy(Game aGame, GraphicsDevice device, Random r, Texture2D tex2d, TextureType tt, Player plyr) :
			base (aGame, device, r, tex2d, tt)
		{
			p1 = plyr;
		}

		public override void Reset()
		{
			// Starts just above the top edge.
			Pos.Y = Height * -1;
			UpdateDelay();
			base.Reset();
		} //end Reset

		public void UpdateDelay()
		{
			// Delay of 0.00 to 0.99 seconds in steps of 0.01, compared against lifeTime.
			initDelay = rand.Next(0, 100) / 100.0f;
		} //end UpdateDelay

		protected override void UpdateMovement(float elapsed, GameTime agt)
		{
			switch (MovePattern) 
			{
				case moveType.VLine:
					MoveVLine();
					break;
				
				case moveType.Sin:
					MoveSin(agt);
					break;
				
				case moveType.Bounce:
					MoveBounce();
					break;
				
				case moveType.Accelerate:
					MoveAccelerate(elapsed);
					break;
				
				case moveType.SweepRight:
					MoveSweepRight(elapsed);
					break;
				
				case moveType.SweepLeft:
					MoveSweepLeft(elapsed);
					break;
			
				case moveType.BounceBox:
					MoveBounceBox();
					break;
			} //end switch

			if (DoRotate)
				Rotate = GetAngle(p1);
		} //end UpdateMovement

		protected void MoveSin(GameTime agt)
		{
			Pos.Y = Pos.Y + SpeedV;
			// The sway uses total game time, so all Sin enemies swing in phase. SpeedH sets the
			// swing size.
			Pos.X = Pos.X + (float)Math.Sin(agt.TotalGameTime.TotalSeconds) * SpeedH;
		} //end MoveSin

		protected void MoveAccelerate(float elapsed)
		{
			// SpeedV grows by 2 per second of elapsed time.
			SpeedV = SpeedV + (elapsed * 2.0f);
			MoveVLine();
		} //end MoveAccelerate

		protected void MoveSweepRight(float elapsed)
		{
			Pos.X = Pos.X + SpeedH;
			Pos.Y = Pos.Y + SpeedV;

			// Once below 15% of the window height, the enemy speeds up and curves sideways.
			if (Pos.Y >= NormalY(15))
			{
				SpeedV = SpeedV + elapsed;
				SpeedH = SpeedH + (elapsed * 2.2f);
			} //end if
		} //end MoveSweepRight

		protected void MoveSweepLeft(float elapsed)
		{
			Pos.X = Pos.X + SpeedH;
			Pos.Y = Pos.Y + SpeedV;

			if (Pos.Y >= NormalY(15.0f))
			{
				SpeedV = SpeedV + elapsed;
				SpeedH = SpeedH - (elapsed * 2.2f);
			} //end if
		} //end MoveSweepLeft()

		//YPercent is expected to be expressed in WHOLE numbers, i.e. 15.5%
		protected int NormalY(float YPercent)
		{
			// Window 600 high, 15 percent: 600 * 0.15 = 90.
			return Convert.ToInt32(myGame.Window.ClientBounds.Height * (YPercent / 100.0f));
		} //end NormalY

		//XPercent is expected to be expressed in WHOLE numbers, i.e. 15.5%
		protected int NormalX(float XPercent)
		{
			return Convert.ToInt32(myGame.Window.ClientBounds.Width * (XPercent / 100.0f));
		} //end NormalX

		protected void MoveBounce()
		{
			Pos.X = Pos.X + SpeedH;
			Pos.Y = Pos.Y + SpeedV;

			int XMax = device.Viewport.Width - Convert.ToInt32(BB.Radius);
			int XMin = 0;
			int YMax = device.Viewport.Height - Convert.ToInt32(BB.Radius);
			int YMin = 0;

			// Clamping back onto the limit keeps a fast enemy from staying outside and flipping
			// direction every frame.
			if (Pos.X > XMax) 
			{
				SpeedH = SpeedH * -1;
				Pos.X = XMax;
			}
			else if (Pos.X < XMin)
			{
				SpeedH = SpeedH * -1;
				Pos.X = XMin;
			} //end if

			if (Pos.Y > YMax) 
			{
				SpeedV = SpeedV * -1;
				Pos.Y = YMax;
			}
			else if (Pos.Y < YMin)
			{
				SpeedV = SpeedV * -1;
				Pos.Y = YMin;
			} //end if
		} //end MoveBounce

		protected void MoveBounceBox()
		{
			Pos.X = Pos.X + SpeedH;
			Pos.Y = Pos.Y + SpeedV;

			int XMax = device.Viewport.Width - (Width / 2);
			int XMin = (Width / 2);
			// The lower limit keeps the enemy in the upper half of the screen.
			int YMax = device.Viewport.Height - NormalY(50);
			int YMin = (Height / 2);

			if (Pos.X > XMax) 
			{
				SpeedH = SpeedH * -1;
				Pos.X = XMax;
			}
			else if (Pos.X < XMin)
			{
				SpeedH = SpeedH * -1;
				Pos.X = XMin;
			} //end if

			if (Pos.Y > YMax) 
			{
				SpeedV = SpeedV * -1;
				Pos.Y = YMax;
			}
			else if ((Pos.Y < YMin) & (lifeTime > 4.0f))
			{
				SpeedV = SpeedV * -1;
				Pos.Y = YMin;
			} //end if
		} //end MoveBounce

		//The UpdateEx() function is the most confusing of all of the pieces in this program.  Just trust
		//me it works and basically calls the movement, altering the speed, location, and then checking
		//for fireability.
		protected override void UpdateEx(float elapsed, GameTime agt)
		{
			UpdateMovement(elapsed, agt);

			//For each projectile collection, update and call Fire() if fireable
			foreach (SceneCollection gp in GroupProjectiles)
			{
				gp.Update(elapsed, agt);
				Fire(gp);
			} //end foreach
		} //end UpdateEx

		protected override void Fire(SceneCollection gp)
		{
			//Upon the first shot the asteroids were firing in unison.  This
			//first check is to see if this is the first shot, and if it is
			//we call UpdateDelay() to offset each asteroid with its desired
			//sequence.
			if (isFirstShot)
			{
				UpdateDelay();
				isFirstShot = false;
			} //end if

			if ((!IsDestroyed) && (gp.HasReachedTarget()) && (lifeTime >= initDelay))
			{
                foreach (Projectile pr in gp)
				{
					if (pr.IsDestroyed)
					{
						// A projectile is at least 0.1 faster than its shooter, so it cannot fall
						// behind.
						if (SpeedV > pr.SpeedV)
						{
							pr.SpeedV = SpeedV + 0.1f;
						} //end if2

						if (SpeedH > pr.SpeedH)
						{
							pr.SpeedH = SpeedH + 0.1f;
						} //end if3

						F14.Common.Sound.Play(pr.ShootSound);

						pr.Reset();
						//this only goes to one projectile per update
					    break;
					} //end if1
	            } //end foreach
			} //end if
		} //end Fire
	} //end Emeny class
}
