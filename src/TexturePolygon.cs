/*
 * Keeps a polygon's points with a texture, finds its bounding box or takes one given, and turns
 * each point into a UV as its fraction of the way across that box. GetTriangleList moves and
 * rotates the points with a matrix built from a position and an angle. It copies them with their
 * UVs into cached lists and indexes them as a fan around point 0. The results go back to the
 * caller as new arrays.
 */
using UnityEngine;
using System.Collections.Generic;

public class TexturePolygon
{
	public List<Vector2> Points; // Polygon in linear vertices
	public List<Vector2> UVs; // Texture map corresponding to Points

	public Texture2D Texture;

	public Vector2 Min, Max; // Min and max vertices of Polygon, used when remapping UVs

	private Vector2 lastPosition;
	/// <summary>
	/// Angle in degrees about the z axis, as passed to Quaternion.AngleAxis.
	/// </summary>
	private float lastRotation;

	private List<Vector2> cachedVertices;
	private List<Vector2> cachedUVs;
	private List<int> cachedIndices;
	private int triangles;

	public TexturePolygon( Texture2D tex, List<Vector2> verts )
	{
		Texture = tex;

		// For load-time texture polygons only, in which case the max points will always be the same, to save runtime computation time
		Min = new Vector2( float.MaxValue, float.MaxValue );
		// Starting at the extremes lets the first point set both corners; with an empty list they
		// stay at the extremes.
		Max = new Vector2( float.MinValue, float.MinValue );

		foreach( Vector2 point in verts )
		{
			if( point.x < Min.x ) Min.x = point.x;
			if( point.y < Min.y ) Min.y = point.y;
			if( point.x > Max.x ) Max.x = point.x;
			if( point.y > Max.y ) Max.y = point.y;
		}

		// Must run before Points is assigned, because Initialize replaces Points with an empty
		// list.
		Initialize( );

		// Assign points so they can be uv mapped
		Points = verts;
		Map( Min, Max );
	}

	public TexturePolygon( Texture2D tex, List<Vector2> verts, Vector2 min, Vector2 max )
	{
		Texture = tex;
		Min = min;
		Max = max;

		Initialize( );

		// Assign points so they can be uv mapped
		Points = verts;
		Map( Min, Max );
	}

	public int Count
	{
		get { return Points.Count; }
	}

	private void Initialize( )
	{
		Points = new List<Vector2>( );
		UVs = new List<Vector2>( );

		cachedVertices = new List<Vector2>( );
		cachedUVs = new List<Vector2>( );
		cachedIndices = new List<int>( );

		// A far-off value, so it differs from ordinary positions on the first call.
		lastPosition = Vector2.one * float.MaxValue;
	}

	// UV mapping is decoupled from polygon creation as the polygon's location will most likely move
	//  For example, a canyon with roughly the same height, but moving as it is cut down
	//  Without a UV remap, the texture would repeat instead of progressing with the polygon
	public void Map( Vector2 topLeft, Vector2 bottomRight )
	{
		UVs.Clear( );

		// Each UV is the absolute share of the box's width and height; for x=5, topLeft.x=0 and
		// bottomRight.x=10 this gives u=0.5. A box of zero width or height divides by zero.
		for( int i = 0; i < Points.Count; i++ )
			UVs.Add( new Vector2( System.Math.Abs( ( Points[ i ].x - topLeft.x ) / ( bottomRight.x - topLeft.x ) ), System.Math.Abs( ( Points[ i ].y - topLeft.y ) / ( bottomRight.y - topLeft.y ) ) ) );
	}

	// Texture polygons could be tesselated every fixed update, or they could be cached
	public void GetTriangleList( Vector2 position, float rotation, out Vector2[] vertices, out Vector2[] uvs, out int[] indices, bool forceRebuild = false )
	{
		// Update cache
		if( lastPosition != position || lastRotation != rotation || forceRebuild )
		{
			// Create translation + rotation matrix from parameters
			Matrix4x4 posRotMatrix = Matrix4x4.TRS( ( Vector3 )position, Quaternion.AngleAxis( rotation, new Vector3( 0, 0, 1 ) ), Vector3.one );

			Vector2[ ] localPoints = new Vector2[ Count ];
			for( int i = 0; i < Points.Count; i++ )
				localPoints[ i ] = ( Vector2 )( posRotMatrix * new Vector4( Points[ i ].x, Points[ i ].y, 0, 1 ) );

			cachedVertices.Clear( );
			cachedUVs.Clear( );
			cachedIndices.Clear( );
			triangles = 0;

			for( int i = 0; i < Count; i++ )
			{
				cachedVertices.Add( localPoints[ i ] );
				cachedUVs.Add( UVs[ i ] );
			}

			// Each triangle is (0, i+1, i); for Count=4 they are (0,2,1) and (0,3,2).
			for( int i = 1; i < Count - 1; i++ )
			{
				cachedIndices.Add( 0 );
				cachedIndices.Add( ( i + 1 ) % Count );
				cachedIndices.Add( i );
				triangles++;
			}

			// ToArray hands out copies, so callers cannot change the cached lists.
			vertices = cachedVertices.ToArray( );
			uvs = cachedUVs.ToArray( );
			indices = cachedIndices.ToArray( );

			lastPosition = position;
			lastRotation = rotation;
		}
		else
		{
			vertices = cachedVertices.ToArray( );
			uvs = cachedUVs.ToArray( );
			indices = cachedIndices.ToArray( );
		}
	}
}
