/*
 * Displays a single history action line by setting its text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProfilePlayerHistoryTextAction : MonoBehaviour
	{
	public Text historyText;

	public void Init(string actionText)
		{
		historyText.text = actionText;
		}
	}
