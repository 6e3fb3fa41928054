/*
 * On each enable, fills the attached Text with RateMeModule's prompt in the current language.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RateMePlugin {
    [RequireComponent(typeof(Text))]
    public class TextScript : MonoBehaviour {

        private Text txt;

        public void Awake() {
            txt = GetComponent<Text>();
        }

        public void OnEnable() {

            txt.text = RateMeModule.Instance.GetLocalisedText();
        }
    }
}
