using UnityEngine;

public static class GMath
{
	/// <summary>
	/// Rate at which a jump spends its time: the callers' delta (frame time times the jump speed)
	/// is taken three times over, so a normal jump (speed 1.2) rises for 1 / (0.5 * 1.2 * 3) = 0.56 s
	/// and lands in about 0.7 s, and a character can climb to a random box before it has slid
	/// across its floor (about 3.4 s from the moment the floor is streamed in, two or three floors up).
	/// </summary>
	const float TIME_RATE = 3.0f;

	/// <summary>
	/// One step of a jump: lowers the jump power by gravity scaled by fMaxHeight, then moves vPos
	/// along vDir by the mean of the power before and after, so every step lies on the arc
	/// whatever its size, and an arc that starts at full power peaks fMaxHeight along vDir when the
	/// gravity is 0.5. The step in which the power turns negative ends at the top of the arc, so the
	/// fall, whose landing checks begin with the next step, starts from the height the jump aimed at
	/// rather than already past it. A negative power means falling; it is kept within +-fMaxHeight.
	/// </summary>
	public static Vector3 GetJumpPos(Vector3 vPos, Vector3 vDir, float fDelta, float fGravity, ref float fJumpPower, float fMaxHeight)
	{
		fDelta *= TIME_RATE;
		float fPrevPower = fJumpPower;
		float fDecel = fGravity * fMaxHeight;

		fJumpPower -= fDecel * fDelta;
		fJumpPower = Mathf.Clamp(fJumpPower, -fMaxHeight, fMaxHeight);

		if (0.0f < fPrevPower && 0.0f > fJumpPower)
			return vPos + vDir * (fPrevPower * fPrevPower / (2.0f * fDecel));

		return vPos + vDir * ((fPrevPower + fJumpPower) * 0.5f * fDelta);
	}
}
