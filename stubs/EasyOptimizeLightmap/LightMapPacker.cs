// Stand-in for the outside lightmap packer, written from its one caller (PetTexturePacker).
using UnityEngine;

namespace EasyOptimizeLightmap
{
    public class LightMapPacker
    {
        // Where each size went, as fractions of the area; Rect.zero for a size that did not fit.
        public Rect[] rects;

        // Places the sizes (in pixels), in their order, on shelves from the bottom left of a width x height area.
        public static LightMapPacker PackLightMaps(Vector2[] sizes, int width, int height)
        {
            var packer = new LightMapPacker { rects = new Rect[sizes.Length] };
            float x = 0, y = 0, shelfHeight = 0;
            for (int i = 0; i < sizes.Length; i++)
            {
                Vector2 size = sizes[i];
                if (size.x > width)
                    continue;
                if (x + size.x > width)
                {
                    x = 0;
                    y += shelfHeight;
                    shelfHeight = 0;
                }
                if (y + size.y > height)
                    continue;
                packer.rects[i] = new Rect(x / width, y / height, size.x / width, size.y / height);
                x += size.x;
                shelfHeight = System.Math.Max(shelfHeight, size.y);
            }
            return packer;
        }
    }

    public static class RectExtensions
    {
        public static bool IsEqual(this Rect a, Rect b) => a.Equals(b);
    }
}
