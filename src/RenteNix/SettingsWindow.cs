/*
 * Builds the settings window: on start it finds the home controller by tag and shows the
 * debug-only text and buttons only when the debug config is on. It writes a version label and
 * creates one clickable flag for each supported language under the languages object. Clicking a
 * flag switches the translation, stores the choice under "Language" and moves the single visible
 * highlight to that flag. The privacy-policy handler is attached on enable and detached on
 * disable, so it is bound only while the window is active.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using SolvoTix;

namespace RenteNix {
    public class SettingsWindow : Window {

        [Space(10)]
        public tk2dTextMesh debugText;
        public GameObject resetButton;
        public GameObject fcbShareButton;
        public GameObject fcbInviteButton;
        public GameObject testButton;
        public tk2dUIItem privacyPolicy;
        public GameObject languages;
        public tk2dSpriteCollectionData homeCollectionData;
        [Space(10)]
        public GameObject rateGroup;
        [Space(10)]
        public GameObject fcbGroup;
        [Space(10)]
        public tk2dTextMesh versionText;

        private HomeController hc;
        private List<GameObject> languageHighlights = new List<GameObject>();

        void Start() {
            GameObject sgoHome = GameObject.FindGameObjectWithTag("homeController");
            if (sgoHome) {
                hc = sgoHome.GetComponent<HomeController>();
            }
            Libs.Assert.IsAssigned(hc);

            Libs.Assert.IsAssigned(debugText);
            // The debug text and the test, reset, share and invite buttons are shown only when
            // debug mode is on.
            debugText.SetActive(ConfigDebug.Asset.debugMode);

            Libs.Assert.IsAssigned(testButton);
            testButton.SetActive(ConfigDebug.Asset.debugMode);
            Libs.Assert.IsAssigned(resetButton);
            resetButton.SetActive(ConfigDebug.Asset.debugMode);
            Libs.Assert.IsAssigned(fcbShareButton);
            fcbShareButton.SetActive(ConfigDebug.Asset.debugMode);
            Libs.Assert.IsAssigned(fcbInviteButton);
            fcbInviteButton.SetActive(ConfigDebug.Asset.debugMode);

            Libs.Assert.IsAssigned(rateGroup);
            Libs.Assert.IsAssigned(fcbGroup);
            Libs.Assert.IsAssigned(versionText);

            // The label is the bundle version, then the last character of the lowercased current
            // logic name, then the build id in brackets: version "1.2" with a logic name ending in
            // "B" reads "1.2b (id)".
            string logicShot = gm.gameLogic.CurentLogic.ToString().ToLower();
            versionText.text = string.Format("{0}{1} ({2})", VersionAssetRSJ.Asset.BundleVersion, logicShot[logicShot.Length - 1], VersionAssetRSJ.Asset.LastBuildId);

            Libs.Assert.IsAssigned(privacyPolicy);
            Libs.Assert.IsAssigned(languages);
            Libs.Assert.IsAssigned(homeCollectionData);
            SetLanguages();
        }

        /// <summary>
        /// Lays the flags out in one row, 120 units apart and centred on the languages object, and
        /// wires each flag to switch the language.
        /// </summary>
        private void SetLanguages() {
            int count = CTranslation.Instance.GetSuppotedLanguages().Count;
            int initX = 0;
            // Both branches give -(count - 1) * 60, and each flag adds 120. Four languages sit at
            // -180, -60, 60 and 180. Three sit at -120, 0 and 120.
            if (count % 2 == 0) {
                initX = (-count * 60) + 60;
            } else {
                initX = -(count - 1) * 60;
            }

            foreach (string lang in CTranslation.Instance.GetSuppotedLanguages()) {
                GameObject go = new GameObject(lang);
                go.transform.parent = languages.transform;
                go.transform.localPosition = Vector3.forward * -0.2f;
                go.transform.localPosition += Vector3.right * initX;
                initX += 120;

                GameObject highlight = new GameObject("highlight");
                highlight.transform.parent = go.transform;
                // The highlight sits 0.1 further along z than its flag.
                highlight.transform.localPosition = Vector3.forward * 0.1f;
                tk2dSprite spriteHightlight = highlight.AddComponent<tk2dSprite>();
                spriteHightlight.SetSprite(homeCollectionData, "flagHighlight");
                spriteHightlight.scale = new Vector3(0.5f, 0.7f, 1f);
                // Only the flag of the current language starts highlighted.
                if (CTranslation.Instance.CurrentLanguage != lang) {
                    highlight.SetActive(false);
                }
                // Every highlight is collected so that a click can hide all the others.
                languageHighlights.Add(highlight);

                tk2dSprite sprite = go.AddComponent<tk2dSprite>();
                sprite.SetSprite(homeCollectionData, lang);

                // The BoxCollider is what lets the tk2dUIItem receive clicks.
                go.AddComponent<BoxCollider>();
                tk2dUIItem uitem = go.AddComponent<tk2dUIItem>();
                // This is a per-iteration copy, so each handler keeps its own language instead of
                // sharing the loop variable.
                string languageToChange = lang;
                uitem.OnClick += () => {
                    CTranslation.Instance.ChangeLanguage(languageToChange);
                    Storage.SetString("Language", languageToChange);
                    // All highlights are hidden first, then this flag's highlight is shown, so
                    // exactly one stays visible.
                    foreach (GameObject gol in languageHighlights) {
                        gol.SetActive(false);
                    }
                    highlight.SetActive(true);
                };
            }
        }

        public override void OnEnable() {
            base.OnEnable();
            //add window events for buttons
            privacyPolicy.OnClick += OpenPrivacyPolicyUrl;
        }

        public override void OnDisable() {
            base.OnDisable();
            privacyPolicy.OnClick -= OpenPrivacyPolicyUrl;
        }

        #region Buttons Actions
        private void OpenStoneHangeUrl() {
            gm.urls.OpenUrl("stonehenge");
        }

        private void OpenPrivacyPolicyUrl() {
            gm.urls.OpenUrl("privacyPolicy");
        }

        private void OpenHelpUrl() {
            gm.urls.OpenUrl("help");
        }

        private void OpenRateUsUrl() {
            gm.OpenRateUs();
        }
        #endregion


        /// <summary>
        /// Drops the home controller reference when the window is destroyed.
        /// </summary>
        public override void OnDestroy() {
            base.OnDestroy();
            hc = null;
        }
    }
}
