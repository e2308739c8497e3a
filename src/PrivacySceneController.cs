/*
 * Shows the EULA or privacy page, chosen by the static isEULA flag, in a web view fitted to a box
 * collider. Start picks the locale's file name and asks the matching PageUpdater to refresh it. On
 * success the page loads from persistent storage; otherwise the bundled copy is first copied there
 * from streaming assets, and an error page is shown if that copy fails.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class PrivacySceneController : SceneController
{
    public static bool isEULA;

    public BoxCollider webViewBounds;
    public TextLocaliser title;
    public LanvaZa.WebViewFactory webViewFactory;
    
    private string fileName;
    private LanvaZa.WebViewObject webViewObject;

    public override void Awake()
    {
        base.Awake();

        DeviceBackButtonManager.AddActionToStack("scene_back");
    }

    public void Start()
    {
        title.UpdateText(isEULA ? "eula_title" : "privacy_title");
        string locale = LocalisationManager.CurrentLocale;
        fileName = string.Empty;

        if (!locale.Equals("en"))
        {
            // Hyphens become underscores: locale "pt-BR" gives "pt_BR_EULA.html" or
            // "pt_BR_PP.html", while "en" uses "eula.htm" or "pp.htm".
            fileName = isEULA ? locale.Replace("-","_") + "_EULA.html" : locale.Replace("-","_") + "_PP.html";
        }
        else 
        {
            fileName = isEULA ? "eula.htm" : "pp.htm";
        }

        // Needs a PageUpdater in the scene whose pageName equals the chosen file name.
        PageUpdater pageUpdater = FindObjectsOfType<PageUpdater> ().Where((pu) => pu.pageName == fileName).FirstOrDefault();

        pageUpdater.PageUpdatedEvent += OnPageUpdated;
        pageUpdater.UpdatePage();
    }

    public void OnPageUpdated (bool success) {
        if(success) {
            DisplayPage(true);
        }
        else {
            // If the update fails, the bundled page is copied from streaming assets to persistent
            // storage and shown from there; if that fails too, the error page is shown.
            StartCoroutine(CopyStreamingAssetToPersistent(Application.streamingAssetsPath + "/" + fileName, Application.persistentDataPath + "/" + fileName, DisplayPage));
        }
    }

    public void CloseWebView()
    {
        //Use the sceneManager explicitly because this simple screen doesn't inherit from MenuController
        SceneManager.LoadSceneWithLocale(SceneManager.PreviousScene, null, "PupPadLoadingScene");
    }
    
    /// <summary>
    /// Reports through completeCallback: false on a read error or a write exception, and true once
    /// the bytes are written to destPath.
    /// </summary>
    protected IEnumerator CopyStreamingAssetToPersistent(string sourcePath, string destPath, System.Action<bool> completeCallback )
    {
        WWW www = new WWW (sourcePath);
        
        yield return www;

        // A failed read reports false rather than writing an empty page.
        if (!string.IsNullOrEmpty(www.error))
        {
            completeCallback(false);
            yield break;
        }

        try
        {
            System.IO.File.WriteAllBytes (destPath, www.bytes);

            completeCallback(true);
        }
        catch
        {
            completeCallback(false);
        }
    }

    protected void DisplayPage (bool success) {
        if (success) {
            InitWebView ("file://" + Application.persistentDataPath + "/" + fileName);		
        }
        else {
            InitWebView ("file://android_asset/error.htm");
        }
    }

    protected void InitWebView(string pagePath)
    {
        if(webViewFactory != null)
        {
            webViewObject = webViewFactory.CreateWebViewObject();

            if (webViewObject != null)
            {
                // The four values are the pixel distances of the collider's screen rectangle from
                // the left, top, right and bottom screen edges. Screen y counts up from the
                // bottom, so the top value is pixelHeight minus the bounds' top edge: 1920 minus
                // 1700 gives 220.
                webViewObject.SetMargins((int)Camera.main.WorldToScreenPoint(webViewBounds.bounds.min).x, (int)(Camera.main.pixelHeight - Camera.main.WorldToScreenPoint(webViewBounds.bounds.max).y), (int)(Camera.main.pixelWidth - Camera.main.WorldToScreenPoint(webViewBounds.bounds.max).x), (int)Camera.main.WorldToScreenPoint(webViewBounds.bounds.min).y);
                webViewObject.SetVisibility(true);
                webViewObject.LoadURL(pagePath);
            }
        }
    }
    
    protected void OnDestroy()
    {
        // Destroys the web view created in InitWebView along with this scene object.
        if(webViewObject != null)
        {
            webViewObject.Destroy();
        }
    }
}
