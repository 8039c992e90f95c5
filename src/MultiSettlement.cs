/*
 * Works out and shows the end-of-race results screen. ShowContent first gets the local rank from
 * GetRankAndSort. For a finisher, that method also publishes the rank and rounded time as Photon
 * player properties and starts the completion animation. ShowContent then turns distance,
 * overtakes, speed-up time and opposite-lane time into gold, using coefficients 0 to 3 from
 * GoldSettlementManager, and adds a fixed reward for the rank. Last, SetContentInfo orders the
 * players by their "rank" property and fills one row per player, marking the local player's row.
 */
using ClientCore;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MultiSettlement : MonoBehaviour
{
    public Sprite[] bikeimgs;
    public Text[] nametxts;
    public Text[] scoretxts;
    public Text[] rankgoldtxts;
    public Image[] motorimg;

    public Text rankgold;
    public Text normalgold;
    public Text totalgold;
    public Image myrankImg;
    public UIScaler completeImg;
    /// <summary>
    /// Each term is cast to int on its own before summing. For example, distance 1234.567 rounds to
    /// 1234.57, and with a coefficient of 0.5 it gives (int)617.285 = 617. When win is false, rank
    /// stays whatever the "rank" property already holds.
    /// </summary>
    public void ShowContent(bool win, int gold, float distance = 0, float time = 0, int totalOvertake = 0, float totalSpeedtime = 0, float totalOppositeTime = 0, float score = 0.0f)
    {
        int rank = GetRankAndSort(win, time);

        float distanceParam = GoldSettlementManager.instance._goldSettlementInfoList[0].coefficient;
        float overtakeParam= GoldSettlementManager.instance._goldSettlementInfoList[1].coefficient;
        float speedupParam = GoldSettlementManager.instance._goldSettlementInfoList[2].coefficient;
        float oppositeParam = GoldSettlementManager.instance._goldSettlementInfoList[3].coefficient;

        double roundedDistance = Math.Round(distance, 2);
        int nFlyGold = (int)(roundedDistance * distanceParam) + (int)(totalOvertake * overtakeParam) + (int)(totalSpeedtime* speedupParam) + (int)(totalOppositeTime * oppositeParam) + gold;

        // Rank 1 gives 5000, rank 2 gives 3000, rank 3 gives 2000 and any other rank gives 1000.
        // The same table is used again per row in SetContentInfo.
        int nRankGold = rank == 1 ? 5000 : (rank == 2 ? 3000 : (rank == 3 ? 2000 : 1000));

        int nTotalGold = nFlyGold + nRankGold;

        normalgold.text = nFlyGold + "";
        rankgold.text = nRankGold+"";
        totalgold.text = nTotalGold + "";
        PlayerData.instance.gold += nTotalGold;
        PlayerData.instance.totalGold += nTotalGold;

        SetContentInfo();
    }

    /// <summary>
    /// 获取玩家名次并排序
    /// </summary>
    private int GetRankAndSort(bool win, float time)
    {
        // This cast throws if the property was never set, so NetworkManager must have stored
        // "rank" on joining.
        int rank = (int)PhotonNetwork.player.CustomProperties["rank"];
        if (win)
        {
            StartCoroutine(ShowComplete());
            //计算对手名次
            foreach (var item in PhotonNetwork.playerList)
            {
                // The loop keeps the smallest rank published by any player, the local one
                // included.
                ExitGames.Client.Photon.Hashtable customProperties = item.CustomProperties;
                int otherRank = (int)customProperties["rank"];
                if (otherRank < rank)
                {
                    rank = otherRank;
                }
            }

            // If nobody holds a lower rank than the local player's stored value (3 when set on
            // joining), this player finished first. Otherwise they take one place after the best
            // rank seen. For example, if the opponent already published 1 and the local value is
            // 3, the minimum is 1, so the rank is 2.
            if (rank == (int)PhotonNetwork.player.CustomProperties["rank"])
            {
                rank = 1;
            }
            else
            {
                rank = rank + 1;
            }

            // The time is rounded to one decimal before it is shared, so 63.47 is shown as 63.5.
            time = (float)Math.Round(time, 1);

            //设置自己名次属性
            ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable { { "rank", rank }, { "time", time } };
            // Other clients read this rank when they finish, which is how the second finisher ends
            // up with rank 2.
            PhotonNetwork.player.SetCustomProperties(hash);
        }
        return rank;
    }

    /// <summary>
    /// The image is activated at once, but the seal sound and the scale tween only run after 2.5
    /// seconds.
    /// </summary>
    IEnumerator ShowComplete()
    {
        completeImg.gameObject.SetActive(true);

        yield return new WaitForSeconds(2.5f);
        //显示过关图片
        SoundManger.instance.PlaySealSound();
        completeImg.ScaleToSmall(0, false, AlphaTweenType.ToOne);
    }

    /// <summary>
    /// 显示玩家信息
    /// </summary>
    private void SetContentInfo()
    {
        // Each row index below also indexes nametxts, scoretxts, rankgoldtxts and motorimg, so
        // those arrays need at least playerCount entries.
        int playerCount = PhotonNetwork.playerList.Length;

        //按排名排序
        for (int i = 0; i < playerCount; i++)
        {
            for (int j = i + 1; j < playerCount; j++)
            {
                // This is an exchange sort into ascending rank, so row 0 should show the
                // best-placed player.
                if ((int)PhotonNetwork.playerList[i].CustomProperties["rank"] > (int)PhotonNetwork.playerList[j].CustomProperties["rank"])
                {
                    PhotonPlayer swapped = PhotonNetwork.playerList[i];
                    PhotonNetwork.playerList[i] = PhotonNetwork.playerList[j];
                    PhotonNetwork.playerList[j] = swapped;
                }
            }
        }

        for (int i = 0; i < playerCount; i++)
        {
            int playervehicle = (int)PhotonNetwork.playerList[i].CustomProperties["vehicle"];
            int playerlane = (int)PhotonNetwork.playerList[i].CustomProperties["lane"];
            string playerName = (string)PhotonNetwork.playerList[i].CustomProperties["playerName"];
            float time = (float)PhotonNetwork.playerList[i].CustomProperties["time"];
            int rank = (int)PhotonNetwork.playerList[i].CustomProperties["rank"];
            int nGold = rank == 1 ? 5000 : (rank == 2 ? 3000 : (rank == 3 ? 2000 : 1000));

            nametxts[i].text = playerName;
            // A time of 0 is the value stored on joining and is only replaced by a finisher, so 0
            // means the race is unfinished.
            if (time == 0)
            {
                scoretxts[i].text = "Unfinished !";
            }
            else
            {
                scoretxts[i].text = time + "s";
            }
            rankgoldtxts[i].text = nGold+"";

            // Vehicle ids start at 1, while the sprite array starts at 0.
            motorimg[i].sprite = bikeimgs[playervehicle - 1];

            // Lanes are handed out by join order, so the lane identifies the local player's row.
            if (playerlane == (int)PhotonNetwork.player.CustomProperties["lane"])
            {
                myrankImg.transform.position = motorimg[i].gameObject.transform.parent.position;
            }
        }
    }
}
