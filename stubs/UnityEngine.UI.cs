// Stand-in for Unity's UI package (UnityEngine.UI): only the members that src/ and the example call.
using UnityEngine;

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		public Sprite sprite;
		public Color32 color;
	}

	public class CanvasScaler : Component
	{
		public Vector2 referenceResolution;
	}
}
