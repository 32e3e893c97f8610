/*
 * Static 2D hit tests for circles, segments, rectangles, axis-aligned boxes and rotated ellipses,
 * all working on plain Vector2 values with no shared state. The box-versus-circle test builds on
 * the point-in-box, zero-radius circle and segment-versus-circle tests, and the
 * segment-versus-rectangle test runs the segment-segment test over each edge. The Fast variants
 * skip the square root and report squared distances, so callers must compare them against squared
 * lengths.
 */
using UnityEngine;

public class CollisionUtil
{

	/// <summary>
	/// Returns true when the centres are no farther apart than the summed radii, touching included;
	/// dist always receives the real centre distance, even on a miss.
	/// </summary>
	static public bool CircleCircleIntersect( Vector2 av, float ar, Vector2 bv, float br, out float dist )
	{
		bool hitFlag = false;

		dist = Vector2.Distance( av, bv );
		if( dist <= ar + br )
		{
			hitFlag = true;
		}
		
		return hitFlag;
	}

	/// <summary>
	/// Same test as CircleCircleIntersect without a square root: dist receives the squared centre
	/// distance and is compared with the squared radius sum, e.g. centres 3,4 apart with radii 2
	/// and 3 give 25 &lt;= 25, a hit.
	/// </summary>
	static public bool FastCircleCircleIntersect( Vector2 av, float ar, Vector2 bv, float br, out float dist )
	{
		bool hitFlag = false;

		float xp = ( bv.x - av.x ) * ( bv.x - av.x );
		float yp = ( bv.y - av.y ) * ( bv.y - av.y );
	
		float r = (ar + br) * (ar + br);

		dist = xp + yp;

		if( dist <= r ) 
		{
			hitFlag = true;
		}

		return hitFlag;
	}


	/// <summary>
	/// Solves a + s(b-a) = c + t(d-c) by Cramer's rule; both parameters must lie in [0,1] for the
	/// segments themselves to cross. For a=(0,0), b=(2,0), c=(1,-1), d=(1,1): ud=4, us=2, ut=2, so
	/// s=t=0.5 and point=(1,0). point stays at zero on every false return.
	/// </summary>
	static public bool LineLineIntersect( Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 point )
	{
		point = Vector2.zero;

		float s;
		float t;

		float ud = ( b.x - a.x ) * ( d.y - c.y ) - ( b.y - a.y ) * ( d.x - c.x );
		// A zero denominator means parallel or collinear segments, which count as no hit even if
		// they overlap.
		if( ud == 0 )
		{
			return false;
		}

		float us = ( a.y - c.y ) * ( d.x - c.x ) - ( a.x - c.x ) * ( d.y - c.y );
		s = us / ud;

		float ut = ( a.y - c.y ) * ( b.x - a.x ) - ( a.x - c.x ) * ( b.y - a.y );
		t = ut / ud;

		if( s < 0 || s > 1 || t < 0 || t > 1 )
		{
			return false;
		}

		point.x = a.x + s * ( b.x - a.x );
		point.y = a.y + s * ( b.y - a.y );

		return true;
	}




	/// <summary>
	/// Tests segment a-b against the four edges ra-rb, rb-rc, rc-rd and rd-ra, so the corners must
	/// be given in order around the rectangle.
	/// </summary>
	static public bool LineRectIntersect( Vector2 a, Vector2 b, Vector2 ra, Vector2 rb, Vector2 rc, Vector2 rd, out Vector2 point )
	{
		point = Vector2.zero;

		Vector2 e;
		e = new Vector2();

		Vector2[]	r = new Vector2[]{ ra, rb, rc, rd };

		float		minPoint = float.MaxValue;
		int			intersectNum = 0;
		for( int i = 0; i < 4; i++ )
		{
			// Once one edge has been hit, the intersectNum guard skips the remaining edges, so
			// point is the crossing on the first hit edge in that order.
			if( intersectNum == 0 &&
				LineLineIntersect( a, b, r[i], r[( i + 1 ) % 4], out e ) == true )
			{
				float point2dist = FastDistance( a, e );
				if( point2dist < minPoint )
				{
					minPoint = point2dist;
					point = e;
				}
				intersectNum ++;
				if( intersectNum == 2 )
				{
					break;
				}
			}
		}

		if( intersectNum == 0 )
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// Projects the circle centre onto segment sv-ev to find the closest segment point and checks
	/// whether it lies strictly inside the radius; a point exactly on the circle is a miss.
	/// </summary>
	static public bool LineCircleIntersect( Vector2 sv, Vector2 ev, Vector2 cv, float radius )
	{
		Vector2	pe = new Vector2( ev.x - sv.x, ev.y - sv.y );
		Vector2	pc = new Vector2( cv.x - sv.x, cv.y - sv.y );

		float dot = Vector2.Dot( pe, pc );

		// A negative projection means the centre lies behind sv, so sv is the closest point.
		if( dot < 0 )
		{
			bool hitFlag = false;
			float	cser = Vector2.Distance( sv, cv );
			if( cser * cser < radius * radius )
			{
				hitFlag = true;
			}

			return hitFlag;
		}
		
		float pedot = Vector2.Dot( pe, pe );
		
		// A projection past the squared length means the centre lies beyond ev, so ev is the
		// closest point.
		if( dot > pedot )
		{
			bool hitFlag = false;
			float	cser = Vector2.Distance( ev, cv );
			if( cser < radius )
			{
				hitFlag = true;
			}

			return hitFlag;
		}

		bool hit = false;
		float pcdot = Vector2.Dot( pc, pc );
		// The squared perpendicular distance is |pc|² minus dot²/|pe|². When sv equals ev, pedot
		// is zero, the division yields NaN and the comparison returns false.
		if( pcdot - ( dot / pedot ) * dot < radius * radius )
		{
			hit = true;
		}
		return hit;
	}


	/// <summary>
	/// Strict containment test for a box given by its upper-left lu and lower-right rd, with y
	/// growing upward (lu.y above rd.y); points on an edge are outside.
	/// </summary>
	static public bool SquarePointHit( Vector2 lu, Vector2 rd, Vector2 pos )
	{
		bool hitFlag = false;

		if( lu.x < pos.x && rd.x > pos.x &&
			lu.y > pos.y && rd.y < pos.y )
		{
			hitFlag = true;
		}

		return hitFlag;
	}

	static public float FastDistance( Vector2 vecA, Vector2 vecB )
	{
		float dx = vecA.x - vecB.x;
		float dy = vecA.y - vecB.y;

		return dx * dx + dy * dy;
	}

	static public float FastDistance( Vector3 vecA, Vector3 vecB )
	{
		float dx = vecA.x - vecB.x;
		float dy = vecA.y - vecB.y;
		float dz = vecA.z - vecB.z;
		
		return dx * dx + dy * dy + dz * dz;
	}


	/// <summary>
	/// Checks in turn whether the centre is inside the box, whether any corner is within rad of the
	/// centre (zero-radius circle test), and whether any edge is within rad (segment test); the
	/// first positive check returns.
	/// </summary>
	static public bool SquareSphereHit( Vector2 lu, Vector2 rd, Vector2 pos, float rad )
	{
		if( SquarePointHit( lu, rd, pos ) == true )
		{
			return true;
		}

		float dist = 0.0f;
		Vector2 ld = new Vector2( lu.x, rd.y );
		Vector2 ru = new Vector2( rd.x, lu.y );

		if( FastCircleCircleIntersect( pos, rad, lu, 0.0f, out dist ) == true )
		{
			return true;
		}
		if( FastCircleCircleIntersect( pos, rad, ld, 0.0f, out dist ) == true )
		{
			return true;
		}
		if( FastCircleCircleIntersect( pos, rad, ru, 0.0f, out dist ) == true )
		{
			return true;
		}
		if( FastCircleCircleIntersect( pos, rad, rd, 0.0f, out dist ) == true )
		{
			return true;
		}


		if( LineCircleIntersect( lu, ru, pos, rad ) == true )
		{
			return true;
		}
		if( LineCircleIntersect( ru, rd, pos, rad ) == true )
		{
			return true;
		}
		if( LineCircleIntersect( ld, rd, pos, rad ) == true )
		{
			return true;
		}
		if( LineCircleIntersect( lu, ld, pos, rad ) == true )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Rotates p into the ellipse's frame by angle in radians, then stretches the minor axis by
	/// er.x/er.y so the ellipse becomes a circle of radius er.x. With er=(2,1) and angle 0, an
	/// offset of (0,1) gives X=0, Y=2, and 4 &lt;= 4 is a hit on the boundary.
	/// </summary>
	static public bool EllipsPointHit( Vector2 p, Vector2 ep, Vector2 er, float angle )
	{
		float x, y, X, Y;

		x = p.x - ep.x;
		y = p.y - ep.y;
		X = x * Mathf.Cos( angle ) + y * Mathf.Sin( angle );
		Y = ( er.x / er.y ) * ( -x * Mathf.Sin( angle ) + y * Mathf.Cos( angle ) );

		if( X * X + Y * Y <= er.x * er.x )
		{
			return true;
		}

		return false;
	}



}
