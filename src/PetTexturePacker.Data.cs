/*
 * Pairs a texture with its rect, and swaps two ints through a tuple.
 */
using UnityEngine;

public partial class PetTexturePacker
{
    private class RectTextureData
    {
        public Texture2D tex;
        public Rect rect;
    }

    private static void TurnInt(ref int a, ref int b)
    {
        (a, b) = (b, a);
    }
}
