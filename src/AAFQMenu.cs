/*
 * Shows a splash image from the streaming assets folder in the lower-left corner of the screen for
 * a fixed time after an instance is created. The static constructor starts the image load and
 * fills a table of alpha values, one per second. Setting debugRaycast to true during play calls
 * CreateInstance, which records the start time and builds a single object that survives scene
 * loads. OnGUI then draws a clock label every frame, and the image until that time runs out.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Internal/AAFQMenu")]
public class AAFQMenu : MonoBehaviour {

    //
    // Static variables
    public static AAFQMenu mInstance;

    public static bool mRayDebug = false;
    public static Rect windowRect;
    public static bool XGQIsOk = false;
    public static bool XGQIsShow;
    public static Texture2D Bg3DM;
    public static WWW Bg3DMWww;
    public static GUIStyle Bg3DMsy;
    public static string[] Bg3DMText;
    public static float[] Bg3DMA;
    public static float Bg3DMEndTime;
    public static float Bg3DMStartTime;
    public static bool debugRaycast
    {
        get
        {
            return mRayDebug;
        }
        set
        {
            mRayDebug = value;
            // An instance is only created while playing, and only when the flag is turned on.
            if (value && Application.isPlaying)
            {
                CreateInstance();
            }
        }
    }
    static AAFQMenu()
    {
        Bg3DMWww = new WWW(Application.streamingAssetsPath + "/PRITERO/splash.png");
        Bg3DMsy = new GUIStyle();
        Bg3DMsy.fontSize = 18;
        Bg3DMsy.normal.textColor = Color.white;
        Bg3DMsy.alignment = TextAnchor.MiddleCenter;
        Bg3DMEndTime = 14;
        // 14f.ToString() gives "14", so both tables get 14 entries.
        Bg3DMText = new string[int.Parse(Bg3DMEndTime.ToString())];
        Bg3DMA = new float[int.Parse(Bg3DMEndTime.ToString())];
        // Every second's alpha is 1, so the image draws fully opaque the whole time.
        Bg3DMA[0] = 1; Bg3DMA[1] = 1; Bg3DMA[2] = 1; Bg3DMA[3] = 1;
        Bg3DMA[4] = 1; Bg3DMA[5] = 1; Bg3DMA[6] = 1; Bg3DMA[7] = 1;
        Bg3DMA[8] = 1; Bg3DMA[9] = 1; Bg3DMA[10] = 1; Bg3DMA[11] = 1;
        Bg3DMA[12] = 1; Bg3DMA[13] = 1;
        
    }
    public static void CreateInstance()
    {

        // Later calls do nothing, so the start time is set only on the first creation.
        if (mInstance == null)
        {
            Bg3DMStartTime = Time.realtimeSinceStartup;
            GameObject go = new GameObject("_NGUI FQMenu");
            mInstance = go.AddComponent<AAFQMenu>();
            DontDestroyOnLoad(go);
        }
    }
    public static void LogString(string text)
    {
        Debug.Log(text);
    }
    // Use this for initialization
    public void Start()
    {
       
    }

    // Update is called once per frame
    public void Update()
    {
       
    }
    public void OnGUI()
    {
        DrawTranslator();
    }
    
    //
    // Translator
    public void DrawTranslator()
    {
        GUI.Label(new Rect(0, 0, 100, 30), Time.realtimeSinceStartup.ToString());
        // Nothing is drawn until the download finishes, but the display time still counts from the
        // start time.
        if (Bg3DMWww.isDone)
        {
            if(Time.realtimeSinceStartup <= Bg3DMEndTime + Bg3DMStartTime)
            {
                // Elapsed seconds are truncated to pick the alpha entry, for example 3.7 s picks
                // index 3.
                GUI.color = new Color(1, 1, 1, Bg3DMA[(int)(Time.realtimeSinceStartup - Bg3DMStartTime)]);
                // The image is drawn at its own size, 10 px from the left edge, with its bottom 15
                // px above the screen's bottom.
                GUI.DrawTexture(new Rect(10, Screen.height - Bg3DMWww.texture.height - 15 , Bg3DMWww.texture.width, Bg3DMWww.texture.height), Bg3DMWww.texture, ScaleMode.ScaleToFit, true);
            }
        }
    }
}
