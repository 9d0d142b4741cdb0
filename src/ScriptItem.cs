/*
 * Holds one timed script action: its kind, its Start and Stop times, and the data for that kind
 * (enemy spawn, text message, sound or background speeds). CompareTo orders items by Start alone,
 * so a sorted collection of them runs in time order.
 */
namespace F14
{
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;
    using System;

    internal class ScriptItem : IComparable<ScriptItem>
    {
		public ActionType Action;
		public float Start;
		public float Stop;
		public F14.Common.Sounds Sound;
		public MsgStruct MsgAttrib;
		public EnemyStruct EnemyAttrib;
		public float BG1Speed = 1.0f;
		public float BG2Speed = 2.0f;

		/// <summary>
		/// Items with equal Start compare as 0, so a sort may leave them in any order among
		/// themselves; a null argument sorts before every item.
		/// </summary>
		public int CompareTo(ScriptItem obj)
		{
			if (obj == null)
				return 1;

			if (Start == obj.Start)
			{
				return 0;
			}
			else if (Start > obj.Start)
			{
				return 1;
			}
			else
			{
				return -1;
			}
		} //end CompareTo
		
		public enum ActionType
		{
            AddEnemy,
			WriteText,
			PlaySound,
			Background
        }

		public struct EnemyStruct
		{
			public float SpeedH;
			public float SpeedV;
			public TextureType TexType;
			public float X;
			public float Y;
			public bool DoRotate;
			public float Rotate;
			public float Scale;
			public int Health;
			public SceneItem.moveType MovePattern;
			public SceneItem.visibleType VisibleCheck;
			public int Points;
			public SceneItem.bbType BBSize;
			/// <summary>
			/// Each element describes one projectile setup for the enemy, including its firing rate
			/// and maximum projectile count.
			/// </summary>
			public ProjectileStruct[] Projectiles;
			
		} //end EnemyStruct

		public struct MsgStruct
        {
	        public string Msg;
	        public int X;
	        public int Y;
	        public bool IsCentered;
            public Color FColor;
		} //end MsgStruct
		
		public struct ProjectileStruct
        {
			public TextureType TexType;
			public F14.Common.Sounds ShootSound;
			public float Scale;
            public float SpeedH;
			public float SpeedV;
			public float PosOffsetX;
			public float PosOffsetY;
			public bool IsAimShot;
			public float Rof;
			public int MaxProjectiles;
		} //end ProjectileStruct
    } //end class ScriptItem
}
