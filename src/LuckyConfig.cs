/*
 * Loads a list of reward entries from XML once, then makes weighted random picks from it. Each
 * entry's prob is its weight, and Load sums the weights into _totalProb. RandomLuckyInfo rolls
 * against that sum, so Load must run first. Assigning luckyInfos later does not update the total.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LuckyInfo
{
    public int id
    {
        get;set;
    }

    public int multiple
    {
        get;set;
    }

    public int prob
    {
        get;set;
    }
}

public class LuckyConfig
{

	static string FILE_PATH = "Cfg/Lucky";

    static List<LuckyInfo> _luckyInfos = new List<LuckyInfo>();

    static bool _isLoaded = false;

    static int _totalProb = 0;

    public static List<LuckyInfo> luckyInfos
    {
        get
        {
            return _luckyInfos;
        }
        set
        {
            _luckyInfos = value;
        }
    }

	public static void Load()
    {
        // The guard makes Load idempotent; without it _totalProb would keep adding the same
        // weights.
        if (_isLoaded == true)
        {
            return;
        }

        _luckyInfos = Utils.LoadXML<LuckyInfo>(FILE_PATH);

        _isLoaded = true;

        for (int i = 0; i < _luckyInfos.Count; i++)
        {
            LuckyInfo info = _luckyInfos[i];
            _totalProb += info.prob;
        }
    }

    public static LuckyInfo RandomLuckyInfo()
    {
        int min = 0;
        // The int overload excludes the upper bound. With weights 10, 30 and 60, the total is 100
        // and the roll falls in 0..99. A roll of 25 skips the first entry (range 0–9) and returns
        // the second (range 10–39).
        int roll = UnityEngine.Random.Range(min, _totalProb);
        for (int i = 0; i < _luckyInfos.Count; i++)
        {
            LuckyInfo info = _luckyInfos[i];
            int rangeEnd = min + info.prob;
            if (roll >= min && roll < rangeEnd)
            {
                return info;
            }

            min = rangeEnd;
        }

        // This is reached when the list is empty or Load was not called, since Range(0, 0) returns
        // 0 and the loop never runs.
        return null;
    }
}
