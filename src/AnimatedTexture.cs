/*
 * Plays a horizontal strip of equal frames once. The frame shown comes from lifeTime at 0.05 s per
 * frame, and the item destroys itself after the last frame; Reset rewinds to the first frame.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion
//
namespace F14
{
	// A texture holding a row of equal frames.
	internal class AnimatedTexture : SceneItem
	{
		public int						FrameCount;
		public bool						skipAutoFrame = false;
		const float						FrameTime = 0.05f;
		//
		public AnimatedTexture(Game aGame, GraphicsDevice aDevice, Random r, Texture2D tex2d, TextureType tt,
			int frames) : base(aGame,aDevice,r,tex2d,tt)
		{
			FrameCount = frames;
			Frame = GetFrame(0);
		}
		public Rectangle GetFrame(int index)
		{
			int w = T2D.Width / FrameCount;
			return new Rectangle(index * w, 0, w, T2D.Height);
		}
		public override void Reset()
		{
			Frame = GetFrame(0);
			base.Reset();
		}
		// Steps through the frames after Reset and destroys itself after the last.
		protected override void UpdateEx(float elapsed, GameTime agt)
		{
			base.UpdateEx(elapsed, agt);
			if(skipAutoFrame)
				return;
			// For example, with 10 frames a lifeTime of 0.46 gives index 9, which is still shown,
			// while 0.51 gives index 10 and ends the item.
			int index = (int)(lifeTime / FrameTime);
			if(index >= FrameCount)
				IsDestroyed = true;
			else
				Frame = GetFrame(index);
		}
	}
}
