using UnityEngine;

/// <summary>
/// Empty component with no members.
/// </summary>
public class LJUIPopUp : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
