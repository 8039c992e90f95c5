/// <summary>
/// A WWindow whose OnClose destroys it and removes it from the UIManagerT registry.
/// </summary>
public class WWindowDestroy : WWindow
{
    private void Start()
    {


    }

    public void OnClose()
    {
        OnDestroy();
    }
}
