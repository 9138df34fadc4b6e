/* Stand-in for Windows' gdi32.dll PtInRegion under Mono: Region.GetHrgn hands out a
   libgdiplus region, so the point test is libgdiplus's GdipIsVisibleRegionPointI. */
int GdipIsVisibleRegionPointI(void *region, int x, int y, void *graphics, int *result);

int PtInRegion(void *hrgn, int x, int y)
{
    int result = 0;
    GdipIsVisibleRegionPointI(hrgn, x, y, 0, &result);
    return result;
}
