#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SimpleTimer;
#endregion
//
namespace F14.Common
{
	// Vibrates gamepad one for a number of seconds; without a gamepad SetVibration does nothing.
	internal class Rumble
	{
		Timer							timer;
		//
		public Rumble(Game aGame, GraphicsDevice aDevice, float seconds)
		{
			timer = new Timer(seconds);
		}
		public void Reset()
		{
			GamePad.SetVibration(PlayerIndex.One, 1f, 1f);
			timer.Reset();
		}
		public void Update(float elapsed, GameTime agt)
		{
			if(timer.Done)
				return;
			timer.Update(elapsed);
			if(timer.Done)
				GamePad.SetVibration(PlayerIndex.One, 0f, 0f);
		}
	}
}
