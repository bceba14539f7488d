using UnityEngine;

public static class GMath
{
	/// <summary>
	/// One step of a jump: moves vPos along vDir by the jump power times fDelta, then lowers the
	/// power by gravity scaled by fMaxHeight, so an arc that starts at full power peaks fMaxHeight
	/// along vDir when the gravity is 0.5. A negative power means falling; it is kept within +-fMaxHeight.
	/// </summary>
	public static Vector3 GetJumpPos(Vector3 vPos, Vector3 vDir, float fDelta, float fGravity, ref float fJumpPower, float fMaxHeight)
	{
		vPos += vDir * (fJumpPower * fDelta);

		fJumpPower -= fGravity * fMaxHeight * fDelta;
		fJumpPower = Mathf.Clamp(fJumpPower, -fMaxHeight, fMaxHeight);

		return vPos;
	}
}
