/*
 * At Start, sets this GameObject active or inactive by the first setting whose Platform matches
 * the running platform; with no match it is left as it is.
 */
using UnityEngine;
[System.Serializable]
public class PlatformSetting
{
    public RuntimePlatform Platform;
    public bool IsEnabled;
}

public class PlatformEnabled : MonoBehaviour 
{
    public PlatformSetting[] Settings;

	void Start () 
    {
        for (int cnt = 0; cnt < Settings.Length; cnt++)
        {
            if (Application.platform == Settings[cnt].Platform)
            {
                gameObject.SetActive(Settings[cnt].IsEnabled);
                break;
            }
        }
    }
}
