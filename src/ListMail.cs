/*
 * Represents one mail row in a list: Init stores the mail, its index and the read and delete
 * callbacks, translates the button labels and fills in the sender and date text. The unread marker
 * is switched on for unread mail, and UpdateNotification later turns it on or off to follow the
 * read flag. Both buttons forward to the stored callbacks and then play a tap sound.
 */
using UnityEngine;
using UnityEngine.UI;


public class ListMail : MonoBehaviour {
    public Text senderText;
    public Text dateTimeText;
    public Image Notification;

    private MailData mailData;
    private int mailIndex;
    private System.Action<MailData, int> readFunction;
    private System.Action<MailData> deleteFunction;

    [Header("Multi Langugage")]
    public Text mailBtnDeleteMail;
    public Text mailBtnReadMail;

    public  void UpdateMailData(MailData data){
        mailData = data;
    }
    public void Init(int index ,MailData data,System.Action<MailData,int> read, System.Action<MailData> delete) {
            mailData = data;
            mailIndex = index;
            readFunction = read;
            deleteFunction = delete;
            TranslateText();
            senderText.text = data.mailSender;
            dateTimeText.text = data.mailDateReceived;
            // Init only ever enables the marker; clearing it is left to UpdateNotification.
            if(!mailData.isAlreadyRead){
                if(!Notification.enabled) Notification.enabled = true;
            }

    }

    public void UpdateNotification(MailData data){
        mailData = data;
        if(!mailData.isAlreadyRead){
            if(!Notification.enabled) Notification.enabled = true;
        } else if(mailData.isAlreadyRead){
            if(Notification.enabled) Notification.enabled = false;
        }
    }
    public void BtnRead(){
        // Init must run first, because the stored callback is invoked without a null check.
        readFunction(mailData, mailIndex);
        GlobalSystem.instance.playSoundTap();
    }

    public void BtnDelete(){
        deleteFunction(mailData);
        GlobalSystem.instance.playSoundEndTap();
    }

    void TranslateText(){
        LanguageManager.instance.SafeTranslateText(mailBtnReadMail,"btn_read_mail");
        LanguageManager.instance.SafeTranslateText(mailBtnDeleteMail,"btn_delete_mail");
    }
}
