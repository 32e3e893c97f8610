/*
 * Advances the story on release; after any press event, mTapWait blocks further ones until the
 * next Update lowers it to zero.
 */
using UnityEngine;

public class StoryTapButton : MonoBehaviour 
{
	public StoryManager mStoryManager;
	private int mTapWait;
	
	void Awake()
	{
		mTapWait = 0;
	}
	
	void Update()
	{
		mTapWait--;
		if(mTapWait<=0) mTapWait = 0;
	}
	// ボタンが押されたときに呼ばれる
	private void OnPress( bool pressed )
	{
		if(mTapWait==0) {
			if(pressed == false) mStoryManager.TapNext();
			mTapWait = 1;
		}
	}
}
