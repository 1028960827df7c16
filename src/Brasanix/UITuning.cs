/*
 * Builds a panel of sliders from a prefab, one per Config tuning value, with a toggle that shows
 * the panel and buttons that save or reload values. Sliders write their values to PlayerPrefs
 * themselves; Save flushes them and Load pushes stored ones back through each slider.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasanix
{
    public class UITuning : MonoBehaviour
    {
        [SerializeField] private Toggle toggleHide;
        [SerializeField] private Button btnSave;
        [SerializeField] private Button btnLoad;
        [SerializeField] private GameObject TunningPanel;
        [SerializeField] private GameObject prefab;
        [SerializeField] private Transform content;

        private Dictionary<string, UISlider> dictUISlider;
        private List<string> listKey;

        private void Awake()
        {
            toggleHide.onValueChanged.AddListener(OnValueChanged);
            btnSave.onClick.AddListener(Save);
            btnLoad.onClick.AddListener(Load);
        }

        private void Start()
        {
            AddNewTunningOption("DrawSpeed", Config.DrawSpeed, 0, 1, v => Config.DrawSpeed = v);
            AddNewTunningOption("FallbackDistance", Config.FallbackDistance, 0, 1000, v => Config.FallbackDistance = v);
        }

        private void AddNewTunningOption(string id, float value, float min, float max, System.Action<float> onValueChanged)
        {
            if (dictUISlider == null) dictUISlider = new Dictionary<string, UISlider>();
            listKey ??= new List<string>();
            // A repeated id keeps the existing slider and ignores the new arguments.
            var uiTunning = dictUISlider.GetValueOrDefault(id);
            if (uiTunning == null)
            {
                var go = Instantiate(this.prefab, this.content);
                // Must precede Init: the slider stores values in PlayerPrefs under its object's
                // name, the key Load reads.
                go.name = id;
                go.SetActive(true);
                var ui = go.GetComponent<UISlider>();
                dictUISlider.Add(id, ui);
                listKey.Add(id);
                ui.Init(id, value, min, max, onValueChanged);
            }
        }

        private void OnValueChanged(bool isOn)
        {
            TunningPanel.SetActive(isOn);
        }

        private void Save()
        {
            PlayerPrefs.Save();
        }

        private void Load()
        {
            if (listKey == null) return;
            foreach(string key in listKey)
            {
                var ui = dictUISlider[key];
                // A key never stored reads as 0, clamped into the slider's range; a changed value
                // reaches Config through the slider's callback.
                var val = PlayerPrefs.GetFloat(key);
                ui.SetValue(val);
            }
        }
    }
} 
