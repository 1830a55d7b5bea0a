/*
 * Plain data holders with public fields and no methods. InterfaceResults groups interface texts,
 * credits and info dots. VideoResults groups categories and videos. Each video lists its media
 * entries. ShowInfoPopupEvent and VideoPlayEvent carry InfoItem and VideoItem instances.
 */
using UnityEngine;

#region JSON CLASSES

//interface classes

public class InterfaceResults {
    public GuiItem[] gui;

    public GuiCredits[] credits;

    public GuiItem[] titles;

    public GuiItem[] viewpoints;

    public GuiItem[] labels;

    public InfoItem[] infoDots;
}

public class GuiCredits {
    public string groupname;

    public GuiCreditsName[] team;
}

public class GuiCreditsName {
    public string name;

    public string title;
}

public class GuiItem {
    public string id;

    public string text;
}

public class InfoItem {
    public string id;

    public string image;

    public string title;

    public string text;

    /// <summary>
    /// videoId is a string here, while VideoItem.videoID is an int.
    /// </summary>
    public string videoId;

    public string audioResource;
}

//video results classes

public class VideoResults {
    public string lastModifiedDate;

    public CategoryItem[] categories;

    public VideoItem[] videos;
}

public class CategoryItem {
    public int id;

    public string name;

    public int displayOrder;
}

public class VideoItem {
    public int videoID;

    public int displayOrder;

    public string title;

    public string thumbnailURL;

    public string videoStillURL;

    public int videoDuration;

    public string summary;

    /// <summary>
    /// One video can hold several media entries, each with its own type, url and size.
    /// </summary>
    public MediaItem[] media;
}

public class MediaItem {
    public string type;

    public string url;

    public int size;
}

#endregion
