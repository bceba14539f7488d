/*
 * A singleton component whose Start and Update do nothing.
 */
using UnityEngine;

public class LJNetworkManager : GSingletonMono<LJNetworkManager> 
{
	void Start()
	{
	}
	
	void Update()
	{
	}
}
