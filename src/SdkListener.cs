/*
 * Lazily creates a singleton component on a new GameObject named "SdkListener"; its OnSdkMsg
 * handler ignores every message.
 */
using UnityEngine;

public class SdkListener : MonoBehaviour
{
    public static SdkListener Instance
    {
        get
        {
            // Unity's null check also treats a destroyed instance as null, so a new object
            // replaces it.
            if (_instance == null)
            {
                var obj = new GameObject("SdkListener");
                _instance = obj.AddComponent<SdkListener>();
            }
            return _instance;
        }
    }

    private static SdkListener _instance;

    //all messages has bean dealed by C# callback outside
    private void OnSdkMsg(string msg)
    {
        
    }
}
