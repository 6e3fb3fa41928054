/*
 * Fades the dialogue background in on each enable: the alpha is reset to zero, then raised by
 * unscaled frame time every Update until it reaches 100/255. Unscaled time keeps the fade running
 * even when the time scale is zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace RateMePlugin {
    [RequireComponent(typeof(Image))]
    public class PanelScript : MonoBehaviour {

        private bool animate = false;
        private Image img;
        private GameObject child;
        private float target_alpha = 100f / 255f;
        public float anim_speed = 50f / 1000;

        public void OnEnable() {
            ShowBackground();
        }
        public void Awake() {

            img = GetComponent<Image>();

            Transform t = transform.GetChild(0);
            if(t != null) {
                child = t.gameObject;
            }
            else {
                Debug.LogError("RateMe dialogue: You are missing Dialogue window in Panel");
            }
        }

        private void ShowBackground() {

            SetAlpha(-img.color.a);
            animate = true;
        }

        void Update() {

            if(animate) {
                float dt = Time.unscaledDeltaTime;
                float a = SetAlpha(dt);
                // The exact equality holds because SetAlpha clamps to target_alpha; at 60 fps the
                // fade takes about 0.392 / 0.0167, or roughly 24 frames.
                if(a == target_alpha) animate = false;
            }
        }

        private float SetAlpha(float val) {

            Color col = img.color;
            col.a += val;
            if(col.a >= target_alpha) col.a = target_alpha;

            img.color = col;
            return col.a;
        }
    }
}
