/*
 * Makes a spring pickup that, after the base pickup, adds a Spring buff lasting the stage's spring
 * time.
 */
using UnityEngine;

public class LJObjItemSpring : LJObjItem
{
    void Start()
    {
        m_IsAniGetItem = false;
    }

    public override void GetItem()
    {
        if(false == _IsEnableGetItem())
        {
            return;
        }

        base.GetItem();

        GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.Spring, GSingletonMono<LJStageManager>.Inst.status.springTime, GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().Add);
    }
}
