namespace F14
{
	// Each name is a file Content/Textures/<name>.png.
	internal enum TextureType
	{
		f14, f14Side, projectilePhoenix, bgCity1, bgCity2, bgCity3, bgClouds, bgCloudSheet,
		harrierWhite, harrierGreen, hind, ufo, explosionReal,
		projectileMissle, projectileBall, projectilePlasma, projectileFireball
	}
}
