/*
 * Fades a CanvasGroup's alpha with iTween. Start schedules FadeIn after DelayTime, or FadeOut if
 * only fade-out is set. A completed fade-in holds for ShowTime and then fades out.
 */
using UnityEngine;

public class Fade : MonoBehaviour 
{
    public CanvasGroup CanvasGrpRef;

    public float DelayTime = 1f;

    public float FadeTime = 0.5f;
    public float ShowTime = 2f;

    public bool FadeInOnStart = true;
    public bool FadeOutOnStart = true;

	void Start () 
    {
        if (FadeInOnStart)
        {
            Invoke("FadeIn", DelayTime);
        }

        else if (FadeOutOnStart)
        {
            Invoke("FadeOut", DelayTime);
        }
	}
	
	public void FadeIn()
    {
        // Stopping any running tween first lets the new fade start from the current alpha without
        // competing with an earlier tween.
        iTween.Stop(gameObject);
        iTween.ValueTo(gameObject, iTween.Hash("from", CanvasGrpRef.alpha, "to", 1, "time", FadeTime, "onupdate", "OnChangeFade", "oncomplete", "OnFadeInComplete"));
        
    }

    public void FadeOut()
    {
        iTween.Stop(gameObject);

        iTween.ValueTo(gameObject, iTween.Hash("from", CanvasGrpRef.alpha, "to", 0, "time", FadeTime, "onupdate", "OnChangeFade", "oncomplete", "OnFadeOutComplete"));
    }

    void OnChangeFade(float fadeValue)
    {
        CanvasGrpRef.alpha = fadeValue;
    }

    void OnFadeInComplete()
    {
        Invoke("FadeOut", ShowTime);
    }

    void OnFadeOutComplete()
    {
    }
}
