using UnityEngine;

/// <summary>
/// Has no behaviour; the upgrade rows are driven by LJUIUpgradeItem.
/// </summary>
public class LJUIUpgrade : MonoBehaviour
{

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
