/*
 * Makes a spinning coin pickup that can be pulled toward the character while the Magnet buff is
 * active. On collection it plays a coin effect, adds gold, and adds a star-jump bonus when that
 * jump is active. Unless the Giant buff is already running, the same value fills the fever gauge,
 * and a full gauge grants Giant. The base class handles the final pickup.
 */
using UnityEngine;

public class LJObjItemGold : LJObjItem
{
    public override void Update()
    {
        Vector3 vRotate = new Vector3(0, LJConfig.ITEM_ROTATE, 0);
        // Scaling by smoothDeltaTime keeps the spin in degrees per second rather than per frame.
        tmCache.Rotate(vRotate * Time.smoothDeltaTime);

        // The magnet pull starts once: an item already moving or holding a magnet coroutine is
        // skipped, so repeated frames in range do not stack coroutines.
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
        if(false == _IsEnableGetItem())
        {
            return;
        }

        GSingletonMono<LJTutorialManager>.Inst.state = LJTutorialManager.E_STATE.GetCoin;

        string strPrefab = null;
        // Coins that carry an animation component use the large-coin effect; plain coins use the
        // small one.
        if(null == m_animation)
        {
            strPrefab = "Prefabs/Effect/Effect_GetItem_Coin";
        }
        else
        {
            strPrefab = "Prefabs/Effect/Effect_GetItem_BigCoin";
        }

        GParticleManager.S_Data retParticle = GSingletonMono<GParticleManager>.Inst.Add(strPrefab, tmCache);
        if(null != retParticle)
        {
            // The effect is detached from the coin so it stays where it spawned rather than
            // following the item once it is collected.
            retParticle.go.transform.parent = null;
        }

        GSingletonMono<LJStageManager>.Inst.gold += data.nValue;

        if(LJObjChar.E_JUMP.Star == GSingletonMono<LJStageManager>.Inst.objChar.jump)
        {
            // The star-jump bonus is rounded up, so any positive rate adds at least one; for
            // example nValue 10 with rate 0.25 gives ceil(2.5) = 3, for 13 gold in total.
            GSingletonMono<LJStageManager>.Inst.gold += Mathf.CeilToInt(data.nValue * GSingletonMono<LJStageManager>.Inst.objChar.data.status.jumpMegaGoldRate);
        }

        // Fever points only build while Giant is inactive, so collecting during Giant cannot
        // retrigger it.
        if (false == GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Giant))
        {
            GSingletonMono<LJStageManager>.Inst.fp += data.nValue;
            if (LJConfig.MAX_POINT_FEVER <= GSingletonMono<LJStageManager>.Inst.fp)
            {
                // The gauge is clamped to its maximum before the buff is added; for example fp 95
                // plus 10 against a maximum of 100 stores exactly 100.
                GSingletonMono<LJStageManager>.Inst.fp = LJConfig.MAX_POINT_FEVER;
                // The Giant buff lasts for the giant time plus the fever time combined.
                float fTime = GSingletonMono<LJStageManager>.Inst.status.giantTime + GSingletonMono<LJStageManager>.Inst.status.feverTime;
                GSingletonMono<LJBuffManager>.Inst.Add(LJCSVUpgrade.E_TYPE.Giant, fTime, GSingletonMono<GUIManager>.Inst.Get<LJUIBuff>().Add);
                GSingletonMono<GUIManager>.Inst.Get<LJUITextFever>().Show(true);

                GSingletonMono<LJTutorialManager>.Inst.state = LJTutorialManager.E_STATE.Fever;
            }
        }

        base.GetItem();

    }
}
