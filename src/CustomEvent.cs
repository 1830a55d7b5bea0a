using UnityEngine;
using System;

#region CUSTOM EVENTS

/// <summary>
/// Events derive from this. Listeners register per subclass through AddListener&lt;T&gt;.
/// </summary>
[Serializable]
public class CustomEvent {

	//all events goes here (base class is empty on purpose)

	public CustomEvent() {}
}

//internet speed check is done
public class CheckInternetSpeedDoneEvent : CustomEvent {
	public AppManager.InternetSpeedQuality SpeedQuality;

	public CheckInternetSpeedDoneEvent(AppManager.InternetSpeedQuality speedQuality) {
		SpeedQuality = speedQuality;
	}
}

//device quality level was set
public class QualityChangedEvent : CustomEvent {
	public int Quality;

	public QualityChangedEvent(int quality) {
		Quality = quality;
	}
}

//a video is to be played
public class VideoPlayEvent : CustomEvent {
	public VideoItem Video;

	public VideoPlayEvent(VideoItem video) {
		Video = video;
	}
}

//the video has ended
public class VideoCompleteEvent : CustomEvent {
}

//a viewpoint of the panel was clicked
public class ViewPointClickEvent : CustomEvent {
	public int Index;

	public ViewPointClickEvent(int index) {
		Index = index;
	}
}

//moving to a viewpoint
public class ViewPointMoveEvent : CustomEvent {
	public ViewPoint ViewPoint;

	public ViewPointMoveEvent(ViewPoint viewPoint) {
		ViewPoint = viewPoint;
	}
}

//a city point marker was clicked
public class CityPointMarkerClickEvent : CustomEvent {
	public CityPointMarker Marker;

	public CityPointMarkerClickEvent(CityPointMarker marker) {
		Marker = marker;
	}
}

//the city point is changing
public class CityPointChangeEvent : CustomEvent {
}

//a screenshot is to be taken
public class TakeScreenshotEvent : CustomEvent {
}

//the screenshot was taken
public class TakeScreenshotCompleteEvent : CustomEvent {
	public Texture2D Screenshot;

	public TakeScreenshotCompleteEvent(Texture2D screenshot) {
		Screenshot = screenshot;
	}
}

//a map point button was clicked
public class MapPointClickEvent : CustomEvent {
	public MapPointButton Button;

	public MapPointClickEvent(MapPointButton button) {
		Button = button;
	}
}

//an info marker was clicked
public class InfoMarkerClickEvent : CustomEvent {
	public InfoMarker Marker;

	public InfoMarkerClickEvent(InfoMarker marker) {
		Marker = marker;
	}
}

//a video marker was clicked
public class VideoMarkerClickEvent : CustomEvent {
	public VideoMarker Marker;

	public VideoMarkerClickEvent(VideoMarker marker) {
		Marker = marker;
	}
}

//the json data was loaded
public class InfoLoadedEvent : CustomEvent {
}

//the info popup is to be shown
public class ShowInfoPopupEvent : CustomEvent {
	public InfoMarker Marker;
	public InfoItem Info;
	public VideoItem Video;

	public ShowInfoPopupEvent(InfoMarker marker, InfoItem info, VideoItem video) {
		Marker = marker;
		Info = info;
		Video = video;
	}
}

#endregion
