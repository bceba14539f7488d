/*
 * Exposes Unity's smoothed frame delta time through a static property.
 */
using UnityEngine;

public class LJTime
{
	public	static	float	smoothDeltaTime
	{
		get{ return Time.smoothDeltaTime;}
	}
}
