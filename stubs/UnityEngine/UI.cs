//stand-in for the Unity engine's UI components: plain values that the host sets and shows
namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public float fillAmount = 1;
		public Color color = Color.white;
	}

	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Button : Behaviour
	{
	}

	public class Toggle : Behaviour
	{
		public bool isOn = true;
	}
}
