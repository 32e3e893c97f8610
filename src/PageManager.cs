/*
 * Draws one page dot per page, spread evenly across this widget, and lights the dot of the current
 * page. Create rebuilds the dots from a hidden template, and NowPage has nothing to mark until
 * Create has run. NowPage also greys out and disables the left arrow on the first page and the
 * right arrow on the last, unless the node list wraps. Left and Right give the edges of the dot
 * area.
 */
using UnityEngine;
using System;

public class PageManager : MonoBehaviour
{
	const string	ON_PAGE_SPRITE = "tx_c_page1";
	const string	OFF_PAGE_SPRITE = "tx_c_page2";
	public void	Create( int num )
	{
		// A count of zero or less leaves the existing dots as they are.
		if ( ( num <= 0 ) == true )
		{
			return;
		}
		_Destroy();
		Global.SetActiveCompletion( MyPageObject, false );
		MyPageValue = num;
		MyPageSprite = new UISprite[ MyPageValue ];
		// Width the dots need with a dot-sized gap around each one; the area is the smaller of
		// this and the widget width. Dots 20 wide and 3 pages give 20 × 7 = 140.
		int percentSize = ( MyPageObject.GetComponent< UISprite >().width ) * ( MyPageValue * 2 + 1 );
		MyAreaWidth = GetComponent< UIWidget >().width < percentSize ? GetComponent< UIWidget >().width : percentSize;
		// Integer division: 140 / (3 + 1) = 35, so fromPos below is -70 + 35 = -35 and the dots
		// sit at -35, 0 and 35.
		float interval = MyAreaWidth / ( MyPageValue + 1 );
		// This sweep runs before the new clones are parented, so it removes only leftovers beside
		// the template.
		foreach( Transform child in MyPageObject.transform.parent )
		{
			if ( child.gameObject == MyPageObject )
			{
				continue;
			}
			Destroy( child.gameObject );
		}
		float fromPos = -MyAreaWidth / 2 + interval;
		for ( int i = 0; i < MyPageValue; i++ )
		{
			GameObject	obj = GameObject.Instantiate( MyPageObject );
			Global.SetActiveCompletion( obj, true );
			obj.transform.parent = MyPageObject.transform.parent;
			obj.transform.localPosition = new Vector3( fromPos, 0.0f, 0.0f );
			obj.transform.localScale = Vector3.one;
			obj.name = string.Format( "Page{0}", i + 1 );
			MyPageSprite[ i ] = obj.GetComponent< UISprite >();
			fromPos += interval;
		}
		NowPage( 0 );
	}
	public void	Clear()
	{
		
	}
	public void	NowPage( int num )
	{
		for ( int i = 0; i < MyPageValue; ++i )
		{
			MyPageSprite[ i ].spriteName = OFF_PAGE_SPRITE;
		}
		// An out-of-range page leaves every dot off and the arrows unchanged.
		if( num < 0 || num >= MyPageValue )
		{
			return;
		}
		MyPageSprite[ num ].spriteName = ON_PAGE_SPRITE;
        
        if (MyNodeListBase != null && MyNodeListBase.isUIWrapContent == false)
        {
		    _ArrowL(num);
		    _ArrowR(num);
        }
	}
	private void	_ArrowL(int num)
	{
		// Clearing both triggers first keeps an earlier unconsumed trigger from firing after the
		// new one.
		if (MyArrowLAnimator != null)
		{
			MyArrowLAnimator.ResetTrigger("ON");
			MyArrowLAnimator.ResetTrigger("OFF");
		}
		if ( num == 0 )
		{
			if (MyArrowLAnimator != null)	MyArrowLAnimator.SetTrigger("OFF");
			if (MyArrowLSprite != null)		MyArrowLSprite.color = Color.gray;
			if (MyArrowLBoxCollider != null)	MyArrowLBoxCollider.enabled = false;
		}
		else
		{
			if (MyArrowLAnimator != null)	MyArrowLAnimator.SetTrigger("ON");
			if (MyArrowLSprite != null)		MyArrowLSprite.color = Color.white;
			if (MyArrowLBoxCollider != null)	MyArrowLBoxCollider.enabled = true;
		}
	}
	private void	_ArrowR(int num)
	{
		if (MyArrowRAnimator != null)
		{
			MyArrowRAnimator.ResetTrigger("ON");
			MyArrowRAnimator.ResetTrigger("OFF");
		} 
		// With one page the current page is both first and last, so both arrows turn off.
		if ( num == MyPageValue - 1 )
		{
			if (MyArrowRAnimator != null)	MyArrowRAnimator.SetTrigger("OFF");
			if (MyArrowRSprite != null)		MyArrowRSprite.color = Color.gray;
			if (MyArrowRBoxCollider != null)	MyArrowRBoxCollider.enabled = false;
		}
		else
		{
			if (MyArrowRAnimator != null)	MyArrowRAnimator.SetTrigger("ON");
			if (MyArrowRSprite != null)		MyArrowRSprite.color = Color.white;
			if (MyArrowRBoxCollider != null)	MyArrowRBoxCollider.enabled = true;
		}
	}
	#region IDisposable
	[ SerializeField ]private GameObject	MyPageObject = null;
	[ SerializeField ]private Animator		MyArrowLAnimator = null;
	[ SerializeField ]private UISprite		MyArrowLSprite = null;
	[ SerializeField ]private BoxCollider	MyArrowLBoxCollider = null;
	[ SerializeField ]private Animator		MyArrowRAnimator = null;
	[ SerializeField ]private UISprite		MyArrowRSprite = null;
	[ SerializeField ]private BoxCollider	MyArrowRBoxCollider = null;
	private UISprite[]	MyPageSprite = null;
	/// <summary>
	/// Dot count from the last Create. NowPage loops over it, so it does nothing while the count is
	/// zero.
	/// </summary>
	private int			MyPageValue = 0;
	private int			MyAreaWidth = 0;
	[ SerializeField ]private NodeListBase	MyNodeListBase = null;
	#endregion
	private void	_Destroy()
	{
		if ( MyPageSprite != null )
		{
			for ( int i = 0; i < MyPageSprite.Length; ++i )
			{
				Destroy( MyPageSprite[ i ].gameObject );
				MyPageSprite[ i ] = null;
			}
		}
		MyPageSprite = null;
	}
	private void	OnDestroy()
	{
		_Destroy();
		MyPageObject = null;
	}
    public Vector3 Left
    {
        get
        {
            // Half-width uses integer division; an area of 140 with x at 10 gives a left edge of
            // -60 and a right edge of 80.
            return new Vector3(transform.localPosition.x - (MyAreaWidth / 2), transform.localPosition.y, transform.localPosition.z);
        }
    }
    public Vector3 Right
    {
        get
        {
            return new Vector3(transform.localPosition.x + (MyAreaWidth / 2), transform.localPosition.y, transform.localPosition.z);
        }
    }
}
