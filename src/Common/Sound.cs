#region Using Statements
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Audio;
#endregion
//
namespace F14.Common
{
	internal static class Sound
	{
		static Dictionary<Sounds, SoundEffect>		effects = new Dictionary<Sounds, SoundEffect>();
		//
		// Loads Content/Sounds/<name>.wav for every Sounds value; the game calls it when its content loads.
		public static void Load()
		{
			foreach(Sounds s in Enum.GetValues(typeof(Sounds)))
				effects[s] = SoundEffect.FromFile(Path.Combine(AppContext.BaseDirectory, "Content", "Sounds", s + ".wav"));
		}
		// Each call starts a new voice, so sounds overlap.
		public static void Play(Sounds s)
		{
			effects[s].Play();
		}
		// SoundEffect voices need no per-frame work, so there is nothing to update.
		public static void Update()
		{
		}
	}
}
