/*
 * While enabled, remembers whether the last clicked star was positive; each enable resets this to
 * false. A click reports the flag through OnRateClicked and, when it is positive, runs the
 * LikeButton on the same object. SceneBuilder makes only stars 4 and 5 positive.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace RateMePlugin {
    public class RateButtonScript : MonoBehaviour, IPointerClickHandler {

        public delegate void Callback(bool positive);
        public static event Callback OnRateClicked;

        private bool positive = false;

        public void OnDisable() {

            StarScript.OnStarClicked -= SetPositive;
        }
        public void OnEnable() {

            positive = false;

            StarScript.OnStarClicked += SetPositive;
        }

        private void SetPositive(bool positive, float x) {

            this.positive = positive;
        }

        public void OnPointerClick(PointerEventData eventData) {

            if(OnRateClicked != null) OnRateClicked(positive);

            if(positive) GetComponent<LikeButton>().Action();
        }
    }
}
