// Stand-in for the UniRate plug-in (the "rate this app" prompt): no store page is available, so the prompt is not shown.
public class UniRate
{
    static UniRate sInstance;

    public static UniRate Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new UniRate();
            }
            return sInstance;
        }
    }

    public string messageTitle;
    public string message;
    public string cancelButtonLabel;
    public string remindButtonLabel;
    public string rateButtonLabel;

    public void PromptIfNetworkAvailable()
    {
    }
}
