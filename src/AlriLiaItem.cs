/*
 * Displays one item: Init stores its data and a click callback, shortens the name to twelve
 * characters plus an ellipsis, and loads the image through a coroutine into the sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlriLiaItem : MonoBehaviour {

    public Image image;
    public Text price;

    private AlriLiaItemData data;

    public Text detailText;

    System.Action<AlriLiaItemData> action;

    public void Init(AlriLiaItemData source, System.Action<AlriLiaItemData> delegateAction) {
            data = source;
            action = delegateAction;
            detailText.text = data.itemName.Length > 12 ? string.Format("{0}...",data.itemName.Substring(0,12)):data.itemName;
            StartCoroutine(CoreAPI.instance.LoadImage(data.itemImages, BuildTexture));
    }

    void BuildTexture(Sprite sprite) {
        image.sprite = sprite;
    }
    public void ActionButton() {
        // With no callback, a click opens the item's URL instead.
        if (action != null) {
            action(data);
        } else {
            Application.OpenURL(data.itemUrl);
        }
    }
}
