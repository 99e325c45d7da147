/*
 * Chat panel controller, reachable through a static instance that is set in Awake. The isGlobal
 * toggle chooses whether the global or the system content is shown, and opening the panel applies
 * that choice again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbyChat : MonoBehaviour
{
	public static LobbyChat instance;

	public GameObject panelChat;
	public InputField inputChat;

	public Toggle isGlobal;
	public GameObject contentGlobal;
	public GameObject contentSystem;

	void Awake()
	{
		instance = this;
	}

	public void ClearChatMessage()
	{
		inputChat.text = string.Empty;
	}

	public void InitToggle()
	{
		contentGlobal.SetActive(isGlobal.isOn);
		contentSystem.SetActive(!isGlobal.isOn);
	}

	public void PanelChatOpen()
	{
		panelChat.SetActive(true);
		InitToggle();
	}

	public void PanelChatClose()
	{
		panelChat.SetActive(false);
	}
}
