using System;
using UnityEngine;
using UnityEngine.UI;

namespace Brasanix
{
    public class UISlider : MonoBehaviour
    {
        [SerializeField] private Text txtName;
        [SerializeField] private Slider slider;
        [SerializeField] private Text txtNumb;
        float minValue;
        float maxValue;
        Action<float> onValueChanged;
        float _curvalue;

        public float value => _curvalue;

        private void Awake()
        {
            // Every change to the slider rewrites the number text, including changes made by Init
            // and SetValue.
            slider.onValueChanged.AddListener(UpdateValue);
        }

        /// <summary>
        /// A new value is kept under the slider's id (its object's name) and handed to the callback.
        /// </summary>
        private void UpdateValue(float val)
        {
            txtNumb.text = "" + val;
            if (val == _curvalue)
                return;
            _curvalue = val;
            PlayerPrefs.SetFloat(name, val);
            onValueChanged?.Invoke(val);
        }

        public void Init(string name, float value, float min, float max, Action<float> onValueChanged)
        {
            this.onValueChanged = onValueChanged;
            // Kept before the slider moves, within the range as the slider keeps it, so that
            // showing the first value writes and calls nothing.
            _curvalue = Mathf.Clamp(value, min, max);
            this.minValue = min;
            this.maxValue = max;
            this.txtName.text = name;
            // The range is set before the value so the slider clamps into the new range. For
            // example, value 5 with range 0 to 1 shows 1.
            this.slider.minValue = min;
            this.slider.maxValue = max;
            this.slider.value = value;
        }

        public void SetValue(float val)
        {
            slider.value = val;
        }
    }
}
