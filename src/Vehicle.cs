/*
 * A scene item that owns projectile groups built from templates. Reset turns each template in
 * AlphaProjectiles into a SceneCollection of copies that share its TargetRate. Updates and draws
 * pass through every group, and Fire revives one destroyed projectile when its group's timer
 * allows. GroupProjectiles stays empty until Reset runs.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using F14.Common;
using SimpleTimer;
#endregion
//
namespace F14
{
	//
	internal class Vehicle : SceneItem
	{
		/// <summary>
		/// Holds one group per template, in AlphaProjectiles order.
		/// </summary>
		public List<SceneCollection>	GroupProjectiles = new List<SceneCollection>();
		public List<Projectile>			AlphaProjectiles = new List<Projectile>();
		public int						MaxProjectiles = 3;
		public int						Health = 1;
		Rectangle 						rNeutral;
		//
		public Vehicle(Game aGame, GraphicsDevice device,
			Random r, Texture2D tex2d, TextureType tt) : base(aGame,device,r,tex2d,tt)
		{
			Layer = 0.5f;
		}
		public override void Reset()
		{
			// Rebuilding the groups discards any projectiles already in flight.
			CreateProjectiles();
			base.Reset();
		}
		//
		public virtual void CreateProjectiles()
		{
			SceneCollection		csp;
			Projectile			p;
			int					a;
			//
			//clear
			GroupProjectiles.Clear();
			//
			foreach(Projectile proj in AlphaProjectiles)
			{
				// The number of copies comes from the template's MaxProjectiles, not from this
				// vehicle's MaxProjectiles field.
				csp = new SceneCollection();
				//
				for(a = 0; a < proj.MaxProjectiles; a++)
				{
					//new from original
					p = new Projectile(myGame, device, rand, proj.T2D, proj.T2DType, this, proj.ShootSound, proj.IsAimShot);
					//assign properties
					p.Player1			= proj.Player1;
					p.SpeedH			= proj.SpeedH;
					p.SpeedV			= proj.SpeedV;
					p.SpriteScale		= proj.SpriteScale;
					p.MaxProjectiles	= proj.MaxProjectiles;
					p.PosOffset			= proj.PosOffset;
					csp.Add(p);
				}
				csp.TargetRate = proj.TargetRate;
				GroupProjectiles.Add(csp); 
			}
		}
		protected override void UpdateEx(float elapsed, GameTime agt)
		{
			foreach(SceneCollection csp in GroupProjectiles)
				csp.Update(elapsed, agt);
		}
		protected virtual void Fire(SceneCollection gp)
		{
			// HasReachedTarget consumes the timer even when no projectile is free, so the next
			// attempt waits a full period.
			if(IsDestroyed || !gp.HasReachedTarget()) //won't reset until enough time passed
				return;
			//find an avaialble projectile to fire
			foreach(Projectile proj in gp)
			{
				// The first destroyed projectile is reused; when none is free, nothing fires.
				if(proj.IsDestroyed)
				{
					Sound.Play(proj.ShootSound);
					proj.Reset();
					break;
				}
			}
		}
		public bool AreAllProjectilesDestoryed()
		{
			// Also returns true when there are no groups.
			foreach(SceneCollection csp in GroupProjectiles)
				if(!csp.IsAllDestroyed())
					return false;
			return true;
		}
		public void DestroyAllProjectiles()
		{
			foreach(SceneCollection csp in GroupProjectiles)
				csp.DestroyAll();
		}
		public override void Draw(SpriteBatch Batch)
		{
			foreach(SceneCollection csp in GroupProjectiles)
				csp.Draw(Batch);
			base.Draw(Batch);
		}
	}
}
