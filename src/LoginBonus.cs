/*
 * Renders one day's login reward tile: Init stores the reward, sets the claim visuals, a localized
 * day label, the reward text and a stacked chip sprite, then sizes the sprite by stack size.
 * ShowClearImage reads the stored reward, so Init must set it before calling it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginBonus : MonoBehaviour
{
    public Text dailyTxt;
    public Text rewardValue;
    public Image rewardImage;
    public Image clearImage;
    public Image overlay;
    public GameObject stars;
    public Animator blinkFX;

    private RewardDailyLoginData dataDailyLogin;

    private bool isRecentClaim;

    float width = 185;
    float heightSmall = 111;
    float heightMedium = 159;
    float heightBig = 191;



    public void Init(RewardDailyLoginData reward, int idx, bool isRecent = false){
        dataDailyLogin = reward;
        isRecentClaim = isRecent;

        ShowClearImage();
        
        // idx is zero-based, so index 0 shows day 1.
        LanguageManager.instance.SafeTranslateFormattedText(dailyTxt,"daily_login_date", (idx+1).ToString());
        rewardValue.text = dataDailyLogin.rewardStringValue;
        GlobalSystem.instance.SpriteStackChipFormatter(rewardImage, dataDailyLogin.stackSize, dataDailyLogin.currType);

        // Stack size picks the image height at a fixed width of 185: 1 gives 111, 2 gives 159, and
        // 3 or more gives 191 and also shows the stars. A value of 0 or less keeps the existing
        // size.
        if(dataDailyLogin.stackSize == 1){
            rewardImage.rectTransform.sizeDelta = new Vector2(width,heightSmall);

        }else if(dataDailyLogin.stackSize == 2){
            rewardImage.rectTransform.sizeDelta = new Vector2(width,heightMedium);

        }else if(dataDailyLogin.stackSize >= 3){
            rewardImage.rectTransform.sizeDelta = new Vector2(width,heightBig);
            if (stars != null){
                stars.SetActive(true);
            }

        }

    }

    public void ShowClearImage() {
        if (dataDailyLogin.rewardClaimFlag) {
            if (!clearImage.gameObject.activeInHierarchy){
                clearImage.gameObject.SetActive(true);
            }
            if (overlay != null){
                overlay.gameObject.SetActive(true);
            }
        }
        else {
            if (clearImage.gameObject.activeInHierarchy){
                clearImage.gameObject.SetActive(false);
            }

            // The blink effect is shown only on unclaimed rewards with a stack above two.
            if (dataDailyLogin.stackSize > 2){
                if (blinkFX!=null){
                    blinkFX.gameObject.SetActive(true);
                }
            }
        }

    }



}
