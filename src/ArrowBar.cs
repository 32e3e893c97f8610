/*
 * Stretches a bar between two local-space points by placing it at their midpoint, rotating its up
 * axis toward the end, and scaling its height by their distance.
 */
using UnityEngine;

public class ArrowBar : MonoBehaviour
{
    Vector2 mUpVec = new Vector2( 0f, 1f );
    public ArrowBar()
    {
    }

    public void SetStartEnd( Vector2 vStart, Vector2 vEnd )
    {
        Vector2 v = new Vector2( vEnd.x - vStart.x, vEnd.y - vStart.y );

        Vector2 offsetVec = vEnd - vStart;
        offsetVec *= 0.5f;

        // Angle is unsigned, so v.x picks the sign: a vector to the right, like (1,1), gives 45
        // applied as -45.
        float ang = Vector2.Angle( mUpVec, v );

        if ( v.x < 0f )
        {
            transform.localEulerAngles = new Vector3( 0f, 0f, ang );
        }
        else
        {
            transform.localEulerAngles = new Vector3( 0f, 0f, -ang );
        }

        transform.localPosition = new Vector3( vStart.x + offsetVec.x, vStart.y + offsetVec.y, transform.localPosition.z );

        float dist = Vector2.Distance( vStart, vEnd );
        
        // A 200-unit span gives a Y scale of 2.
        float f = dist * 0.01f;
        transform.localScale = new Vector3( 1f, f, 1f );
    }

    public void SetActive( bool set )
    {
        gameObject.SetActive( set );
    }
}
