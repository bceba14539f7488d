/*
 * Makes a tomb pickup that shows the ghost text and adds a Shadow buff lasting the stage's shadow
 * time before the base pickup runs.
 */
using UnityEngine;

public class LJObjItemTomb : LJObjItem
{
    public override void GetItem()
    {
        if(false == _IsEnableGetItem())
        {
            return;
        }

        GSingletonMono<GUIManager>.Inst.Get<LJUITextGhost>().Show(true);

        GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.Shadow, GSingletonMono<LJStageManager>.Inst.status.shadowTime, GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().Add);

        base.GetItem();
    }
}
