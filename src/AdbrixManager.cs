using UnityEngine;

using UnityEngine.UI;

public class AdbrixManager : MonoBehaviour {
    // Use this for initialization
    void Start () {
        #if UNITY_ANDROID
        IgaworksUnityAOS.IgaworksUnityPluginAOS.InitPlugin();
        #endif
    }
    
    // Update is called once per frame
    void Update () {
        
    }
}
