/*
 * Controls a rate-this-game dialogue as a persistent singleton: the first instance survives scene
 * loads and later copies destroy themselves. It counts closes, negative ratings and positive
 * ratings from the static button events and stores each count in PlayerPrefs. A non-forced show
 * request opens the panel only if those counts are under their limits, a one-minute gap has passed
 * and the network is reachable. Showing plays a language-matched voice clip; hiding stops it,
 * enables promoCanvas and loads nextScene once if one is set.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace RateMePlugin {
    [RequireComponent(typeof(AudioSource))]
    public class RateMeModule : MonoBehaviour {
        
        public delegate void Callback(bool visible);
        public static event Callback OnDialogueShown;

        public bool activeInHierarchy;
		public GameObject promoCanvas;
		
        public static RateMeModule Instance = null;

        private int closed_val = 0;
        private int negative_val = 0;
        private int positive_val = 0;
        private GameObject panel = null;

        private string closed_var = "RateMeModule:closed";
        private string negative_var = "RateMeModule:negative";
        private string positive_var = "RateMeModule:positive";

        private int negative_limit = 2;
        private int closed_limit = 5;

        /// <summary>
        /// Starts one interval in the past, so a show request at t = 0 already passes the gap
        /// check, since 0 - (-60) = 60 &gt;= 60.
        /// </summary>
        private float last_time = -time_interval;
        private const bool use_time_scale = false;
        private const float time_interval = 60f;

        public AudioClip snd_en, snd_fr, snd_pt, snd_ru, snd_sp;
        private AudioSource src;

        private string txt_en = "If you like to play with me, please rate me 5 Stars!";
        private string txt_fr = "Si vous aimez jouer avec moi, se il vous plaît noter m'a 5 étoiles!";
        private string txt_pt = "Se você gosta de jogar comigo, por favor classifique-me com 5 estrelas!";
        private string txt_ru = "Если тебе понравилось со мной играть, пожалуйста поставь мне 5 звездочек!";
        private string txt_sp = "Si te gusta jugar conmigo, por favor puntúame con 5 Estrellas!";

        /// <summary>
        /// Built in Awake, after the inspector has assigned the clips, mapping each supported
        /// language to its prompt and clip.
        /// </summary>
        private Dictionary<Languages.Language, LocalisedData> localised_data;

        public bool Visible = false;
		
		public string nextScene;

        public struct LocalisedData {
            public string txt;
            public AudioClip audio;

            public LocalisedData(AudioClip a, string t) {
                this.audio = a;
                this.txt = t;
            }
        }

        private void InitialiseLocalisedData() {

            this.localised_data = new Dictionary<Languages.Language, LocalisedData>() {
                {Languages.Language.English, new LocalisedData(snd_en, txt_en)},
                {Languages.Language.French, new LocalisedData(snd_fr, txt_fr)},
                {Languages.Language.Portuguese, new LocalisedData(snd_pt, txt_pt)},
                {Languages.Language.Russian, new LocalisedData(snd_ru, txt_ru)},
                {Languages.Language.Spanish, new LocalisedData(snd_sp, txt_sp)}
            };
        }

        public void Awake() {

            if(Instance == null) {
                Instance = this;
                // The first child is the panel that ShowDialogue toggles.
                panel = transform.GetChild(0).gameObject;
                src = GetComponent<AudioSource>();
                DontDestroyOnLoad(gameObject);

                GetVariables();
                InitialiseLocalisedData();
            }
            else {
                Debug.LogWarning("RateMeModule: you have multiple instances of module in your scene");
                Destroy(gameObject);
            }
        }

        private Languages.Language GetLang() {

            var lang = Languages.GetLanguage();
            // Unlisted languages fall back to English, so the dictionary lookups below never miss.
            if(!localised_data.ContainsKey(lang)) lang = Languages.Language.English;
            return lang;
        }

        public string GetLocalisedText() {

            return localised_data[GetLang()].txt;
        }

        public AudioClip GetLocalisedAudio() {

            return localised_data[GetLang()].audio;
        }

        private void GetVariables() {

            this.closed_val = this.GetVal(closed_var);
            this.negative_val = this.GetVal(negative_var);
            this.positive_val = this.GetVal(positive_var);
        }

        private int GetVal(string var) {

            // Missing keys read as 0, so a fresh install starts with all counters at zero.
            return PlayerPrefs.GetInt(var, 0);
        }
        private void SetVal(string var, int val) {

            PlayerPrefs.SetInt(var, val);
            PlayerPrefs.Save();
        }

        public void OnDisable() {

            // Removing a newly built delegate works because delegates compare by target and
            // method, so this undoes the matching subscription made in OnEnable.
            RateButtonScript.OnRateClicked -= new RateButtonScript.Callback(OnRateClicked);
            CloseButton.OnClose -= new CloseButton.Callback(OnClosed);
        }

        public void OnEnable() {

            RateButtonScript.OnRateClicked += new RateButtonScript.Callback(OnRateClicked);
            CloseButton.OnClose += new CloseButton.Callback(OnClosed);
        }

        /// <summary>
        /// Only counts the close; CloseButton itself hides the dialogue.
        /// </summary>
        private void OnClosed() {

            this.closed_val++;
            this.SetVal(closed_var, closed_val);
        }

        private void OnRateClicked(bool positive) {

            if(positive) {
                this.positive_val++;
                this.SetVal(positive_var, positive_val);
            }
            else {
                this.negative_val++;
                this.SetVal(negative_var, negative_val);
            }

            // Either rating hides the dialogue, which also stops the audio and may load nextScene.
            ShowDialogue(false);
        }

        public void ShowDialogueImmediate() {

            ShowDialogue(true, true);
        }

        /// <summary>
        /// Hiding always proceeds, as does a show with immediate set; other shows go through
        /// CanShow. OnDialogueShown fires before the panel changes. Returns true only when the
        /// panel was actually shown.
        /// </summary>
        public bool ShowDialogue(bool show, bool immediate = false) {

            bool shown = false;

            float t = Time.time;

            if(!show || immediate || CanShow(t)) {

                if(OnDialogueShown != null) OnDialogueShown(show);
                this.panel.SetActive(show);

                if(show) {

                    this.Visible = true;

                    // Records the show time, so the next non-forced show needs another 60 seconds.
                    this.last_time = t;
                    AudioController.PlayStream(src, GetLocalisedAudio());

                    shown = true;
                }
                else {

                    this.Visible = false;

                    AudioController.StopStream(src);
                    
					promoCanvas.SetActive(true);
                    if(!string.IsNullOrEmpty(nextScene)) {
                        SceneManager.LoadScene(nextScene);
                        // Cleared after loading so a later hide does not load the scene again.
                        nextScene = null;
                    }
                }
            }

            return shown;
        }

        private bool CanShow(float t) {

            // Example: with 5 closes stored, closed_val < 5 fails and the dialogue opens again
            // only when forced; one positive rating or two negative ones have the same effect.
            return IsOnline() //Check online or not
                && t - last_time >= time_interval //Check time interval
                && positive_val < 1 //Only once for positive
                && negative_val < negative_limit //Until limit is reached
                && closed_val < closed_limit; //Until limit is reached
        }

        private bool IsOnline() {

            // Any other reachability value counts as offline.
            return Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork
                || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
        }
    }
}
