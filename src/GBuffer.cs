using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A growable array. Only the first Count slots are valid, and buffer may be longer. Replaced
/// arrays, but for one ToArray handed out, are kept in a free list, up to maxBuffer, for reuse at
/// an exact length.
/// </summary>
public class GBuffer < T >
{
	// 크기 다르게 배열하면, trim, 즉 재배열 필요함.

    private List< T[] > m_listFree = new List< T[] >();

	private int m_nMaxBuffer= 20;

	// The array ToArray last handed out; the caller keeps it, so it never goes to the free list.
	private T[] m_vHandedOut = null;

    //----Public Members-----------------------
	public int			Count	= 0;

	public T[]			buffer	= null;


	//----Properties---------------------------
	public int maxBuffer
	{
		set{ m_nMaxBuffer = value; }	get{ return m_nMaxBuffer; }
	}


	//----Interface Implement Functions--------
	/// <summary>
	/// Returns the enumerator that can be used to traverse the buffer.
	/// </summary>
	public IEnumerator< T > GetEnumerator()
	{
		if( null != buffer )
			for( int i = 0; i < Count; ++i )
				yield return buffer[ i ];
	}
    
	// indexer
	[System.Diagnostics.DebuggerHidden]
	public T this[ int i ]
	{
	    get { return buffer[ i ]; }
	    set { buffer[ i ] = value; }
	}

	//----Method-------------------------------
	public void Clear() { Count = 0; }
    
	public void Add( T item )
	{
	    if( null == buffer || Count == buffer.Length )
			_Alloc();
	
	    buffer[ Count++ ] = item;
	}

	public void RemoveAt( int index )
	{
	    if( null != buffer && Count > index )
	    {

			Count--;

			// Items after index shift left by one, and the vacated last slot is cleared so it
			// holds no stale reference.
			buffer[ index ] = default( T );
			
			for( int i = index ; i < Count; ++i )
				buffer[ i ] = buffer[ i + 1 ];

			buffer[ Count ] = default( T );
		}
	}

    public bool Contains(T item)
    {
        if (null == buffer)
			return false;
    
        for (int i = 0; i < Count; ++i)
			if( EqualityComparer< T >.Default.Equals( buffer[ i ], item ) )
				return true;
    
        return false;
    }

    /// <summary>
    /// Returns the internal array trimmed to Count, not a copy, or null when empty.
    /// </summary>
    public T[] ToArray()
    {
        _Trim();
        m_vHandedOut = buffer;
    
        return buffer;
    }

	private void _Alloc()
	{
	    if (null == buffer)
	    {
	        buffer = _Pop( 32 );
	    }
	    else
	    {
	        // The array doubles with a floor of 32: 32, 64, 128 and so on.
	        int nSize = Mathf.Max( buffer.Length << 1, 32 );
	
	        // A freed array is reused only when its length matches exactly.
	        T[] vNewBuffer = _Pop( nSize );

	    	_Push( nSize, vNewBuffer );
		}
	}
	
	private void _Push( int nSize, T[] vNewBuffer )
	{
		// When growing, every item is copied. When trimming, only the first items up to the new
		// length are copied.
		if( buffer.Length < vNewBuffer.Length )
		{
		    buffer.CopyTo( vNewBuffer, 0 );
		}
		else
		{
			// 순서대로 배열해서 복사.

		    for( int i = 0; i < vNewBuffer.Length; ++i )
		    	vNewBuffer[ i ] = buffer[ i ];
		}
		

		if( m_vHandedOut != buffer )
			m_listFree.Add( buffer );

		buffer = vNewBuffer;

		// The oldest freed array is dropped once the list exceeds maxBuffer.
		if( m_nMaxBuffer < m_listFree.Count )
			m_listFree.RemoveAt( 0 );
	    
	}

    private T[] _Pop( int nSize )//Do not reorder.
    {
		T[] vReturn = null;
        
        for( int i = 0; i < m_listFree.Count; ++i )
        {
            if( m_listFree[ i ].Length == nSize )
            {
				vReturn = m_listFree[ i ];
				
				m_listFree.RemoveAt( i );
				break;
			}
		}

		if( null == vReturn )
			vReturn = new T[ nSize ];
		

        return vReturn;
    }
    
    private void _Trim()
    {
        if( 0 < Count )
        {
            if( Count < buffer.Length )
            {
                T[] vArray = _Pop( Count );

                _Push( Count, vArray );
            }
        }
        else
        {
			// When empty, the array goes back to the free list and buffer becomes null.
			if( null != buffer && m_vHandedOut != buffer )
				m_listFree.Add( buffer );
			if( m_nMaxBuffer < m_listFree.Count )
				m_listFree.RemoveAt( 0 );

            buffer  = null;
        }
    }
}
