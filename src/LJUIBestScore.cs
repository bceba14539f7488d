/*
 * Fills the best-score and total-score labels from the user's floor counts each time the panel is
 * shown.
 */
using UnityEngine;

public class LJUIBestScore : GUIBase
{

	public UILabel uiLabelScore;
	public UILabel uiLabelTotalScore;


	public override void Show( bool IsShow, E_SHOW_TYPE eType = E_SHOW_TYPE.Hide )
	{
		base.Show(IsShow, eType);
		if(IsShow)
		{
			// The N0 format adds thousands separators, so 12345 is shown as "12,345".
			uiLabelScore.text = GSingletonMono<LJUserManager>.Inst.highScore.nFloor.ToString("N0");
			uiLabelTotalScore.text = GSingletonMono<LJUserManager>.Inst.totalScore.nFloor.ToString("N0");
		}
	}

}
