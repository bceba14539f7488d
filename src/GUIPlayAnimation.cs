/*
 * Sets a bool parameter on an Animator through an added GAnimator and runs an EventDelegate when
 * GAnimator reports the animation's end. Awake uses the assigned Animator or the first one in
 * children and disables itself when there is none; setting play re-enables it, and the end
 * callback disables it again.
 */
using UnityEngine;

using LitJson;

[AddComponentMenu("Soltevo/UI/GUIPlayAnimation")]
public class GUIPlayAnimation : MonoBehaviour 
{
	public string Param = string.Empty;
	public Animator animator = null;
	
	public EventDelegate eventDelegate;
	
	GAnimator m_animator = null;
	public bool play
	{
		set
		{
			if(null != m_animator)
			{
				m_animator.animator.SetBool(Param, value);
				this.enabled = true;
			}
		}
	}
		
	void Start () 
	{
	}
	
	void Awake () 
	{
		if(null == animator)
		{
			animator = this.gameObject.GetComponentInChildren<Animator>();
		}
		if(null == animator) 
		{
			this.enabled = false;
		}
		else
		{
			m_animator = this.gameObject.AddComponent<GAnimator>();
			m_animator.animator = animator;
			m_animator.callbackEnd = new GAnimator.func(OnEndAnimation);
		}
	}
	
	public void OnEndAnimation(string strAniState)
	{
		if(null != eventDelegate)
		{
			eventDelegate.Execute();
		}
		this.enabled = false;
	}
}
