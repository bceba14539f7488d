/*
 * Panel with no behaviour beyond what GUIBase provides.
 */
using UnityEngine;

public class LJUIWait : GUIBase
{
}
