/*
 * On enable, replaces the SpriteRenderer's sprite with a white sprite whose alpha is a Gaussian
 * blur of the original alpha, and does nothing when the sprite already uses m_BlurTexture.
 * CreateBlurTexture blurs in two passes, first vertically into medium and then horizontally into
 * dest. It caches each result by its source texture until Release clears the cache.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


[ExecuteInEditMode]
public class TextureBlur : MonoBehaviour
{
    public Texture2D m_BlurTexture;
    
    private Dictionary<Texture2D, Texture2D> _textureCache = new Dictionary<Texture2D, Texture2D>();
    
    void OnEnable()
    {
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();
        if (m_BlurTexture != null && renderer.sprite.texture == m_BlurTexture)
        {
            return;
        }

        m_BlurTexture = CreateBlurTexture(renderer.sprite.texture, 2.0f);
        // The new sprite keeps the old rect, has a centre pivot and uses 16 pixels per unit.
        renderer.sprite = Sprite.Create(m_BlurTexture, renderer.sprite.rect, new Vector2(0.5f, 0.5f), 16);
    }
    public Texture2D CreateBlurTexture(Texture2D tex, float sig, bool isCache = true)
    {
        if (isCache && _textureCache.ContainsKey(tex))
        {
            return _textureCache[tex];
        }
        
        int w = tex.width;
        int h = tex.height;
        // For sig 2, size = ceil(6)*2+1 = 13 taps, and middle is 6.
        int size = (int)(Mathf.Ceil(3.0f * sig) * 2.0f + 1.0f);
        int middle = (size-1) / 2;
        float[] kernel = new float[size];
        // sig now holds 2σ², which is 8 for σ 2, so each weight is exp(-d²/8)/sqrt(8π).
        sig = 2.0f * sig * sig;
        float sq = Mathf.Sqrt((sig) * Mathf.PI);
        
        for (int i=0; i<size; i++) {
            int x = (i-middle)*(i-middle);
            kernel[i] = Mathf.Exp(-x/sig)/sq;
        }
        
        var nativeTexturePtr = tex.GetNativeTexturePtr();
        // Reads the pixels through an external ARGB32 texture that wraps the source's native
        // texture.
        var readableTex = Texture2D.CreateExternalTexture(tex.width, tex.height, TextureFormat.ARGB32, false, false, nativeTexturePtr);
        nativeTexturePtr = tex.GetNativeTexturePtr();
        readableTex.UpdateExternalTexture(nativeTexturePtr);
        
        float[] alpha = readableTex.GetPixels().Select(x => x.a).ToArray();
        float[] medium = new float[alpha.Length];
        var dest = new Color[alpha.Length];
        
        for (int x=0;x<w;x++) {
            for (int y=0;y<h;y++) {
                float p = 0.0f;
                for(var sx = 0;sx < size;sx++) {
                    var r = y + sx - middle;
                    // Taps outside the image are skipped, so alpha thins toward the borders.
                    if( r < 0 || r >= h ) continue;
                    // Pixels are stored row-major, so x + r*w addresses column x of row r.
                    p += kernel[sx]*alpha[x+r*w];
                }
                
                medium[x+y*w] = p;
            }
        }
        
        for (int x=0;x<w;x++) {
            for (int y=0;y<h;y++) {
                float p = 0.0f;
                for(var sy = 0; sy < size; sy++) {
                    var wn = x +sy - middle;
                    if( wn < 0 || wn >= w ) continue;
                    p += kernel[sy] * medium[wn +y*w];
                }
                
                // RGB is set to white, and only the blurred alpha is kept.
                dest[x+y*w] = new Color(1,1,1,p);
            }
        }
        
        var frame = new Texture2D(w,h);
        frame.SetPixels(dest);
        frame.Apply();
        
        if (isCache)
        {
            _textureCache.Add(tex, frame);
        }
        
        return frame;
    }
    public void Release()
    {
        _textureCache.Clear();
    }
}
