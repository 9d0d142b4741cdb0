/*
 * A shot fired by a Vehicle. Reset places it at the owner plus PosOffset and fixes its velocity.
 * Each update then adds that velocity once per frame, bypassing MovePattern and not scaled by
 * elapsed time.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using F14.Common;
#endregion
//
namespace F14
{
	//
	internal class Projectile : SceneItem
	{
		public Player					Player1 = null;
		public Vector2					PosOffset = Vector2.Zero;
		public float					TargetRate = 0.0f;
		public int						MaxProjectiles = 1;
		public Sounds					ShootSound;
		public bool						IsAimShot = false;
		Vehicle							owner;
		Vector2							velocity;
		//
		public Projectile(Game aGame, GraphicsDevice aDevice, Random r, Texture2D tex2d, TextureType tt,
			Vehicle aOwner, Sounds shootSound, bool isAimShot) : base(aGame,aDevice,r,tex2d,tt)
		{
			owner = aOwner;
			ShootSound = shootSound;
			IsAimShot = isAimShot;
		}
		// Launches from the owner; an aimed shot heads for where Player1 is now, at the speed of SpeedH/SpeedV.
		public override void Reset()
		{
			Pos = owner.Pos + PosOffset;
			velocity = new Vector2(SpeedH, SpeedV);
			// Aimed shots keep the length of (SpeedH, SpeedV) but point at the player. A zero aim,
			// with shot and player on the same spot, keeps the plain velocity rather than
			// normalising a zero vector.
			Vector2 aim = IsAimShot ? Player1.Pos - Pos : Vector2.Zero;
			if(aim != Vector2.Zero)
				velocity = Vector2.Normalize(aim) * velocity.Length();
			base.Reset();
		}
		protected override void UpdateEx(float elapsed, GameTime agt)
		{
			Pos += velocity;
		}
	}
}
