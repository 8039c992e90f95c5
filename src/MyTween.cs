/*
 * Two reward switches read after an ad or a video call. Nothing in the game sets them, so both
 * stay false and rewards come only through the ad callbacks; get_tw does nothing.
 */
public class MyTween
{
    public bool mfy1;

    public bool mfy2;

    public static void get_tw()
    {
    }
}
