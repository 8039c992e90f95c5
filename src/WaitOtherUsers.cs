/*
 * A multiplayer waiting room. Start clears the manager's ready flag and starts a coroutine that,
 * once a second, counts up the wait time, shows the Photon player count out of 2 and writes each
 * player's name into the label chosen by their lane. At two players it shows "Ready Go !" and
 * stops. The back button plays a click, leaves the Photon room and loads the StartGarage scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ExitGames.Client.Photon;


public class WaitOtherUsers : WWindow
{
	public Text txt_time;
	public Text txt_connectednum;
	public Text[] playerNames;//0: left player, 1 right player
	private int waitTime;
	void Start ()
	{
		TSingletonn<MultiplayGameManager>.Instance._isReady = false;
		waitTime = 0;
		txt_time.text = waitTime + "s";
		StartCoroutine(CountWaitTime());
		txt_connectednum.text = "Connected users " + PhotonNetwork.playerList.Length +"/"+ 2;

	}
	IEnumerator CountWaitTime()
	{
		while (true)
		{
			yield return new WaitForSeconds(1);
			waitTime += 1;
			txt_time.text = waitTime + "s";
			// The count is read before the loop, and that value decides whether waiting ends.
			int playerCount = PhotonNetwork.playerList.Length;
			txt_connectednum.text = "Connected users " + PhotonNetwork.playerList.Length+ "/"+ 2;
			foreach (PhotonPlayer player in PhotonNetwork.playerList)
			{
				ExitGames.Client.Photon.Hashtable playerProperty = player.CustomProperties;
				// Every player must already carry the "vehicle", "lane" and "playerName"
				// properties with these types, and lane must be 0 or 1 to index playerNames.
				int vehicleId = (int)playerProperty["vehicle"];
				int laneIndex = (int) playerProperty["lane"];
				string playerName = (string)playerProperty["playerName"];
               
				playerNames[laneIndex].gameObject.SetActive(true);
				playerNames[laneIndex].text = playerName;
			}

			if (playerCount == NetworkManager.MAX_PLAYERS_PER_ROOM)
			{
				txt_time.text = "Ready Go !";
				break;
			}


		}

	}
	void StartRace()
	{
		// The camera shaker is off while the local motor is enabled and the countdown starts, then
		// on again.
		Camera.main.gameObject.GetComponent<CameraShaker>().enabled = false;
		LevelManager.instance.localMotor.SetActive(true);
		LevelManager.instance.StartCountDown();
		Camera.main.gameObject.GetComponent<CameraShaker>().enabled = true;
	}
	public void  OnClickBack()
	{
		SoundManger.instance.PlayClickSound();
        OnDestroy();
		PhotonNetwork.LeaveRoom();
		SceneManager.LoadScene("StartGarage");
	}
	
}
