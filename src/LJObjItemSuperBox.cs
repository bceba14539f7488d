/*
 * Makes a super box that adds super points when collected while the character is moving or not
 * jumping. When the total reaches the threshold it tries a super jump, and a successful jump zooms
 * the camera. The magnet pulls this box only if the character data allows magnet on all items.
 */
using UnityEngine;

public class LJObjItemSuperBox : LJObjItem
{
    void Start()
    {
        m_IsAniGetItem = false;
    }

    public override void Update()
    {
        // The check on the character data comes first, so characters without the all-item magnet
        // never pull this box.
        if (GSingletonMono<LJStageManager>.Inst.objChar.data.IsMagnetAllItem && false == m_IsMoving && null == m_coroutine && GSingletonMono<LJBuffManager>.Inst.HasBuff(LJCSVUpgrade.E_TYPE.Magnet))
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

        GSingletonMono<LJTutorialManager>.Inst.state = LJTutorialManager.E_STATE.GetSP;

        // Points are only added when the jump field is Total or the character is in the Moving
        // state; otherwise the box is collected for nothing.
        if ((LJObjChar.E_JUMP.Total == GSingletonMono<LJStageManager>.Inst.objChar.jump) || 
            (LJObjChar.E_STATE.Moving == GSingletonMono<LJStageManager>.Inst.objChar.state))
        {
            GSingletonMono<LJStageManager>.Inst.sp += data.nValue;

            LJUITextSP ui = GSingletonMono<GUIManager>.Inst.GetPool<LJUITextSP>(true);
            ui.uiWorldToScreen.goTarget = GSingletonMono<LJStageManager>.Inst.objChar.gameObject;
            ui.Show(true);

            // Because of short-circuit evaluation, a super jump is attempted only once the points
            // reach the maximum, and the zoom plays only if Jump returns true.
            if ((LJConfig.MAX_POINT_SUPER_JUMP <= GSingletonMono<LJStageManager>.Inst.sp) && GSingletonMono<LJStageManager>.Inst.objChar.Jump(LJObjChar.E_JUMP.Super, LJConfig.JUMP_UP_FLOOR_SUPER))
            {
                GSingletonMono<LJStageManager>.Inst.cameraShake.arCameraAnimator.SetTrigger("ZoomInOut_SpBox");
            }
        }

        base.GetItem();
    }
}
