/*
 * Static helpers that pick values at random, either evenly among the given items or by integer
 * weights. Every method draws through NextInt, so all results come from Unity's global random
 * state.
 */
using System;
using System.Collections.Generic;

public static class RandomHelper
{
    public static T Choose<T>(params T[] items)
    {
        return items[NextInt(items.Length)];
    }

    /// <summary>
    /// The integer overload of Range excludes the maximum, so the result runs from 0 to maximum-1.
    /// </summary>
    public static int NextInt(int maximum)
    {
        return UnityEngine.Random.Range(0, maximum);
    }

    public static T Choose<T>(T a, T b)
    {
        var index = NextInt(2);
        switch (index)
        {
            case 0:
                return a;
            default:
                return b;
        }
    }

    public static T Choose<T>(T a, T b, T c)
    {
        var index = NextInt(3);
        switch (index)
        {
            case 0:
                return a;
            case 1:
                return b;
            default:
                return c;
        }
    }

    public static T Choose<T>(T a, T b, T c, T d)
    {
        var index = NextInt(4);
        switch (index)
        {
            case 0:
                return a;
            case 1:
                return b;
            case 2:
                return c;
            default:
                return d;
        }
    }

    /// <summary>
    /// Builds running totals of the weights and returns the first index whose total is above a roll
    /// in [0, total). Weights 2,0,3 give totals 2,2,5, so rolls 0–1 pick 0 and rolls 2–4 pick 2,
    /// and a zero weight is never chosen. An empty list returns -1.
    /// </summary>
    public static int RandomIndexByProb(List<int> probs){
        List<int> preProbs = new List<int>();
        for(int i = 0;i < probs.Count;i ++)
        {
            if (i == 0)
            {
                preProbs.Add(probs[i]);
            }else
            {
                preProbs.Add(preProbs[i-1] + probs[i]);
            }
        }

        if (preProbs.Count <= 0){
            return -1;
        }
        int maximum = preProbs[preProbs.Count - 1];
        int roll = NextInt(maximum);
        for(int i = 0;i < preProbs.Count;i ++){
            if (preProbs[i] > roll)
            {
                return i;
            }
        }
        // Reached when, for example, all weights are zero: the roll is 0 and no total is above it.
        return -1;
    }
}
