/*
 * A callback that a panel runs when a show or hide step ends.
 */
using System;
using System.Collections.Generic;

public class EventDelegate
{
    private Action mCallback;

    public EventDelegate(Action callback)
    {
        mCallback = callback;
    }

    public void Execute()
    {
        if (mCallback != null)
        {
            mCallback();
        }
    }

    /// <summary>
    /// Runs every entry in order; a null or empty list does nothing.
    /// </summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] != null)
            {
                list[i].Execute();
            }
        }
    }
}
