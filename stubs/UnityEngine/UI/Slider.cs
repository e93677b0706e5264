// Stands in for UnityEngine.UI.Slider: a value kept between 0 and maxValue.
namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        float max = 1f;
        float current = 0f;

        public float maxValue
        {
            get { return max; }
            set { max = value; this.value = current; }
        }

        public float value
        {
            get { return current; }
            set { current = value < 0f ? 0f : value > max ? max : value; }
        }
    }
}
