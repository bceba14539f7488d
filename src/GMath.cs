using UnityEngine;

public static class GMath
{
	/// <summary>
	/// One step of a jump: lowers the jump power by gravity scaled by fMaxHeight, then moves vPos
	/// along vDir by the mean of the power before and after times fDelta, so the steps lie on the
	/// arc whatever their size, and an arc that starts at full power peaks fMaxHeight along vDir
	/// when the gravity is 0.5. A negative power means falling; it is kept within +-fMaxHeight.
	/// </summary>
	public static Vector3 GetJumpPos(Vector3 vPos, Vector3 vDir, float fDelta, float fGravity, ref float fJumpPower, float fMaxHeight)
	{
		float fPrevPower = fJumpPower;

		fJumpPower -= fGravity * fMaxHeight * fDelta;
		fJumpPower = Mathf.Clamp(fJumpPower, -fMaxHeight, fMaxHeight);

		return vPos + vDir * ((fPrevPower + fJumpPower) * 0.5f * fDelta);
	}
}
