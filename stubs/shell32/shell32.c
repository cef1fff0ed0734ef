/* Stand-in for Windows' shell32.dll on Linux: only ExtractAssociatedIcon, which hands back a
 * blank 32x32 libgdiplus bitmap, the icon handle that Mono's Icon.FromHandle takes there. */
int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, void **bitmap);

void *ExtractAssociatedIcon(void *instance, const unsigned short *path, unsigned short *index)
{
	void *bitmap = 0;
	*index = 0;
	GdipCreateBitmapFromScan0(32, 32, 0, 0x26200A, 0, &bitmap);
	return bitmap;
}
