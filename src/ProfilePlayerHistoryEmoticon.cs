/*
 * Shows one emoticon usage entry: the use count as text, and the sprite of the
 * StaticData.listEmotItem entry whose id matches the received image ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfilePlayerHistoryEmoticon : MonoBehaviour
	{
	public Image emoticonImage;
	public Text emoticonTotalUsed;

	public void Init(PokerProfileHistoryEmoticonData data)
		{
		emoticonTotalUsed.text = data.emoticonUsedCounter.ToString();
		int emoteID = data.receivedEmoticonImageID;
		EmoticonData emoteDataResult = StaticData.listEmotItem.Find(x => x.id == emoteID);

		emoticonImage.sprite = AssetManager.instance.LoadSprite(emoteDataResult.keywordEmoSprite);
		}
	}
