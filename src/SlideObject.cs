/*
 * Slides UI objects horizontally in or out with iTween, using a duration and offsets that every
 * instance shares as static fields. SlideObjects turns off any SpringPanel on the object, then
 * picks one of four moves from the direction and side. Each move activates the object, snaps its
 * local x to 0, then tweens from or to a side offset. The static values are set only in an
 * instance's Start, so one instance must have started before the static calls; until then the
 * duration and offsets are zero.
 */
using UnityEngine;
using System.Collections;

public class SlideObject : MonoBehaviour
{
    private static float duration;
    private static Vector3 leftStart;
    private static Vector3 rightStart;

	void Start() {
        // The offsets are ±960 local units on x, and only the x of each start vector is ever read.
        float x = 960;
        duration = 0.4f; // 因为是贴图绘制时刻而不是较真面板元素，
		                 // 此处用统一的持续时间就行了，将来搞不定元素动画
		                 // 的话可以设计动画系统统一管理也可以
        rightStart.x = x;
        leftStart.x = -x;
	}

    public static void SlideInFromRight(GameObject gameObject) {
        gameObject.SetActive( true );
        SetCenter(gameObject);
        Hashtable args = iTween.Hash("x", rightStart.x, "islocal", true, "time", duration);
        // MoveFrom starts at x = 960 and moves back to the centred x = 0, so the object enters
        // from the right.
        iTween.MoveFrom(gameObject, args);
    }

   public static void SlideOutToLeft(GameObject gameObject) {
        gameObject.SetActive( true );
        SetCenter(gameObject);
        Hashtable args = iTween.Hash("x", leftStart.x, "islocal", true, "time", duration);
        // MoveTo goes from the centre to x = -960, which leaves the object off to the left but
        // still active.
        iTween.MoveTo(gameObject, args);
		// moveFrom和moveTo时候，要传入的初始位置是不一样的
    }

    public static void SlideInFromLeft(GameObject gameObject) {
        gameObject.SetActive( true );
        SetCenter(gameObject);
        Hashtable args = iTween.Hash("x", leftStart.x, "islocal", true, "time", duration);
        iTween.MoveFrom(gameObject, args);
        // moveFrom和moveTo时候，要传入的初始位置是不一样的
    }

    public static void SlideOutToRight(GameObject gameObject) {
        gameObject.SetActive(true);
        SetCenter(gameObject);
        Hashtable args = iTween.Hash("x", rightStart.x, "islocal", true, "time", duration);
        iTween.MoveTo(gameObject, args);
    }

    // ================== public ==================

    public enum IO
    {
        IN,     // in 是一个C#的Keyword 所以用大写
        OUT
    };

    public enum SIDE
    {
        LEFT,
        RIGHT
    };

    public static void SlideObjects(GameObject slide_object, IO io, SIDE side) {
        {
            SpringPanel sp = slide_object.GetComponent< SpringPanel >();
            if ( sp != null ) {
                sp.enabled = false;
            }
        }
        if (io == IO.IN) {
            if (side == SIDE.LEFT) {
                SlideInFromLeft( slide_object );
            }
            else {
                SlideInFromRight( slide_object );
            }
        }
        else {
            if (side == SIDE.LEFT) {
                SlideOutToLeft( slide_object );
            }
            else {
                SlideOutToRight( slide_object );
            }
        }
    }

    public static void SlideObjects(GameObject[] slide_objects, IO io, SIDE side) {
        foreach( GameObject go in slide_objects ) {
            SlideObjects( go, io, side );
        }
    }

    // ================== private ==================

    private static void SetCenter( GameObject gameObject ) {
        Vector3 p = gameObject.transform.localPosition;
        p.x = 0;
        gameObject.transform.localPosition = p;
    }
}
