/*
 * Runs a daily prize wheel: it loads the wheel's reward list from the server, lets the player
 * start a spin by dragging a handle down or pressing a button, asks the server for the prize, and
 * then slows the physics-driven wheel so it comes to rest on that slot. Start caches the hinge
 * limits and the twelve line sounds and calls DailySpinner. A drag read in FixedUpdate sets
 * speedType, Spin sets the starting speed and sends the claim, and the claim callback sets the
 * direction and checkpoints. SpinMomentum decays the speed every 0.45 seconds while FixedUpdate
 * turns the wheel, watches the prize index for the checkpoint and the result, and calls
 * StopRotate, which shows the reward popup after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DailySpinSystem2 : MonoBehaviour {

    /// <summary>
    /// Assigned in Start, so it is null until this component's Start has run.
    /// </summary>
    public static DailySpinSystem2 instance;

    public Animator handleAnimator;
    public GlobalSystem gs;

    public Rigidbody2D circle;
    public HingeJoint2D hingeJointNeedle;
    public float speed;

    /// <summary>
    /// Indexed by a reward's stack id minus one, so with four slots stack ids 1 to 4 fit; the Coin
    /// arrays fill the wheel slots and the Reward arrays fill the prize popup.
    /// </summary>
    public Sprite[] SilverCoinSprite = new Sprite[4];
    public Sprite[] GoldCoinSprite = new Sprite[4];
    public Sprite[] DiamondCoinSprite = new Sprite[4];

    public Sprite[] SilverRewardSprite = new Sprite[4];
    public Sprite[] GoldRewardSprite = new Sprite[4];
    public Sprite[] DiamondRewardSprite = new Sprite[4];

    /// <summary>
    /// Bounds for prize and checkpoint indices; an index that steps past one side is wrapped once
    /// by adding or subtracting maxPrizeIndex, treating the wheel as a ring of slots.
    /// </summary>
    public int maxPrizeIndex;
    public int minPrizeIndex;
    
    /// <summary>
    /// Kept from ClaimDailySpin until the claim response arrives so its callback can pick the
    /// rotation setup; StopRotate clears it.
    /// </summary>
    public string directionSpin;

    /// <summary>
    /// SpinMomentum ticks in the current spin, capped at the limit for the speed type; reaching the
    /// cap is what moves FixedUpdate into the stopping phase.
    /// </summary>
    int counterSpinValue;

    /// <summary>
    /// Wheel slot index last given through SetIndexPrize; FixedUpdate compares it with
    /// indexCheckPoint2 and with resultPrize.
    /// </summary>
    int indexPrize;

    public Transform needleTransform;
    
    /// <summary>
    /// Copy of the needle hinge's limits taken in Start; since limits is a struct, only max is
    /// changed per direction and the copy is written back to the joint.
    /// </summary>
    JointAngleLimits2D limits;

    public GameObject PopUpDailySpin;
    
    public GameObject SwipeDescription;

    public GameObject OverlayDailySpin;
    public GameObject CircleLight;
    public GameObject CircleLight2;
    public GameObject XLight;
    public GameObject XLight2;
    public GameObject StarParticle;
    public GameObject OverlayDailySpin2;
    public GameObject ButtonClose;

    public AudioSource HandleSFX;

    /// <summary>
    /// Index of the next line sound to play, cycling 1 to 12; slot 0 of LineSFX is never filled.
    /// </summary>
    int counter = 1;

    /// <summary>
    /// Prize slot the server returned for this spin; Start and StopRotate set it to 0.
    /// </summary>
    int resultPrize;
    /// <summary>
    /// Random slot two to four places past the prize, wrapped into range like indexCheckPoint2.
    /// </summary>
    int indexCheckPoint;
    /// <summary>
    /// Slot four places before the prize along the spin direction; passing it sets isSlowForStop.
    /// </summary>
    int indexCheckPoint2;
    int tempIndex;

    /// <summary>
    /// SpinMomentum ticks after which each speed type leaves its decay phase; at 0.45 seconds a
    /// tick, Slow reaches it after about 4.5 seconds, Medium about 5 and Fast about 5.9.
    /// </summary>
    int slowSpeedLimit = 11;
    int mediumSpeedLimit = 12;
    int fastSpeedLimit = 14;

    bool isSpinAvailable;
    bool isRotate;
    bool isSpinTouched;
    bool isRightSpin;
    bool isUpSpin;
    bool isLeftSpin;
    bool isDownSpin;

    /// <summary>
    /// Set once the wheel passes indexCheckPoint2; turns on the stronger per-tick decay and arms
    /// the stop at resultPrize.
    /// </summary>
    bool isSlowForStop;

    /// <summary>
    /// Slow, Medium or Fast, picked by drag distance or by ButtonSpin; chooses the starting speed,
    /// the decay rates and the tick limit.
    /// </summary>
    string speedType;
    /// <summary>
    /// False while speed decays on its tick schedule; true once the tick limit is reached, after
    /// which FixedUpdate steers toward the prize.
    /// </summary>
    bool nextPhase;

    /// <summary>
    /// Keeps one line sound per needle deflection: set when a sound starts, cleared when the needle
    /// comes back past the threshold.
    /// </summary>
    bool isSFXPlayed;

    public GameObject PopUpRewardDailySpin;

    /// <summary>
    /// Server message from the last availability check, reused as the notice text when a claim does
    /// not return status 1.
    /// </summary>
    string messageDailySpin;

    public Text TextRewardChip;

    public Image ChipSprite;
    
    /// <summary>
    /// Becomes true 2.75 seconds after StopRotate, 0.75 seconds after the reward popup appears; the
    /// next held press then closes the popups.
    /// </summary>
    bool isClosePopUpRewardDailySpin;

    /// <summary>
    /// Thirteen slots so Line1 to Line12 can be stored under their own numbers.
    /// </summary>
    AudioSource[] LineSFX = new AudioSource[13]; 

    /// <summary>
    /// Y holds the pointer height at the handle press; X is only reset.
    /// </summary>
    float X;
    float Y;

    /// <summary>
    /// Scale and height of the reward chip image chosen by stack id; stack ids other than 1 to 3
    /// keep the last values, which are zero before any claim.
    /// </summary>
    float localScaleXCoinSprite;
    float localScaleYCoinSprite;
    float localPositionYCoinSprite; 

    [Header("Multilanguage")]
    public Text dailySpinSwipe;
   
    /// <summary>
    /// Shows the loading spinner and requests the wheel's reward list; DailySpinnerParser builds
    /// the response and DailySpinnerCallback fills the wheel.
    /// </summary>
    public void DailySpinner(){
        
        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();
        request.apiName = "telvifenDailySpinner.php";
        request.callback = DailySpinnerCallback;
        request.parser = DailySpinnerParser;
        
        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    public APIResponse DailySpinnerParser(string jsonText){
       
        // Each dailySpinner entry becomes one CurrencyData in order, so list position i maps to
        // wheel slot i+1 in the callback.
        DailySpinnerAPIResponse response = new DailySpinnerAPIResponse();

        Debug.Log("DAILY SPINNER: " + jsonText);
        
        Dictionary<string, object> jsonDict = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;
        
        response.status = APIUtility.GetInt(jsonDict, "status");
        response.message = APIUtility.GetString(jsonDict, "message");
        
        // A reply that is not a JSON object, or that lacks dailySpinner, throws here.
        List<object> spinnerList = jsonDict["dailySpinner"] as List<object>;
                
        for(int i=0;i<spinnerList.Count;i++){
            Dictionary<string, object> rewardDict = spinnerList[i] as Dictionary<string, object>;
           
            
            CurrencyData currencyData = new CurrencyData();

            currencyData.id = APIUtility.GetInt(rewardDict, "coin_type_id");
            currencyData.value = APIUtility.GetLong(rewardDict, "value");
            currencyData.stackid = APIUtility.GetInt(rewardDict, "stack_id");

            response.listChipsReward.Add(currencyData);
            
        }
        
        return response;
    }

    public void DailySpinnerCallback(APIResponse response){
        
        // On a failed request the spinner is hidden and a generic error popup is shown with no
        // close action.
        if (response.isError){
            GlobalSystem.instance.ShowLoadingRotation(false);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops","mail_something_wrong","btn_ok",null);
            Debug.Log(response.errorMessage);

        }else{
            DailySpinnerAPIResponse castedResponse = (DailySpinnerAPIResponse)response;

            for(int i=0;i< castedResponse.listChipsReward.Count; i++){
                // Slot i+1 relies on scene objects named TextCoinN and ImageCoinN, e.g. the third
                // entry writes TextCoin3; GameObject.Find returns null for a missing name and
                // GetComponent on it then throws.
                GameObject.Find("TextCoin"+(i+1)).GetComponent<Text>().text = "" + GlobalUtility.CurrencyFormater(castedResponse.listChipsReward[i].value);
                
                // coin_type_id picks the sprite set and stack_id picks the sprite in it: id 2 with
                // stack_id 3 shows GoldCoinSprite[2]; ids other than 1 to 3 leave the slot's
                // sprite unchanged.
                if(castedResponse.listChipsReward[i].id == 1){ // silver coin
                    GameObject.Find("ImageCoin"+(i+1)).GetComponent<Image>().sprite = SilverCoinSprite[castedResponse.listChipsReward[i].stackid-1];

                }else if(castedResponse.listChipsReward[i].id == 2){ // gold coin
                    GameObject.Find("ImageCoin"+(i+1)).GetComponent<Image>().sprite = GoldCoinSprite[castedResponse.listChipsReward[i].stackid-1];

                }else if(castedResponse.listChipsReward[i].id == 3){ // diamond coin
                    GameObject.Find("ImageCoin"+(i+1)).GetComponent<Image>().sprite = DiamondCoinSprite[castedResponse.listChipsReward[i].stackid-1];
                }


            }

            
            GlobalSystem.instance.ShowLoadingRotation(false);
            // The swipe hint appears only after the wheel is filled, ahead of the drag that
            // FixedUpdate reads.
            SwipeDescription.SetActive(true);
        }
    }

    /// <summary>
    /// Called from Spin once the wheel is already turning; until the response arrives, resultPrize
    /// and the checkpoints still hold 0 from Start or StopRotate.
    /// </summary>
    public void ClaimDailySpin(string direction){
        
        directionSpin = direction;
       

        APIRequest request = new APIRequest();
        request.apiName = "telvifenClaimDailySpinner.php";
        request.callback = ClaimDailySpinCallback;
        request.parser = ClaimDailySpinParser;

        
        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    public APIResponse ClaimDailySpinParser(string jsonText){
        Debug.Log("CLAIM DAILY SPIN: "+jsonText);
        
        ClaimDailySpinAPIResponse response = new ClaimDailySpinAPIResponse();

        Dictionary<string, object> jsonDict = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;
        
        response.status = APIUtility.GetInt(jsonDict, "status");
        response.message = APIUtility.GetString(jsonDict, "message");
        // The top-level stackId sizes the popup chip; the reward object carries the prize slot id,
        // the amount and the coin type.
        response.stackId = APIUtility.GetInt(jsonDict, "stackId");
        
        Dictionary<string, object> rewardDict = jsonDict["reward"] as Dictionary<string, object>;
        response.idReward = APIUtility.GetInt(rewardDict, "id");
        response.coinValue = APIUtility.GetLong(rewardDict, "value");
        response.coinType = APIUtility.GetInt(rewardDict, "coin_type_id");
        
        return response;
    } 

    public void ClaimDailySpinCallback(APIResponse response){
        
        if (response.isError){
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops","mail_something_wrong","btn_ok",closePopUpDailySpin);
       
        }else{
            ClaimDailySpinAPIResponse castedResponse = (ClaimDailySpinAPIResponse)response;
       
            // Status 1 means a prize was granted; resultPrize becomes the slot the wheel must stop
            // on.
            if(castedResponse.status == 1){
                resultPrize = castedResponse.idReward;
                TextRewardChip.text = "" + GlobalUtility.CurrencyFormater(castedResponse.coinValue);
                
                Debug.Log("stack id: "+ castedResponse.stackId);
               
                // Larger stacks are drawn bigger and higher in the popup.
                if(castedResponse.stackId == 1){
                    localScaleXCoinSprite = 0.95f;
                    localScaleYCoinSprite = 0.95f;
                    localPositionYCoinSprite = 29f;
                }else if(castedResponse.stackId == 2){
                    localScaleXCoinSprite = 1.15f;
                    localScaleYCoinSprite = 1.15f;
                    localPositionYCoinSprite = 83f;
                }else if(castedResponse.stackId == 3){
                    localScaleXCoinSprite = 1.2f;
                    localScaleYCoinSprite = 1.2f;
                    localPositionYCoinSprite = 85f;
                }
               
                ChipSprite.transform.localScale = new Vector2(localScaleXCoinSprite,localScaleYCoinSprite);
                ChipSprite.transform.localPosition = new Vector2(ChipSprite.transform.localPosition.x,localPositionYCoinSprite);
                
                if(castedResponse.coinType == 1){ // silver chip
                    ChipSprite.GetComponent<Image>().sprite = SilverRewardSprite[castedResponse.stackId-1];

                }else if(castedResponse.coinType == 2){ // gold chip
                    ChipSprite.GetComponent<Image>().sprite = GoldRewardSprite[castedResponse.stackId-1];

                }else if(castedResponse.coinType == 3){ // diamond chip
                    ChipSprite.GetComponent<Image>().sprite = DiamondRewardSprite[castedResponse.stackId-1];
                }
               
                // Only these two exact strings start the stop setup; every Spin call in this class
                // passes CounterClockwise, and any other value leaves the wheel turning with no
                // checkpoints set.
                if(directionSpin == "Clockwise"){
                    RotateClockWiseDirection();
                }
                else if(directionSpin == "CounterClockwise"){
                    RotateCounterClockWiseDirection();
                }
            }else{
                // Any other status shows the message saved by CheckDailySpinnerCallback, and OK
                // runs closePopUpDailySpin.
                GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_notice", "" +messageDailySpin ,"btn_ok",closePopUpDailySpin);
            }
        }
    }

    /// <summary>
    /// Asks the server whether a spin is available; the callback opens the popup only on status 1.
    /// </summary>
    public void CheckDailySpinner(){

        GlobalSystem.instance.ShowLoadingRotation(true);

        APIRequest request = new APIRequest();
        request.apiName = "telvifenCheckDailySpinner.php";
        request.callback = CheckDailySpinnerCallback;
        request.parser = CheckDailySpinnerParser;
        
        StartCoroutine(CoreAPI.instance.SendRequestToServer(request));
    }

    public void CheckDailySpinnerCallback(APIResponse response){
        if (response.isError){
            Debug.Log(response.errorMessage);
            GlobalSystem.instance.ShowLoadingRotation(false);
            GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_whoops","mail_something_wrong","btn_ok",null);
        }
        else{
            CheckDailySpinnerAPIResponse castedResponse = (CheckDailySpinnerAPIResponse)response;
            messageDailySpin = castedResponse.message;
            GlobalSystem.instance.ShowLoadingRotation(false);

            // Availability is written both here and in StaticData, which DragHandle reads back
            // before allowing a drag.
            if(castedResponse.status == 1){
                isSpinAvailable = true; 
                StaticData.isSpinAvailable = true; 
                OpenPopUpDailySpin();
                StaticData.isShowDailySpin = false;
            }else{
                isSpinAvailable = false;
                StaticData.isSpinAvailable = false;
                 GlobalSystem.instance.SetPopupSingleBtnMultiLanguage("global_title_notice", "" +messageDailySpin ,"btn_ok",closePopUpDailySpin);
            }  
           
        }
    }

    public APIResponse CheckDailySpinnerParser(string jsonText){
        Debug.Log("CHECK DAILY SPINNER: "+jsonText);
        
        CheckDailySpinnerAPIResponse response = new CheckDailySpinnerAPIResponse();

        Dictionary<string, object> jsonDict = CasinoMiniJSON.Json.Deserialize(jsonText) as Dictionary<string, object>;
        
        response.status = APIUtility.GetInt(jsonDict, "status");
        response.message = APIUtility.GetString(jsonDict, "message");

        return response;
    } 

    /// <summary>
    /// Resets the spin state, caches the hinge limits and line sounds, then starts loading the
    /// reward list.
    /// </summary>
    void Start() {
        
        gs = GlobalSystem.instance;

        counterSpinValue = 0;
       
        resultPrize = 0;
        
        isRotate = false;
        isSpinTouched = false;
        isRightSpin = false;
        isUpSpin = false;
        isLeftSpin = false;
        isDownSpin = false;

        isSlowForStop = false;
        nextPhase = false;

        isSFXPlayed = false;

        isClosePopUpRewardDailySpin = false;
        isSpinAvailable = true;

        speedType = "";
        messageDailySpin = "";

        indexCheckPoint = 0;
        indexCheckPoint2  =0;
        resultPrize = 0;

        X = 0f;
        Y = 0f;

        localScaleXCoinSprite = 0f;
        localScaleYCoinSprite = 0f;
        localPositionYCoinSprite = 0f;

        directionSpin = "";
        
        instance = this;
        // Read once here so later direction changes alter only max.
        limits = hingeJointNeedle.limits;

        ButtonClose.SetActive(true);
        OverlayDailySpin2.SetActive(false);
        LanguageManager.instance.SafeTranslateText(dailySpinSwipe, "daily_spin_swipe");

        // Line1 to Line12 must exist in the scene at Start; they fill LineSFX[1] to LineSFX[12].
        for(int i=1;i<=12;i++){
            LineSFX[i] = GameObject.Find("Line"+i).GetComponent<AudioSource>();
        }

        DailySpinner();

    }
 
    /// <summary>
    /// No code in this class sets it; FixedUpdate reads the value through GetIndexPrize.
    /// </summary>
    public void SetIndexPrize(int index)
    {
        indexPrize = index;
    }

    public int GetIndexPrize()
    {
        return indexPrize;
    }

    /// <summary>
    /// Full teardown after a spin or a refused claim: hides every popup and overlay, hides the
    /// lobby's daily spin button and disarms the close-by-press flag.
    /// </summary>
    public void closePopUpDailySpin(){
        
        PopUpDailySpin.SetActive(false);
        LobbySystem.instance.btnDailySpin.SetActive(false);
        isClosePopUpRewardDailySpin = false;

        OverlayDailySpin.SetActive(false);
        PopUpRewardDailySpin.SetActive(false);

        LobbySystem.instance.CloseAllPopupCondition();
    }

    public void OpenPopUpDailySpin(){
        PopUpDailySpin.SetActive(true);
    }

    /// <summary>
    /// Plain close before spinning; unlike closePopUpDailySpin it leaves the lobby button and
    /// overlays as they are.
    /// </summary>
    public void BtnClosePopUpDailySpin(){
        PopUpDailySpin.SetActive(false);
        LobbySystem.instance.CloseAllPopupCondition();
    }

    /// <summary>
    /// Invoked 0.1 seconds after the needle lands on the prize; zeroing speed halts the wheel on
    /// the next physics step, and clearing isRotate hands FixedUpdate back to reading input.
    /// </summary>
    public void StopRotate()
    {
        isRotate = false;
        speed = 0;
        X = 0;
        Y = 0;
        counterSpinValue = 0;
        isSlowForStop = false;
        nextPhase = false;
        isSpinTouched = false;
        resultPrize = 0;
        indexCheckPoint = 0;
        indexCheckPoint2  =0;
        directionSpin = "";

        OverlayDailySpin.SetActive(true);
        CircleLight.SetActive(false);

        XLight2.SetActive(true);
        StarParticle.SetActive(true);
        CircleLight2.SetActive(true);

        // The reward popup appears after 2 seconds and can be dismissed by a press from 2.75
        // seconds on.
        Invoke("ShowPopUpRewardDailySpin", 2f);
        Invoke("activeBoolRewardDailySpin" ,2.75f);
    }

    public void ShowPopUpRewardDailySpin(){
        PopUpRewardDailySpin.SetActive(true);
        GlobalSystem.instance.refreshPlayerCoin();
    }

    public void activeBoolRewardDailySpin(){
        isClosePopUpRewardDailySpin = true;
    }

    /// <summary>
    /// Loops without end, ticking every 0.45 seconds; each tick while isRotate is true advances
    /// counterSpinValue and may divide speed. Medium example: from 200, ticks 6 to 11 divide by
    /// 1.15 six times to about 86.5, FixedUpdate's single division by 1.105 at tick 12 gives about
    /// 78.2, and after the checkpoint each tick divides by 1.23: 63.6, 51.7, 42.0, 34.2, 27.8,
    /// where the 30 floor stops it.
    /// </summary>
    IEnumerator SpinMomentum()
    {
        while (true)
        {
            if (isRotate)
            {

                if (speedType == "Slow")
                {
                    if (counterSpinValue < slowSpeedLimit) counterSpinValue += 1;

                    // Slow: from 150, ticks 5 to 10 divide by 1.1 six times to about 84.7, and
                    // FixedUpdate's extra 1.1 gives about 77.0.
                    if (counterSpinValue < slowSpeedLimit && counterSpinValue > 4)
                    {
                        speed = speed / 1.1f;
                        Debug.Log("SPEED: " + speed);
                    }

                    if (isSlowForStop)
                    {
                        // Below 30 the decay stops, so the wheel keeps a minimum pace until the
                        // needle reaches resultPrize.
                        if (speed >= 30)
                        {
                            speed = speed / 1.15f;

                        }
                        Debug.Log("SPEED: " + speed);
                    }

                }
                else if (speedType == "Medium")
                {
                    if (counterSpinValue < mediumSpeedLimit) counterSpinValue += 1;

                    if (counterSpinValue < mediumSpeedLimit && counterSpinValue > 5)
                    {
                        speed = speed / 1.15f;
                        Debug.Log("SPEED: " + speed);
                    }

                    if (isSlowForStop)
                    {
                        if (speed >= 30)
                        {
                            speed = speed / 1.23f;
                            

                        }
                          Debug.Log("SPEED: " + speed);
                    }
                }
                else if (speedType == "Fast")
                {
                    if (counterSpinValue < fastSpeedLimit) counterSpinValue += 1;

                    // Fast: from 300, ticks 7 to 13 divide by 1.15 seven times to about 112.8, and
                    // FixedUpdate's 1.11 gives about 101.6.
                    if (counterSpinValue < fastSpeedLimit && counterSpinValue > 6)
                    {
                        speed = speed / 1.15f;
                        Debug.Log("SPEED: " + speed);
                    }

                    if (isSlowForStop)
                    {
                        if (speed >= 30)
                        {
                            speed = speed / 1.4f;                          

                        }
                         Debug.Log("SPEED: " + speed);
                    }
                }
            }

            yield return new WaitForSeconds(0.45f);
        }

    }

    /// <summary>
    /// A negative speed turns the wheel the other way in MoveRotation. indexCheckPoint2 lies four
    /// slots after the prize: with minPrizeIndex 1 and maxPrizeIndex 12, prize 10 gives 14, which
    /// wraps to 2.
    /// </summary>
    public void RotateClockWiseDirection(){
        
        if (speed > 0) speed = speed * -1.0f;

        //random index untuk check point yang di sebelah index prize nya
   
        indexCheckPoint = resultPrize - (Random.Range(2, 5));

        indexCheckPoint2 = resultPrize + 4;

        if (indexCheckPoint < minPrizeIndex)
        {
            indexCheckPoint = indexCheckPoint + maxPrizeIndex;
        }

        if (indexCheckPoint2 > maxPrizeIndex)
        {
            indexCheckPoint2 = indexCheckPoint2 - maxPrizeIndex;
        }
        
        Debug.Log("indexcheckpoint2: "+indexCheckPoint2);

        // The needle hinge's upper limit is set per direction; the counterclockwise setup uses
        // -37.
        limits.max = 37;
        hingeJointNeedle.limits = limits;
    }

    /// <summary>
    /// Mirror of RotateClockWiseDirection with a positive speed: the slowdown point lies four slots
    /// before the prize, e.g. prize 2 gives -2, which with minPrizeIndex 1 and maxPrizeIndex 12
    /// wraps to 10, so the wheel slows at slot 10 and stops on next reaching 2.
    /// </summary>
    public void RotateCounterClockWiseDirection(){  
        
        if (speed < 0) speed = speed * -1.0f;
        
        // Random.Range with integer bounds excludes the upper one, so the offset is 2, 3 or 4.
        indexCheckPoint = (resultPrize + (Random.Range(2, 5)));

        indexCheckPoint2 = resultPrize - 4;
        
        if (indexCheckPoint > maxPrizeIndex)
        {
            indexCheckPoint = indexCheckPoint - maxPrizeIndex;
        }

        if (indexCheckPoint2 < minPrizeIndex)
        {
            indexCheckPoint2 = indexCheckPoint2 + maxPrizeIndex;
        }
    
        Debug.Log("indexcheckpoint2: "+indexCheckPoint2);
        
        limits.max = -37;
        hingeJointNeedle.limits = limits;
    }

    /// <summary>
    /// The button start always uses Medium and counterclockwise; during a spin Spin ignores the
    /// call and speedType stays as it was.
    /// </summary>
    public void ButtonSpin()
    {
        if (!isRotate) speedType = "Medium";
        Spin("CounterClockwise");
    }

    /// <summary>
    /// The isRotate guard makes repeat drags or presses during a spin do nothing. The coroutine's
    /// first tick runs inside StartCoroutine, before the speed below is set, so that tick only
    /// counts.
    /// </summary>
    public void Spin(string direction){
        
        if (!isRotate){

            isRotate = true;

            StartCoroutine(SpinMomentum());
          
            if(speedType == "Fast"){
                speed = 300f;
            }
            if(speedType == "Medium"){
                speed = 200f;
            }
            if(speedType == "Slow"){
                speed = 150f;
            }
            CircleLight.SetActive(true);
            XLight.SetActive(true);
            OverlayDailySpin2.SetActive(true);
            ButtonClose.SetActive(false);

            // The wheel is already moving when the claim goes out; the stop setup waits for its
            // response.
            ClaimDailySpin(direction);

            SwipeDescription.SetActive(false);        
            
        }
    }

    /// <summary>
    /// Records the pointer height for FixedUpdate's drag test only when StaticData reports a spin
    /// available; otherwise isSpinTouched stays false and drags do nothing.
    /// </summary>
    public void DragHandle()
    {
        isSpinAvailable = StaticData.isSpinAvailable;
        if (isSpinAvailable)
        {
            isSpinTouched = true;
            Y = Input.mousePosition.y;
        }
    }
    /// <summary>
    /// Turns the wheel by speed degrees per second on each physics step, then runs the stop logic
    /// while spinning or reads the handle drag while idle.
    /// </summary>
    private void FixedUpdate()
    {
        circle.MoveRotation(circle.rotation + (speed * Time.fixedDeltaTime));
        
        // Passing indexCheckPoint2 arms the slowdown, and the first later visit to resultPrize
        // stops the wheel; without the checkpoint it would stop the first time it passed the
        // prize.
        if (nextPhase)
        {
            if (GetIndexPrize() == indexCheckPoint2)
            {

                isSlowForStop = true;
            }

            if (GetIndexPrize() == resultPrize && isSlowForStop)
            {
                speed = 0.5f;
            
                // At 0.5 the wheel creeps for 0.1 seconds before StopRotate zeroes it; clearing
                // isSlowForStop at once means the Invoke is scheduled on this step only.
                Invoke("StopRotate", 0.1f);
                isSlowForStop = false;
            
            }
        }
        else
        {
            // Each branch fires once: the division and nextPhase happen on the first step where
            // the counter equals its limit.
            if (speedType == "Slow")
            {
                if (counterSpinValue == slowSpeedLimit)
                {

                    speed = speed / 1.1f;
                    nextPhase = true;

                }
            }
            else if (speedType == "Medium")
            {
                if (counterSpinValue == mediumSpeedLimit)
                {

                    speed = speed / 1.105f;
                    nextPhase = true;
                }
            }
            else if (speedType == "Fast")
            {
                if (counterSpinValue == fastSpeedLimit)
                {
                    speed = speed / 1.11f;
                    nextPhase = true;
                }
            }
        }

        if (!isRotate)
        {
            // Drag distance is measured downward from the press height Y: more than 35 pixels is
            // Fast, more than 15 Medium, more than 5 Slow; pressed at 500 and now at 470 gives
            // Medium.
            if (Input.GetMouseButton(0))
            {
                if (isSpinTouched)
                {
                    if (Input.mousePosition.y < Y - 35)
                    {
                        handleAnimator.SetTrigger("isFast");
                        speedType = "Fast";

                        HandleSFX.Play();

                        Spin("CounterClockwise");
                    }
                    else if (Input.mousePosition.y < Y - 15)
                    {
                        handleAnimator.SetTrigger("isMedium");
                        speedType = "Medium";

                        HandleSFX.Play();

                        Spin("CounterClockwise");
                    }
                    else if (Input.mousePosition.y < Y - 5)
                    {
                        handleAnimator.SetTrigger("isSlow");
                        speedType = "Slow";

                        HandleSFX.Play();

                        Spin("CounterClockwise");
                    }

                }
                // A held press after the 2.75-second delay closes everything 0.8 seconds later;
                // clearing the flag queues only one close.
                if(isClosePopUpRewardDailySpin  == true){
                    Invoke("closePopUpDailySpin",0.8f);
                    isClosePopUpRewardDailySpin = false;
                }
            }           
            // Releasing cancels the touch, so a new drag needs DragHandle again.
            if (Input.GetMouseButtonUp(0))
            {
                isSpinTouched = false;
            }
        }
        else
        {
            // At speed 100 or more the needle must swing past -10 to count a slot; slower, -3 is
            // enough.
            if(speed >= 100){

                if(needleTransform.localPosition.x < -10) {
                    // Stop targets the source about to play; after a play the counter has moved
                    // on, so the sound just started keeps going while the needle stays deflected.
                    LineSFX[counter].Stop();
                    
                    if (isSFXPlayed == false){
                        isSFXPlayed = true;
                        if(StaticData.localSettingData.isSoundON == true){
                            LineSFX[counter].Play();
                        }
                        // The counter advances even with sound off, cycling 1 to 12.
                        counter = counter+1;

                        if(counter > 12){
                            counter = 1;
                        }
                    }
                }else{
                    isSFXPlayed = false;
                }   
            }else{
                if(needleTransform.localPosition.x < -3) {
                    LineSFX[counter].Stop();
                    
                    if (isSFXPlayed == false){
                        isSFXPlayed = true;
                        if(StaticData.localSettingData.isSoundON == true){
                            LineSFX[counter].Play();
                        }
                        counter = counter+1;

                        if(counter > 12){
                            counter = 1;
                        }
                    }
                }else{
                    isSFXPlayed = false;
                }
            }      
        }
        
    }

}
