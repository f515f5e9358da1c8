// Stand-in of the Unity engine, not the engine itself: immediate-mode GUI. Nothing is drawn; each
// call is recorded for the frame, and a button returns true once for a press that the host queued.
namespace UnityEngine {

	public static class GUI {
		public static Matrix4x4 matrix;

		public static void DrawTexture(Rect position, Texture2D image) {
			Engine.screen.Add("texture " + image?.name);
		}

		public static void Label(Rect position, string text, GUIStyle style) {
			Engine.screen.Add("label " + text);
		}

		/// <summary>True for the host's press of the n-th button drawn with this style in the frame.</summary>
		public static bool Button(Rect position, string text, GUIStyle style) {
			return Engine.press(style);
		}
	}

	public class GUIStyle {
		public string name = "";
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState focused = new GUIStyleState();
	}

	public class GUIStyleState {
	}

	public class GUISkin : Object {
		public GUIStyle[] customStyles;
	}

	/// <summary>A blank placeholder: only its name.</summary>
	public class Texture2D : Object {

		public Texture2D(int width, int height) {
		}
	}
}
