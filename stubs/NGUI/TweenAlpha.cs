// Replacement for NGUI's TweenAlpha: fades the widget on its object from one alpha to another.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value { get; set; }

	protected override void OnUpdate(float factor)
	{
		value = Mathf.Lerp(from, to, factor);
		UIWidget widget = GetComponent<UIWidget>();
		if (null != widget)
		{
			Color c = widget.color;
			c.a = value;
			widget.color = c;
		}
	}
}
