using UnityEngine;

/// <summary>
/// Cubic Bezier curve from a start to an end point. The two middle values of SetData are the handles:
/// offsets from the start and from the end towards the curve's control points.
/// </summary>
public class Bezier
{
	private Vector2 mStart;
	private Vector2 mControl0;
	private Vector2 mControl1;
	private Vector2 mEnd;

	public void SetData( Vector2 start, Vector2 startHandle, Vector2 endHandle, Vector2 end )
	{
		mStart		= start;
		mControl0	= start + startHandle;
		mControl1	= end + endHandle;
		mEnd		= end;
	}

	/// <summary>
	/// Point of the curve at t, 0 being the start and 1 the end.
	/// </summary>
	public Vector2 GetPointAtTime( float t )
	{
		float u = 1.0f - t;
		return mStart * ( u * u * u ) + mControl0 * ( 3.0f * u * u * t ) + mControl1 * ( 3.0f * u * t * t ) + mEnd * ( t * t * t );
	}
}
