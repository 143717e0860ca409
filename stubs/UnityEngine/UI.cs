// Stand-in for Unity's engine (UnityEngine.UI): Graphic, Text, Image, Button, Slider. Nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        [SerializeField] float m_FillAmount = 1f;

        // Kept within 0 to 1.
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    // onClick runs when a person presses the button (the start's `press`), if it is interactable.
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Slider : MonoBehaviour
    {
    }
}
