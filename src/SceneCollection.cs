/*
 * A list of scene items updated, drawn and destroyed together, with a timer that limits how often
 * the group may act. After each update, items that are no longer visible are marked destroyed.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
//
namespace F14
{
	//
	internal class SceneCollection : List<SceneItem>
	{
		public float		TargetRate = 0.0f;
		public float		LastTargetTime = 0.0f;
		public int			MaxItems = 1;
		//
		public bool HasReachedTarget()
		{
			// A success resets the timer and drops any excess time; with TargetRate 0 the check
			// always succeeds.
			if(LastTargetTime >= TargetRate)
			{
				LastTargetTime = 0.0f;
				return true;
			}
			else
				return false;
		}
		public void Update(float elapsed, GameTime agt)
		{
			Update(elapsed,false,agt);
		}
		public void Update(float elapsed, bool ignoreDestory, GameTime agt)
		{
			if(TargetRate > 0)
				LastTargetTime += elapsed;
			//
			foreach(SceneItem item in this)
				if(!item.IsDestroyed || ignoreDestory)
					item.Update(elapsed, agt);
			//
			foreach(SceneItem item in this)
				if(!item.IsDestroyed)
					if(!item.Visible)
						item.IsDestroyed = true;
		}
		public void Draw(SpriteBatch Batch)
		{
			foreach(SceneItem item in this)
				item.Draw(Batch);
		}
		public bool IsAllDestroyed()
		{
			foreach(SceneItem item in this)
				if(!item.IsDestroyed)
					return false;
			return true;
		}
		public void DestroyAll()
		{
			foreach(SceneItem item in this)
				if(!item.IsDestroyed)
					item.IsDestroyed = true;
		}
	}
}
