using UnityEngine;
using UnityEngine.UI;

public class LevelLoding : MonoBehaviour
{
	public Image rateBar;
	public Text txtRateBar;
	public Text txtDescription;
	public Text txtTips;
	public int fakeProgressPeroid = 15;
	public GlobalMusicName musicName = GlobalMusicName.None;

	public void OnClose ()
	{
		SoundManger2.instance.StopMusic (musicName);
	}
}
