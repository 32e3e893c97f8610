/*
 * Builds a 2x2 white, point-filtered texture in code and hands it to the referenced UI2DSprite as
 * a white-tinted sprite.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CreateUI2DSprite : MonoBehaviour 
{
	[SerializeField]
	UI2DSprite MySprite;


	void CreateTexture()
	{
		Texture2D t	= new Texture2D(2, 2, TextureFormat.RGB24, false);
		t.filterMode = FilterMode.Point;
		t.SetPixel(0, 0, Color.white);
		t.SetPixel(0, 1, Color.white);
		t.SetPixel(1, 0, Color.white);
		t.SetPixel(1, 1, Color.white);
		t.Apply();
		// The rect covers all four pixels, and the zero pivot puts the sprite's origin at its
		// bottom-left corner.
		MySprite.sprite2D = Sprite.Create(t, new Rect(0.0f, 0.0f, 2.0f, 2.0f), new Vector2());
		MySprite.color = Color.white;
	}
}
