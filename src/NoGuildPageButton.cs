/*
 * Puts two sprites from a given atlas on a page button, a frame and a label, each resized to its
 * native size by MakePixelPerfect.
 */
using UnityEngine;

public class NoGuildPageButton : MonoBehaviour
{
	public void	Set( UIAtlas atlas, string frameName, string labelName )
	{
		MyFrameSprite.atlas = atlas;
		MyFrameSprite.spriteName = frameName;
		MyFrameSprite.MakePixelPerfect();
		MyLabelSprite.atlas = atlas;
		MyLabelSprite.spriteName = labelName;
		MyLabelSprite.MakePixelPerfect();
	}

    [SerializeField]private UISprite MyFrameSprite = null;
    [SerializeField]private UISprite MyLabelSprite = null;
}
