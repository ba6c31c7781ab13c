/*
 * Shows a native browser through calls on the current Unity Android activity. CreateControls adds
 * a receiver component whose events report that the browser was shown or that the user went back.
 * When it is shown, the browser is resized and navigated to the URL. Rect changes resize it, and
 * Clean hides it one frame later. In the editor no activity is fetched, so the null-guarded calls
 * are skipped.
 */
using UnityEngine;

public class NativeBrowerControl : DynamicControl 
{
    private AndroidJavaObject _activity;

    private readonly string _url;

    private bool _doBrowserBack = true;

    public bool CanGoBack { get; set; }
    public NativeBrowerControl(string url)
        : base("Common/NativeBrowerControl")
    {
        // Appends an "nc" parameter carrying the current millisecond (0–999) so successive loads
        // use differing URLs.
        _url = URLHelper.AppendParameter(url, "nc" , System.DateTime.Now.Millisecond.ToString());
    }

    protected override void CreateControls()
    {
        base.CreateControls();
        Debug.LogWarning(_url);

        IsFlexibleWidth = IsFlexibleHeight = true;

        var receiver = UIWidget.gameObject.AddComponent<NativeBrowserEventReceiver>();
        receiver.BrowserShowed += BrowserShowedHandler;
        receiver.BrowserBack += BrowserBackHandler;

        // In the editor this is null, so _activity stays null.
        var unityPlayer = !Application.isEditor ? new AndroidJavaClass("com.unity3d.player.UnityPlayer") : null;
        
        if (unityPlayer == null)
            return;
        
        _activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
       
        _activity.Call("showBrowser");
    }

    public override void Clean()
    {
        base.Clean();
        if (_activity == null)
            return;

        // Copying the reference and clearing the field makes later Back and resize calls do
        // nothing, while the deferred hide still reaches the activity.
        var activity = _activity;
        _activity = null;
        Helper.Wait1Frame(()=>
        {
            activity.Call("hideBrowser");
        });
    }

    protected override void RectChanged()
    {
        base.RectChanged();
        ResizeBrowser();
    }

    private void ResizeBrowser()
    {
        // The widget size is scaled by PanelManager.Instance.Scale, so 300 at scale 2.0 becomes
        // 600.
        int width = Mathf.RoundToInt(UIWidget.width * PanelManager.Instance.Scale);
        int height = Mathf.RoundToInt(UIWidget.height * PanelManager.Instance.Scale);
        
        if (_activity == null)
            return;

        _activity.Call("resizeBrowser", width, height);
    }

    private void BrowserShowedHandler()
    {
        ResizeBrowser();
        _activity.Call("navigateBrowser", _url);
    }

    private void BrowserBackHandler()
    {
        // From here on every Back() call returns false.
        _doBrowserBack = false;
        PanelManager.Back();
    }

    /// <summary>
    /// Returns true only when a go-back call was sent to the activity.
    /// </summary>
    public bool Back()
    {
        if (!_doBrowserBack || _activity == null)
            return false;

        _activity.Call("goBrowserBack");
        return true;
    }

    /// <summary>
    /// Both handlers ignore their string argument and only raise the matching event.
    /// </summary>
    private class NativeBrowserEventReceiver : MonoBehaviour
	{
        public event EmptyHandler BrowserShowed;
        public event EmptyHandler BrowserBack;

        void BrowserShowedEvent(string data)
        {
            if (BrowserShowed != null)
                BrowserShowed();
        }

        void GoBrowserBackEvent(string data)
        {
            if (BrowserBack!= null)
                BrowserBack();
        }
	}
}
