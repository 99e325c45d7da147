/*
 * Manages the dealt-card sprites of a poker table. Start creates one card per container and parks
 * each card hidden at the deck position. Cards to deal are marked by enabling their Image, two per
 * seat at indices seat and seat+7, and are then either tweened to their slots one by one or
 * snapped into place. Cards 6 and 13 go to the seated-player slots while the local player is
 * sitting. Each placement call overwrites the shared cardIndex field.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class PokerIngameCard : MonoBehaviour {

    public GameObject prefabCard ;
    public Transform cardParent ;
    public Transform cardDeckContainer ;


    private int cardIndex;

    /// <summary>
    /// listCardContainer holds one target slot per card and sets how many cards are created.
    /// </summary>
    public List<Transform> listCardContainer = new List<Transform>();
    public List<Transform> listCardPlayerSit = new List<Transform>();
    public List<GameObject> listCard = new List<GameObject>();

    float duration = 0.35f;
    void Start() {
        CreateCard();
    }

    public void tesBtn() {
        ResetAllCard();

        shownCardToActivePlayer(0);
        shownCardToActivePlayer(3);
        shownCardToActivePlayer(4);
        shownCardToActivePlayer(6);

        PlayCardShuffleAnimation();
    }

    public void PlayCardShuffleAnimation(){
        StartCoroutine("playAllCardAnim");

    }


    IEnumerator playAllCardAnim(){
        // After a 0.2 s start delay, each enabled card is dealt 0.15 s apart; disabled cards are
        // skipped without waiting.
        yield return new WaitForSeconds(0.2f);

        int count = listCard.Count;

        for (int i = 0; i < count; i++){
            if (listCard[i].transform.GetComponent<Image>().enabled){
                SetCardWithAnim(i);
                yield return new WaitForSeconds(0.15f);
            }
        }
    }

    public void PlayCardWithoutAnimation(){
        int count = listCard.Count;
        for (int i = 0; i < count; i++){
            if (listCard[i].transform.GetComponent<Image>().enabled){
                SetCardWithoutAnim(i);
            }
        }

    }



    void CreateCard() {

        for (int i = 0; i < listCardContainer.Count; i++) {
            GameObject cardObj = Instantiate (prefabCard);
            cardObj.transform.SetParent (cardParent);
            
            listCard.Add(cardObj);

        }
        ResetAllCard();

        if (StaticData.isReconnecting) {
            PokerGamePlaySystem.instance.isLoadCard = true;
        }

    }
    public void ResetAllCard() {
        int count = listCard.Count;

        for (int i = 0; i < count; i++) {
            ResetCardToCentre(i);
        }
    }

    public void HideCardSeatIndex(int indexSeat){
        ResetCardToCentre(indexSeat);
        // A seat's second card sits seven places after its first, so seat 2 resets cards 2 and 9.
        ResetCardToCentre(indexSeat + 7);
    }

    void ResetCardToCentre(int indexCard) {
        // Disabling the Image removes the card from the next deal, since both play methods place
        // only cards with an enabled Image.
        listCard[indexCard].transform.GetComponent<Image>().enabled = false;
        listCard[indexCard].SetActive(false);
        listCard[indexCard].transform.localPosition = cardDeckContainer.localPosition;
        listCard[indexCard].transform.localEulerAngles = cardDeckContainer.localEulerAngles;
        listCard[indexCard].transform.localScale = cardDeckContainer.localScale;
    }

    //Show card to active player
    //for testing purpose
    public void shownCardToActivePlayer(int indexSeat){
        

        int index = indexSeat;
        listCard[index].transform.GetComponent<Image>().enabled = true;
        listCard[index+7].transform.GetComponent<Image>().enabled = true;

    }

    public void SetCardWithAnim(int index) {
        cardIndex = index;
        listCard[cardIndex].SetActive(true);

        Transform cardPosition;

        //Condition to check card player sit position
        if (cardIndex == 6 || cardIndex == 13) {
            if (PokerGamePlaySystem.instance.isSit) {
                // 6 % 6 is 0 and 13 % 6 is 1, so seat 6's two cards map onto sitting slots 0 and
                // 1.
                int idx = cardIndex % 6;
                cardPosition = listCardPlayerSit[idx].transform;
            } else cardPosition = listCardContainer[cardIndex].transform;
        } else cardPosition = listCardContainer[cardIndex].transform;

        DOTween.Init();
        // The card moves to the slot's world position while rotating to the slot's local rotation,
        // both over 0.35 seconds.
        listCard[cardIndex].transform.DOMove(cardPosition.position, duration);
        listCard[cardIndex].transform.DORotateQuaternion(cardPosition.localRotation, duration);

        GlobalSystem.instance.playSoundClipType(EnumData.SfxType.cardGet);
    }
    public void SetCardWithoutAnim(int index) {
  
            cardIndex = index;

            Transform cardPosition;

            //Condition to check card player sit position
            //This is used when we want to set card without any animation
            //Ex: On reconnect state
            if (cardIndex == 6 || cardIndex == 13) {
                if (PokerGamePlaySystem.instance.isSit) {
                    int idx = cardIndex % 6;
                    cardPosition = listCardPlayerSit[idx].transform;
                } else cardPosition = listCardContainer[cardIndex].transform;
            } else cardPosition = listCardContainer[cardIndex].transform;


            // Unlike the animated path, this copies local position and rotation, and activates the
            // card only after moving it.
            listCard[cardIndex].transform.localPosition = cardPosition.localPosition;
            listCard[cardIndex].transform.localEulerAngles = cardPosition.localEulerAngles;
            listCard[cardIndex].SetActive(true);

    }
}
