/*
 * Checks PetTexturePacker.PackTextures on solid-gray and gradient textures: where each lands in
 * the atlas and what stays black, the PNG it writes, a null atlas passed by ref, and false for no
 * textures.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PackTests
{
    private static Texture2D Texture(int size, float gray)
    {
        var texture = new Texture2D(size, size, TextureFormat.Alpha8, false);
        for (int x = 0; x < size; x++)
            for (int y = 0; y < size; y++)
                texture.SetPixel(x, y, new Color(gray, gray, gray));
        return texture;
    }

    private static float Gray(Texture2D texture, int x, int y) => texture.GetPixels()[y * texture.width + x].r;

    [Fact]
    public void TexturesFillTheirRectsOfTheAtlasAndTheRestStaysBlack()
    {
        string png = Application.dataPath + "/../testPack.png";
        File.Delete(png);
        var atlas = new Texture2D(64, 32, TextureFormat.Alpha8, false);
        Vector2[] sizes = { new Vector2(16, 16), new Vector2(80, 8), new Vector2(8, 8) };

        // Expected: (8, 8) shows the first texture's 0.5 and (20, 4) the third's 1.0, while the
        // 80-wide second rect, wider than the 64-pixel atlas, leaves no 0.25 anywhere.
        Assert.True(PetTexturePacker.PackTextures(ref atlas, new[] { Texture(64, 0.5f), Texture(64, 0.25f), Texture(64, 1f) },
            sizes, 64, 32));

        Assert.Equal(0.5f, Gray(atlas, 8, 8));
        Assert.Equal(1f, Gray(atlas, 20, 4));
        Assert.Equal(0f, Gray(atlas, 40, 20));
        Assert.Equal(0f, Gray(atlas, 8, 24));
        Assert.DoesNotContain(atlas.GetPixels(), c => c.r == 0.25f);
        // Bytes 16 to 23 follow the 8-byte PNG signature, the 4-byte length and the IHDR tag:
        // width 64 and height 32, big-endian.
        byte[] header = File.ReadAllBytes(png)[16..24];
        Assert.Equal(new byte[] { 0, 0, 0, 64, 0, 0, 0, 32 }, header);
    }

    [Fact]
    public void TheCallerGetsANewAtlasTallerThanWideWithEachSpriteUprightInItsSize()
    {
        var source = new Texture2D(64, 64, TextureFormat.Alpha8, false);
        for (int x = 0; x < 64; x++)
            for (int y = 0; y < 64; y++)
                source.SetPixel(x, y, new Color(x / 64f, 0, 0));
        Texture2D atlas = null;

        Assert.True(PetTexturePacker.PackTextures(ref atlas, new[] { source }, new[] { new Vector2(64, 8) }, 64, 128));

        Assert.Equal(128, atlas.height);
        // The 64×8 sprite keeps the source's gradient, so (10, 3) reads 10/64, and row 8 just
        // above it is black.
        Assert.Equal(10 / 64f, Gray(atlas, 10, 3));
        Assert.Equal(0f, Gray(atlas, 10, 8));
    }

    [Fact]
    public void NoTexturesGiveFalse()
    {
        Texture2D atlas = null;
        Assert.False(PetTexturePacker.PackTextures(ref atlas, new Texture2D[0], new Vector2[0], 64, 64));
        Assert.False(PetTexturePacker.PackTextures(ref atlas, null, new Vector2[0], 64, 64));
    }
}
