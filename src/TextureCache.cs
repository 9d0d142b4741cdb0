/*
 * Keeps one Texture2D per TextureType for one graphics device, keyed by the enum value whose name
 * is also the file name. A load that throws stores nothing, so a later call tries the file again.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
#endregion
//
namespace F14
{
	// Loads Content/Textures/<name>.png on first use and hands back the same texture after that.
	internal class TextureCache
	{
		GraphicsDevice							device;
		Dictionary<TextureType, Texture2D>		textures = new Dictionary<TextureType, Texture2D>();
		//
		public TextureCache(GraphicsDevice aDevice)
		{
			device = aDevice;
		}
		public Texture2D GetTexture(TextureType tt)
		{
			Texture2D tex;
			if(!textures.TryGetValue(tt, out tex))
			{
				tex = Texture2D.FromFile(device, Path.Combine(AppContext.BaseDirectory, "Content", "Textures", tt + ".png"));
				textures[tt] = tex;
			}
			return tex;
		}
	}
}
