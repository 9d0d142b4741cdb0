namespace F14.Common
{
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;
	using System;

	public class ScrollingBackground
	{
		private Texture2D[] textures;
		private int screenheight;
		private int screenwidth;
		private int x;
		private int tw;
		private int tIndex = 0;
		private int tMax = 0;
		private float scaleX = 1.0f;
		private int moveY = 0;
		private int lastPosY = 0;
		private int totalHeight = 0;
		private Rectangle Frame = new Rectangle();
		private Vector2 Pos = new Vector2(0, 0);
		private Vector2 Origin = new Vector2(0, 0);
		private Game myGame;
		public float speed = 1;
		public int Direction = 1;
		public float Layer = 0.0f;

		/// <summary>
		/// The last texture slot repeats the first. Scrolling from the last texture back to the
		/// first then shows no gap.
		/// </summary>
		public ScrollingBackground(Game aGame, GraphicsDevice Device, params Texture2D[] ts)
		{
			myGame = aGame;
			tMax = ts.GetUpperBound(0);
            tMax = tMax + 1;
			// With 3 textures, tMax is 3 and the array holds 4 entries, the fourth being
			// textures[0].
			textures = new Texture2D[tMax + 1];

			for (int i = 0; i < ts.Length; i++)
			{
				textures[i] = ts[i];
				// totalHeight leaves out the repeated slot. It is the length of one full cycle.
				totalHeight = totalHeight + textures[i].Height;
			}//end i for loop
			
			textures[tMax] = textures[0];
			screenheight = myGame.Window.ClientBounds.Height;
			screenwidth = myGame.Window.ClientBounds.Width;
			tw = textures[0].Width;
						
			// A window wider than the texture stretches it horizontally. Otherwise the texture
			// keeps its width and the frame takes its centre.
			if (screenwidth > tw)
			{
				scaleX = (float)screenwidth / tw;
			}
			
			if (scaleX > 1.0f)
			{
				x = 0;
			}
			else
			{
				// Texture 1024 wide, window 800: the frame starts at 512 - 400 = 112.
				x = (tw / 2) - (screenwidth / 2);
			}
			
			Pos.X = 0;
			Frame.X = x;
			Frame.Y = 0;
			Frame.Width = screenwidth;

			if (Direction == -1) tIndex = tMax;
		} //end ScrollingBackground


		public void Update(float elapsed)
		{
			// Convert.ToInt32 rounds to the nearest even integer. Speed 0.5 moves nothing and 1.5
			// moves 2 pixels per update.
			moveY = moveY - Convert.ToInt32(speed);

			// After one full cycle the offset returns to 0, which looks the same because of the
			// repeated first texture.
			if (moveY < (totalHeight * -1))
				moveY = 0;
		} //end Update

		public void Draw(SpriteBatch Batch)
		{
			int i;

			if (Direction == 1)
			{
				// Textures stack upward from the bottom edge. moveY is 0 or negative, so they
				// drift down the screen.
				lastPosY = screenheight;

				for (i = 0; i <= tMax; i++)
				{
					Pos.Y = lastPosY - textures[tIndex].Height - moveY;
					//Since the Y value is normally small the objects between the two screenheight values will
					//receive the SpriteBatch.Draw() treatment.  Anything off-screen nor near it will be ignored.
					//This saves some frame by frame funk presumambly.
					if ((Pos.Y <= (screenheight * 2)) && (Pos.Y + textures[tIndex].Height >= (screenheight * - 2)))
					{
						//Get the texture and move down.
						Frame.Height = textures[tIndex].Height;
						Batch.Draw(textures[tIndex], Pos, Frame, Color.White, 0, Origin, new Vector2(scaleX, 1), SpriteEffects.None, Layer);
					} //end if

					//the whole purpose of this is to start
					//where the texture is not visible
					lastPosY = lastPosY - textures[tIndex].Height;
					//keep on upping the index
					tIndex++;

					// The loop runs tMax + 1 times, which brings tIndex back to its starting
					// value, so every frame stacks in the same order.
					if (tIndex > tMax)
					{
						tIndex = 0;
					} //end if
				} //end i for loop
			}
			else
			{
				// Textures stack downward from the top edge, so the negative moveY makes them
				// drift up. Direction is set after construction, so the stack starts from the
				// repeated slot here.
				lastPosY = 0;
				tIndex = tMax;

				for (i = 0; i <= tMax; i++)
				{
					Pos.Y = lastPosY + moveY;
					//Since the Y value is normally small the objects between the two screenheight values will
					//receive the SpriteBatch.Draw() treatment.  Anything off-screen nor near it will be ignored.
					//This saves some frame by frame funk presumambly.
					if ((Pos.Y <= (screenheight * 2)) && (Pos.Y + textures[tIndex].Height >= (screenheight * -2)))
					{
						//Get the texture and move down
						Frame.Height = textures[tIndex].Height;
						Batch.Draw(textures[tIndex], Pos, Frame, Color.White, 0, Origin, new Vector2(scaleX, 1), SpriteEffects.None, Layer);
					} //end if

					//the whole purpose of this is to start
					//where the texture is not visible

					lastPosY = lastPosY + textures[tIndex].Height;
					//keep on upping the index

					tIndex--;

					if (tIndex < 0)
					{
						tIndex = tMax;
					} //end if
				} //end i for loop
			} //end if
		} //end Draw
	} //end class ScrollingBackground
}
