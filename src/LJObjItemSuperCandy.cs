/*
 * Makes a spinning candy pickup that plays a candy effect and adds its value to the stage candy
 * points before the base pickup runs.
 */
using UnityEngine;

public class LJObjItemSuperCandy : LJObjItem
{
    public override void Update()
    {
        Vector3 vRotate = new Vector3(0, LJConfig.ITEM_ROTATE, 0);
        // The spin uses smoothDeltaTime, so the turn rate is set in degrees per second.
        tmCache.Rotate(vRotate * Time.smoothDeltaTime);

        base.Update();
    }

    public override void GetItem()
    {
        if(false == _IsEnableGetItem())
        {
            return;
        }

        GParticleManager.S_Data retParticle = GSingletonMono<GParticleManager>.Inst.Add("Prefabs/Effect/Effect_GetItem_Candy", tmCache);
        if(null != retParticle)
        {
            retParticle.go.transform.parent = null;
        }

        GSingletonMono<LJStageManager>.Inst.cp += data.nValue;

        base.GetItem();
    }
}
