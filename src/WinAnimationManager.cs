using UnityEngine;

public class WinAnimationManager : MonoBehaviour
{
	public GameObject winBig;
	public GameObject winBigJackpot;
	public float showTime = 3f;

	// A jackpot win shows its own animation; any other winning hand shows the big win.
	public void ShowWinAnimation(EnumData.CardCombination combination)
	{
		InactiveAnimation();

		if (combination == EnumData.CardCombination.winnerBigJackpot)
		{
			winBigJackpot.SetActive(true);
		}
		else
		{
			winBig.SetActive(true);
		}

		GlobalSystem.instance.playSoundClipType(EnumData.SfxType.winCombo);
		Invoke("InactiveAnimation", showTime);
	}

	public void InactiveAnimation()
	{
		CancelInvoke("InactiveAnimation");
		winBig.SetActive(false);
		winBigJackpot.SetActive(false);
	}
}
