/*
 * Makes a jelly pickup that, unlike the coin, does not spin and adds no gold. It follows the same
 * magnet pull and fever-gauge rules. When the gauge fills, it grants both the Giant and ChangeItem
 * buffs for the same combined duration.
 */
using UnityEngine;

public class LJObjItemJelly : LJObjItem
{
    public override void Update()
    {
        // This uses the same single-start guard as the coin, so only one magnet coroutine runs per
        // item.
        if (false == m_IsMoving && null == m_coroutine && GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Magnet))
        {
            float fLength = (GSingletonMono<LJStageManager>.Inst.objChar.tmCache.position - tmCache.position).magnitude;
            if (LJConfig.ITEM_MAGNET_GET_ITEM_DISTANCE > fLength)
            {
                m_coroutine = StartCoroutine(OnMagnet());
            }
        }

        base.Update();
    }

    public override void GetItem()
    {
        if (false == _IsEnableGetItem())
        {
            return;
        }

        GParticleManager.S_Data retParticle = GSingletonMono<GParticleManager>.Inst.Add("Prefabs/Effect/Effect_GetItem_Jelly", tmCache);
        if (null != retParticle)
        {
            retParticle.go.transform.parent = null;
        }

        if (false == GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Giant))
        {
            // Fever is skipped entirely while Giant is active; otherwise the jelly value is added
            // to the gauge.
            GSingletonMono<LJStageManager>.Inst.fp += data.nValue;
            if (LJConfig.MAX_POINT_FEVER <= GSingletonMono<LJStageManager>.Inst.fp)
            {
                GSingletonMono<LJStageManager>.Inst.fp = LJConfig.MAX_POINT_FEVER;
                float fTime = GSingletonMono<LJStageManager>.Inst.status.giantTime + GSingletonMono<LJStageManager>.Inst.status.feverTime;
                GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.Giant, fTime, GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().Add);
                // ChangeItem gets the same duration as Giant, so the two buffs run together.
                GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.ChangeItem, fTime, GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().Add);
            }
        }

        base.GetItem();
    }
}
