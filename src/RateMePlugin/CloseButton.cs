/*
 * On click, raises the static OnClose event, which RateMeModule uses to count closes, then hides
 * the dialogue through the RateMeModule singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace RateMePlugin {
    public class CloseButton : MonoBehaviour, IPointerClickHandler {

        public delegate void Callback();
        public static event Callback OnClose;

        public void OnPointerClick(PointerEventData eventData) {
            if (OnClose != null) OnClose();

            RateMeModule.Instance.ShowDialogue(false);
        }

        void Start() {

        }

        void Update() {

        }
    }
}
