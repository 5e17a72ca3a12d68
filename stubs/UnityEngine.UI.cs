// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): the values the
// game sets and reads; the host types into fields, sets sliders and sends pointer clicks.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class InputField : Behaviour
	{
		public string text = "";
	}

	public class Slider : Behaviour
	{
		public float minValue, maxValue = 1f, value;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}
}

namespace UnityEngine.EventSystems
{
	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public class PointerEventData { }
}
