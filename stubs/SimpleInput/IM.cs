// Stand-in for the outside SimpleInput library, which cannot be had: its IM input manager, with only the
// members the game calls, over MonoGame's Keyboard and GamePad.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SimpleInput
{
	public static class IM
	{
		static KeyboardState			current;
		static KeyboardState			previous;
		//
		// Reads the keyboard once a frame.
		public static void Update()
		{
			previous = current;
			current = Keyboard.GetState();
		}
		// held: down now; otherwise: went down this frame.
		public static bool IsKeyDown(Keys key, bool held)
		{
			return current.IsKeyDown(key) && (held || previous.IsKeyUp(key));
		}
		public static Vector2 ControllerLeftStick(PlayerIndex index)
		{
			return GamePad.GetState(index).ThumbSticks.Left;
		}
		public static bool ControllerUpBtnDown(PlayerIndex index)
		{
			return GamePad.GetState(index).DPad.Up == ButtonState.Pressed;
		}
		public static bool ControllerDownBtnDown(PlayerIndex index)
		{
			return GamePad.GetState(index).DPad.Down == ButtonState.Pressed;
		}
		public static bool ControllerLeftBtnDown(PlayerIndex index)
		{
			return GamePad.GetState(index).DPad.Left == ButtonState.Pressed;
		}
		public static bool ControllerRightBtnDown(PlayerIndex index)
		{
			return GamePad.GetState(index).DPad.Right == ButtonState.Pressed;
		}
		public static bool ControllerABtnDown(PlayerIndex index)
		{
			return GamePad.GetState(index).Buttons.A == ButtonState.Pressed;
		}
		public static float ControllerRightTrigger(PlayerIndex index)
		{
			return GamePad.GetState(index).Triggers.Right;
		}
	}
}
