/*
 * Builds a texture the size of the mask whose RGB comes from main and whose alpha is mask alpha
 * times main alpha, with main shifted by an offset given in mask pixels. Blend copies the mask
 * pixels into a new texture and walks every mask pixel row by row. For each one it reads the main
 * pixel shifted by main_pos, or writes clear where that position falls outside main. The result is
 * uploaded with Apply and returned.
 */
using UnityEngine;

public class Texture2DAlphaMask {

    // ==============================
    // 贴图合成（main用作RGB，mask用作alpha值）。
    // 需要将main，mask分别放到可读取成RGBA32的文件夹中。
    //
    // 图像合成在画像内进行，超出画像外的不进行合成。
    //
    // main_pos
    // 合成后的貼圖大小与mask相同。
    // defaultの0の場合画像の左下が (0, 0)として、mainが画像の左下にくるように合成する。
    // mainの位置を調整したい場合は指定する。maskのSprite基準に指定ください。
    //
    // 返回合成后的贴图。
    // ==============================
    public static Texture2D Blend(Texture2D main, Texture2D mask, Vector2 main_pos) {
        Texture2D result_tex = new Texture2D(
            mask.width, mask.height, mask.format, false
        );

        Color[] main_color    = main.GetPixels();   // RGBA buffer
        Color[] mask_color    = mask.GetPixels();   // RGBA buffer
        // The mask seed only fills the buffer that is read back next; the loop then overwrites
        // every pixel.
        result_tex.SetPixels( mask_color );
        Color[] result_color  = result_tex.GetPixels();

        int main_width  = main.width;
        int main_height = main.height;
        int mask_width  = mask.width;
        int mask_height = mask.height;
        // The offset is truncated toward zero, so 2.9 becomes 2.
        int main_pos_x = (int)main_pos.x;
        int main_pos_y = (int)main_pos.y;

        for ( int mask_height_pos_same = 0; mask_height_pos_same < mask_height; mask_height_pos_same++ ) {
            for ( int mask_width_pos_same = 0; mask_width_pos_same < mask_width; mask_width_pos_same++ ) {
                // mask_texのbuffer同期位置のインデックスを求める
                int  mask_index =
                  ( mask_width_pos_same ) +
                  ( mask_width * mask_height_pos_same );

                // main_texのbuffer同期位置のインデックスを求める
                int  main_height_pos = mask_height_pos_same-main_pos_y;
                // Example: with main_pos (10, 5), mask pixel (12, 7) reads main pixel (2, 2),
                // while mask pixel (3, 7) gives x = -7 and is cleared.
                int  main_width_pos  = mask_width_pos_same-main_pos_x;
                if(main_height_pos >= 0 && main_height_pos < main_height
                && main_width_pos  >= 0 && main_width_pos  < main_width ){
                    int  main_index =
                      ( main_width_pos ) +
                      ( main_width * main_height_pos );
                    // mask_texのbuffer同期位置のインデックスをresult_texにそのまま適用、RGBにmain_tex同期位置のRGB値、Aにmask_texの値から求まるmain_texの変化値を乗算した値をそれぞれ適用
                    result_color[mask_index].r = main_color[main_index].r;
                    result_color[mask_index].g = main_color[main_index].g;
                    result_color[mask_index].b = main_color[main_index].b;
                    // A mask alpha of 0.5 with a main alpha of 0.8 gives 0.4.
                    result_color[mask_index].a = mask_color[mask_index].a*main_color[main_index].a;
                }
                else{
                    result_color[mask_index] = Color.clear;
                }
            }
        }

        result_tex.SetPixels(result_color);          // RGBA bufferをセット
        result_tex.Apply();                          // GPUにテクスチャのバッファデータを転送して反映させる処理

        return result_tex;
    }
}
