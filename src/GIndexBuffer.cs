using System.Collections.Generic;

/// <summary>
/// Caches quad index arrays keyed by index count only, with two triangles per four vertices.
/// Example: 8 vertices and 12 indices give 0,1,2,0,2,3,4,5,6,4,6,7.
/// </summary>
public class GIndexBuffer
{
	//	indexBuffer number of vertex
	//	4 5 6 7 8 9 10 11 12 13
	
	static private Dictionary< int, int[] >	m_hashCache		= new Dictionary< int, int[] >();
	static private List< int >				m_listRemove	= new List< int >();
	static private int						m_nMaxBuffer	= 100;


	//----Properties---------------------------
	static public int maxBuffer
	{
		get { return m_nMaxBuffer; }	set { m_nMaxBuffer = value; }
	}


	//----Method-------------------------------
	static public int[] Find( int nVertexCount, int nIndexCount )
	{
		int[]	indexBuffer	= null;
		
		// A cached array is shared by every caller that asks for the same count, and on a hit
		// nVertexCount is not read.
		if( false == m_hashCache.TryGetValue( nIndexCount, out indexBuffer ) )// => One key required single buffer allocation.
		{
			indexBuffer = new int[ nIndexCount ];
			
			m_hashCache.Add( nIndexCount, indexBuffer );

			int j = 0;
			// nIndexCount must be at least nVertexCount / 4 * 6, or the writes run past the array.
			for( int i = 0; i < nVertexCount; i += 4 )
			{
				indexBuffer[ j++ ]	= i;
				indexBuffer[ j++ ]	= i + 1;
				indexBuffer[ j++ ]	= i + 2;

				indexBuffer[ j++ ]	= i;
				indexBuffer[ j++ ]	= i + 2;
				indexBuffer[ j++ ]	= i + 3;
			}

			// Keys are kept in insertion order for eviction once the count passes maxBuffer.
			m_listRemove.Add( nIndexCount );

			if( m_nMaxBuffer < m_listRemove.Count )
			{
				// The oldest key goes; the one just added only when it is the only key (maxBuffer 0).
				int i = 0;
				while( i < m_listRemove.Count - 1 && m_listRemove[ i ] == nIndexCount )
				{
					++i;
				}

				m_hashCache.Remove( m_listRemove[ i ] );

				m_listRemove.RemoveAt( i );
			}
		}

		return indexBuffer;
	}
}
