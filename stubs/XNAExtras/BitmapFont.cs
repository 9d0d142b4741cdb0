// Stand-in for the outside XNAExtras library, which cannot be had: its BitmapFont, with only the members
// the game calls, drawing a TrueType font (Content/Fonts) through the FontStashSharp package.
using System.IO;
using FontStashSharp;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XNAExtras
{
	public class BitmapFont
	{
		FontSystem						fontSystem = new FontSystem();
		SpriteFontBase					font;
		SpriteBatch						batch;
		//
		public BitmapFont(string ttfPath, float size, SpriteBatch aBatch)
		{
			fontSystem.AddFont(File.ReadAllBytes(ttfPath));
			font = fontSystem.GetFont(size);
			batch = aBatch;
		}
		public bool KernEnable
		{
			get { return fontSystem.UseKernings; }
			set { fontSystem.UseKernings = value; }
		}
		public int LineHeight
		{
			get { return font.LineHeight; }
		}
		public int MeasureString(string str)
		{
			return (int)font.MeasureString(str).X;
		}
		// Draws in front of every sprite (depth 0) in the game's SpriteBatch.
		public void DrawString(int x, int y, Color color, string format, params object[] args)
		{
			font.DrawText(batch, string.Format(format, args), new Vector2(x, y), color, 0f, Vector2.Zero, null, 0f);
		}
	}
}
