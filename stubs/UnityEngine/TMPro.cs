// Stand-in for the TextMeshPro (TMPro) and RTLTMPro packages: the text and input components
// the project's scripts use, with only the members they call.
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; } = string.Empty;
    }

    public class TMP_InputField : MonoBehaviour
    {
        private string value = string.Empty;
        public bool interactable = true;
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();

        /// <summary>
        /// Null is kept as an empty text; a change fires onValueChanged.
        /// </summary>
        public string text
        {
            get => value;
            set
            {
                var newValue = value ?? string.Empty;
                if (newValue == this.value)
                {
                    return;
                }
                this.value = newValue;
                onValueChanged.Invoke(newValue);
            }
        }
    }
}

namespace RTLTMPro
{
    public class RTLTextMeshPro : TMPro.TextMeshProUGUI
    {
    }
}
