/*
 * Empty panel type that takes all of its behaviour from GUIBase.
 */
using UnityEngine;

public class LJUIBlank : GUIBase
{
}
