/*
 * Lights the rating stars up to the one pressed: each enabled star listens to a shared static
 * event, and a press broadcasts the pressed star's x position. Stars reset to dim whenever they
 * are enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace RateMePlugin {
    [RequireComponent(typeof(Image))]
    public class StarScript : MonoBehaviour, IPointerDownHandler {

        public delegate void Callback(bool positive, float x);
        public static event Callback OnStarClicked;

        public bool positive;

        private Image img;

        public void Awake() {

            img = GetComponent<Image>();
        }

        public void OnDisable() {

            StarScript.OnStarClicked -= CheckIfActive;
        }
        public void OnEnable() {

            SetActive(false);

            StarScript.OnStarClicked += CheckIfActive;
        }

        private void CheckIfActive(bool positive, float x) {

            // Example: with stars at x 10, 20 and 30, pressing the middle one lights the first two
            // and dims the third to 100/255.
            SetActive(x >= transform.position.x);
        }

        private void SetActive(bool active) {

            Color col = img.color;
            col.a = active ? 1f : 100f / 255;
            img.color = col;
        }

        public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData) {

            if(StarScript.OnStarClicked != null) StarScript.OnStarClicked(positive, this.transform.position.x);
        }
    }
}
