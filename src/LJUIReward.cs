/*
 * An empty component: Start and Update hold no code.
 */
using UnityEngine;

public class LJUIReward : MonoBehaviour 
{
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
}
