// Stand-in for TextMesh Pro: text components and the dropdown.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public string text = "";
        public float fontSize = 36;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public List<OptionData> options = new List<OptionData>();
        int current;

        public int value
        {
            get => current;
            // Clamps as TextMesh Pro does, but no onValueChanged event is raised, unlike the real
            // dropdown.
            set => current = options.Count == 0 ? 0 : Mathf.Clamp(value, 0, options.Count - 1);
        }

        public void ClearOptions()
        {
            options.Clear();
            current = 0;
        }

        public void AddOptions(List<string> texts)
        {
            foreach (string t in texts)
                options.Add(new OptionData(t));
        }
    }
}
