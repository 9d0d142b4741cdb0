#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion
//
namespace F14
{
	//
	internal class SceneItem
	{
		public enum moveType { VLine, Sin, Bounce, Accelerate, SweepRight, SweepLeft, BounceBox }
		// BottomOnly: gone only past the bottom edge (for items entering from above); All: past any edge.
		public enum visibleType { All, BottomOnly }
		public enum bbType { largest, smallest }
		//
		protected Game					myGame;
		protected GraphicsDevice		device;
		protected Random				rand;
		Texture2D						t2d;
		public TextureType				T2DType;
		public Vector2					Pos;
		public float					SpeedH = 0;
		public float					SpeedV = 0;
		public float					Rotate = 0;
		public float					SpriteScale = 1.0f;
		public float					Layer = 0.2f;
		public Rectangle				Frame;
		public float					lifeTime = 0;
		protected bool					isDestroyed;
		public bool						hasCollision = true;
		public bbType					BBSize = bbType.largest;
		public moveType					MovePattern = moveType.VLine;
		public visibleType				VisibleCheck = visibleType.All;
		//
		public SceneItem(Game aGame, GraphicsDevice aDevice, Random r, Texture2D tex2d, TextureType tt)
		{
			myGame = aGame;
			device = aDevice;
			rand = r;
			T2D = tex2d;
			T2DType = tt;
			// Every pool takes its free items by IsDestroyed, so a new item waits for its Reset.
			isDestroyed = true;
		}
		// A new texture brings its own frame, so Width, Height and BB follow it.
		public Texture2D T2D
		{
			get { return t2d; }
			set
			{
				t2d = value;
				Frame = value.Bounds;
			}
		}
		public virtual bool IsDestroyed
		{
			get { return isDestroyed; }
			set { isDestroyed = value; }
		}
		public int Width
		{
			get { return (int)(Frame.Width * SpriteScale); }
		}
		public int Height
		{
			get { return (int)(Frame.Height * SpriteScale); }
		}
		public BoundingSphere BB
		{
			get
			{
				int size = BBSize == bbType.largest ? Math.Max(Width, Height) : Math.Min(Width, Height);
				return new BoundingSphere(new Vector3(Pos, 0), size / 2f);
			}
		}
		// False once the whole sprite has left the window by its VisibleCheck.
		public bool Visible
		{
			get
			{
				Rectangle screen = myGame.Window.ClientBounds;
				if(Pos.Y - Height / 2f > screen.Height)
					return false;
				if(VisibleCheck == visibleType.BottomOnly)
					return true;
				return Pos.Y + Height / 2f >= 0 && Pos.X + Width / 2f >= 0 && Pos.X - Width / 2f <= screen.Width;
			}
		}
		//
		public virtual void Reset()
		{
			IsDestroyed = false;
			lifeTime = 0;
		}
		// Destroyed items are updated too when a caller asks for it, so that their shots keep moving.
		public void Update(float elapsed, GameTime agt)
		{
			lifeTime += elapsed;
			UpdateEx(elapsed, agt);
		}
		protected virtual void UpdateEx(float elapsed, GameTime agt)
		{
			UpdateMovement(elapsed, agt);
		}
		protected virtual void UpdateMovement(float elapsed, GameTime agt)
		{
			if(MovePattern == moveType.VLine)
				MoveVLine();
		}
		protected void MoveVLine()
		{
			Pos.Y += SpeedV;
		}
		// The rotation that turns a sprite drawn nose-up toward the target; straight down is Pi.
		public float GetAngle(SceneItem target)
		{
			return (float)Math.Atan2(target.Pos.X - Pos.X, Pos.Y - target.Pos.Y);
		}
		public virtual void Draw(SpriteBatch Batch)
		{
			if(IsDestroyed)
				return;
			Vector2 origin = new Vector2(Frame.Width / 2f, Frame.Height / 2f);
			Batch.Draw(T2D, Pos, Frame, Color.White, Rotate, origin, SpriteScale, SpriteEffects.None, Layer);
		}
	}
}
