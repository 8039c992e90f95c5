/*
 * Name-entry dialog: OK stores a non-empty name under 14 bytes, closes the window and starts play;
 * otherwise it clears the input and shows a notice.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComeUpName : WWindow {

	public InputField nameInput;
	public GameObject notAllowObj;

	public void OnClickOK()
	{
		SoundManger.instance.PlayClickSound();
		// Length is counted in Encoding.Default bytes, so under a multi-byte encoding fewer than
		// 13 characters fit.
		byte[] nameBytes = System.Text.Encoding.Default.GetBytes(nameInput.text);
		if(nameBytes.Length > 0 && nameBytes.Length < 14)
		{
			PlayerData.instance.playerName = nameInput.text;
			this.OnDestroy();
			UIController.instance.OnClickPlay ();
		}
		else
		{
			nameInput.text = string.Empty;
			notAllowObj.SetActive(true);
		}

	}

	public void OnClose()
	{
		SoundManger.instance.PlayClickSound();
		this.OnDestroy();
	}
}
