/*
 * Packs several textures into one Alpha8 atlas. CalRectNoClipping asks LightMapPacker for one
 * rectangle per size, and PackTextures converts each rectangle from fractions of the atlas into
 * pixels and copies a cut-down copy of the matching texture into it. SpriteTextureToRect builds
 * that copy through HandledSpriteTexture, taking a block about one eighth of the source height
 * with the width padded to a multiple of 64. The atlas is cleared to black first and is also
 * written out as a PNG beside the project's data folder.
 */
using System.IO;
using EasyOptimizeLightmap;
using UnityEngine;

public partial class PetTexturePacker
{
    private Rect[] _rects { get; set; }

    /// <summary>
    /// Equals 8; SpriteTextureToRect divides the source height and width by it.
    /// </summary>
    private const int scaleStep = 1 << 3;

    private const int MAX_RECT_SIZE = 64;

    private static RectTextureData SpriteTextureToRect(Texture2D sourceTexture)
    {
        // Ceiling division by 8: a height of 100 gives 99 / 8 + 1 = 13.
        int newHeight = (sourceTexture.height - 1) / scaleStep + 1;
        //npot
        float powValue = Mathf.Log(MAX_RECT_SIZE, 2);
        // With MAX_RECT_SIZE at 64, powValue is 6 and (int)(6.5) is 6, so the exponent is 6 + 1 -
        // 6 = 1 and npotValue is 64.
        int npotValue = Mathf.RoundToInt(Mathf.Pow(MAX_RECT_SIZE, (int)(1.0f * powValue + 0.5f) + 1 - powValue));

        // Width is divided by 8, then rounded up to a multiple of 64: a width of 600 gives 75,
        // ceil(75 / 64) = 2, so 128.
        int newWidth = Mathf.CeilToInt(1.0f * sourceTexture.width / scaleStep / npotValue) * npotValue;
        Texture2D s2d = HandledSpriteTexture(sourceTexture, newWidth, newHeight);


        // Size in units of npotValue: a 128 × 13 result gives a rect of 2 × 0.203.
        Rect rect = new Rect(0, 0, 1.0f * newWidth / npotValue, 1.0f * newHeight / npotValue);
        return new RectTextureData { tex = s2d, rect = rect };
    }

    private static Texture2D HandledSpriteTexture(Texture2D sourceTexture, int newWidth, int newHeight)
    {
        int dropHalfHeight = 0;
        // Rows are offset only when the source is shorter than the target; with the sizes from
        // SpriteTextureToRect the target is shorter, so the offset stays 0.
        if (sourceTexture.height < newHeight)
        {
            dropHalfHeight = (newHeight - sourceTexture.height) / 2;
        }

        Texture2D s2d = new Texture2D(newWidth, newHeight, sourceTexture.format, false, false);
        Color[] sourceColors = sourceTexture.GetPixels();

        for (int i = 0; i < s2d.height; i++)
        {
            for (int j = 0; j < s2d.width; j++)
            {
                // Reads source pixels by row stride without resampling, so the result is the
                // lower-left block of the source, not a scaled image.
                s2d.SetPixel(j, i, sourceColors[(i + dropHalfHeight) * sourceTexture.width + j]);
            }
        }

        s2d.Apply();
        return s2d;
    }


    public static bool PackTextures(
        ref Texture2D t2d,
        Texture2D[] textures,
        Vector2[] sizeCollection,
        int width,
        int height)
    {
        // Returns false and leaves t2d untouched when there is nothing to pack or the packer
        // produces no rectangles.
        if (textures == null || textures.Length <= 0)
            return false;

        Rect[] finalRects = CalRectNoClipping(sizeCollection, width, height);
        if (finalRects == null || finalRects.Length <= 0)
            return false;


        // The caller's texture is reused only at the requested size and in Alpha8; otherwise a new
        // texture replaces it through the ref parameter.
        if (t2d == null || t2d.width != width || t2d.height != height)
        {
            t2d = new Texture2D(width, height, TextureFormat.Alpha8, false);
            t2d.name = "testPack";
        }
        else if (t2d.format != TextureFormat.Alpha8)
        {
            t2d = new Texture2D(width, height, TextureFormat.Alpha8, false);
            t2d.name = "testPack";
        }

        for (int i = 0; i < t2d.width; i++)
        {
            for (int j = 0; j < t2d.height; j++)
            {
                t2d.SetPixel(i, j, Color.black);
            }
        }

        for (int i = 0; i < textures.Length; i++)
        {
            var texture = textures[i];
            if (texture == null)
                continue;

            // finalRects[i] belongs to textures[i]; slots that IsEqual matches to Rect.zero are
            // skipped, as are null textures.
            if (!finalRects[i].IsEqual(Rect.zero))
            {
                RectTextureData spriteData = SpriteTextureToRect(texture); //先把所有的图集都变成1 

                // Rect values are fractions of the atlas, so multiplying by its width and height
                // gives pixel corners, truncated toward zero.
                var leftBottomX = (int)(t2d.width * finalRects[i].xMin);
                var leftBottomY = (int)(t2d.height * finalRects[i].yMin);

                var rightTopX = (int)(t2d.width * finalRects[i].xMax);
                var rightTopY = (int)(t2d.height * finalRects[i].yMax);

                Debug.LogFormat("{0}\n {1}\n {2}", leftBottomX, leftBottomY, rightTopX, rightTopY);
                // index walks the sprite's pixels in row-major order as the target rectangle fills
                // row by row; once index passes the sprite's pixel count, an error is logged for
                // each extra pixel instead.
                var index = 0;
                for (int k = leftBottomY; k < rightTopY; k++)
                for (int j = leftBottomX; j < rightTopX; j++)

                {
                    if (index > spriteData.tex.GetPixels().Length - 1)
                        Debug.LogError(i + "orig错误纹理。。" + $"{index} {spriteData.tex.name}");
                    else
                        t2d.SetPixel(j, k, spriteData.tex.GetPixels()[index]);

                    index++;
                }
            }
        }

        t2d.Apply();
        File.WriteAllBytes(Application.dataPath + "/../testPack.png", t2d.EncodeToPNG());
        return true;
    }


    static RectTextureData LoadTextureToByteIgnoreBlackPoint(Texture2D sourceTexture, int newWidth, int newHeight,
        TextureFormat formatType)
    {
        int dropHalfHeight = 0;
        if (sourceTexture.height < newHeight)
        {
            dropHalfHeight = (newHeight - sourceTexture.height) / 2;
        }


        // Copies only the overlap of source and target, moving rows up by dropHalfHeight when the
        // source is shorter; a height of 40 placed into 64 gives 12, which centres it vertically.
        Texture2D s2d = new Texture2D(newWidth, newHeight, formatType, false, false);
        Color[] sourceColors = sourceTexture.GetPixels();
        Color[] newColors = s2d.GetPixels();

        if (sourceColors.Length > newColors.Length)
        {
            Debug.Log("tile texture 可能太大了喔  你" + sourceTexture.name + "/n 在前面加一个“#”");
        }


        for (int i = 0; i < Mathf.Min(s2d.height, sourceTexture.height); i++)
        {
            for (int j = 0; j < Mathf.Min(s2d.width, sourceTexture.width); j++)
            {
                newColors[(i + dropHalfHeight) * s2d.width + j] = sourceColors[i * sourceTexture.width + j];
                s2d.SetPixel(j, i + dropHalfHeight, sourceColors[i * sourceTexture.width + j]);
            }
        }

        s2d.Apply();
        // The rect carries the source size, not the size of the new texture.
        Rect rect = new Rect(0, 0, sourceTexture.width,
            sourceTexture.height);
        return new RectTextureData { tex = s2d, rect = rect };
    }


    static Rect[] CalRectNoClipping(Vector2[] textures, int t2dWidth, int t2dHeight)
    {
        // When the atlas is taller than wide, both dimensions pass through TurnInt and every size
        // and returned rect is transposed, so results come back in the caller's orientation.
        bool needRotated = false;
        if (t2dWidth < t2dHeight)
        {
            TurnInt(ref t2dWidth, ref t2dHeight);
            needRotated = true;
        }

        if (needRotated)
            textures = System.Array.ConvertAll(textures, size => new Vector2(size.y, size.x));
        var packer = LightMapPacker.PackLightMaps(textures, t2dWidth, t2dHeight);
        var rects = packer.rects;
        if (needRotated)
            rects = System.Array.ConvertAll(rects, r => new Rect(r.y, r.x, r.height, r.width));
        return rects;
    }
}
