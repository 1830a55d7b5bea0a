/*
 * Chooses a video stream for each VideoPlayEvent and tracks whether a video is playing. An
 * internet-speed event maps the measured speed to DefaultVideoStreamQuality, and GetVideoStream
 * picks a MediaItem using that quality. A missing stream, or the app resuming during playback,
 * raises VideoCompleteEvent. Listeners are added in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using FFmpeg.AutoGen;
[System.Serializable]
public class VideoStreamQualitySetting
{
    public AppManager.InternetSpeedQuality InternetSpeedQuality;
    public VideoManager.VideoStreamQuality VideoStreamQuality = VideoManager.VideoStreamQuality._1080p;
}

public class VideoManager : MonoSingleton<VideoManager> 
{
    public enum VideoStreamQuality : int
    {
        _640p, _720p, _1080p
    }

    [HideInInspector]
    public bool IsPlaying;

    /// <summary>
    /// Read in array order; the first entry whose InternetSpeedQuality matches the app's measured
    /// speed sets the default quality.
    /// </summary>
    public VideoStreamQualitySetting[] VideoStreamQualitySettings;
    public VideoStreamQuality DefaultVideoStreamQuality = VideoStreamQuality._1080p;

    private int _TotalStreamQualities;

    void OnEnable()
    {
        // The number of enum names, 3 here, caps how many qualities GetVideoStream steps through.
        _TotalStreamQualities = System.Enum.GetNames(typeof(VideoStreamQuality)).Length;

        EventManager.Instance.AddListener<CheckInternetSpeedDoneEvent>(OnCheckInternetSpeedDoneEvent);
        EventManager.Instance.AddListener<VideoPlayEvent>(OnVideoPlayEvent);
    }
    
    void OnDisable()
    {
        // Handlers are removed only when an EventManager instance is found, since OnDisable also
        // runs when objects are destroyed.
        if (EventManager.Instance != null)
        {
            EventManager.Instance.RemoveListener<CheckInternetSpeedDoneEvent>(OnCheckInternetSpeedDoneEvent);
            EventManager.Instance.RemoveListener<VideoPlayEvent>(OnVideoPlayEvent);
        }

    }
    //-----------------------------------------------
    // VIDEO SHOW
    //-----------------------------------------------
    void OnVideoPlayEvent(VideoPlayEvent evt)
    {
        MediaItem mediaItem = GetVideoStream(evt.Video.media);

        if (mediaItem != null && mediaItem.url.Length > 0)
        {
            EditorDebug.Log("Playing video : " + evt.Video.videoID + " : " + mediaItem.type + " : " + mediaItem.url);
            IsPlaying = true;
        }

        else
        {
            EditorDebug.Log("Could not play video stream : " + evt.Video.videoID);
            OnVideoComplete();
        }
    }

    void OnVideoComplete()
    {
        IsPlaying = false;
        EventManager.Instance.TriggerEvent(new VideoCompleteEvent());
    }

    void OnApplicationPause(bool isPaused)
    {
        // Resuming the app while a video is marked as playing counts as that video having ended.
        if (IsPlaying && !isPaused)
        {
            OnVideoComplete();
        }
    }
    //-----------------------------------------------
    // UTILITIES
    //-----------------------------------------------
    MediaItem GetVideoStream(MediaItem[] mediaItems)
    {
        MediaItem vitem = null;

        int streamCount = 0;

        // Accepts only the next quality in ascending order. With types "640p", "1080p", "720p" and
        // default _1080p, it takes 640p, skips 1080p because it expects 720p, then takes 720p and
        // returns it. The result is null if no item is "640p".
        for (int cnt = 0; cnt < mediaItems.Length; cnt++)
        {
            if (CompareStreamQuality(mediaItems[cnt].type, (VideoStreamQuality)streamCount) == true)
            {
                vitem = mediaItems[cnt];
                streamCount++;

                if (streamCount >= _TotalStreamQualities || CompareStreamQuality(mediaItems[cnt].type, DefaultVideoStreamQuality) == true)
                    break;
            }
        }

        return vitem;
    }

    bool CompareStreamQuality(string mediaItemType, VideoStreamQuality streamQuality)
    {
        // Enum names start with an underscore, so the type "720p" matches _720p.
        return ("_" + mediaItemType == streamQuality.ToString());
    }
    // Internet Quality Check Done Event Handler
    // Once internet speed check has completed we can detect what internet speed the device is at
    void OnCheckInternetSpeedDoneEvent(CheckInternetSpeedDoneEvent evt)
    {
        DetectVideoStreamQuality();
    }

    void DetectVideoStreamQuality()
    {
        for (int cnt = 0; cnt < VideoStreamQualitySettings.Length; cnt++)
        {
            // If no entry matches, the default quality keeps its current value.
            if (VideoStreamQualitySettings[cnt].InternetSpeedQuality == AppManager.Instance.SpeedQuality)
            {
                DefaultVideoStreamQuality = VideoStreamQualitySettings[cnt].VideoStreamQuality;
                EditorDebug.Log("Default video stream quality : " + DefaultVideoStreamQuality);
                break;
            }
        }
    }
}
