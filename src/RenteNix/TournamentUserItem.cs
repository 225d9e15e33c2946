/*
 * Runs one row of a tournament leaderboard. Refresh writes the position, a shortened name, the
 * score, an optional background sprite, and the player photo that PlayerImages holds for the given
 * ID. If the photo is not ready, or the row is inactive, OnEnable polls for it every 3 s until it
 * appears. CheckActivation shows the row only inside a band of itemsObject's local y and fades it
 * near both edges. The first enable fades the row in, and later enables do not.
 */
using UnityEngine;
using LunaInjections;
using System.Collections;
using SolvoTix;

namespace RenteNix
{
    public class TournamentUserItem : MonoBehaviour
    {
        [Space(10.0f)]
        public TournamentWindow tournamentWindow;
        public Transform itemsObject;

        public AlphaHelper alphaHelper;
        [Space(10.0f)]
        public tk2dTextMesh positionText;
        public tk2dTextMesh nameText;
        public tk2dTextMesh scoreText;
        public tk2dSpriteFromTexture fcbPicture;
        [Space(10.0f)]
        public tk2dSprite backSprite;
        [Space(10.0f)]
        public float checkUpPos;
        /// <summary>
        /// checkUpPos and checkDownPos bound the visible band in itemsObject's local y;
        /// checkAlphaBorder is how far inside each edge the fade reaches.
        /// </summary>
        public float checkDownPos;
        public float checkAlphaBorder = 10.0f;

        /// <summary>
        /// Used only for the first fade-in; OnEnable clears it afterwards.
        /// </summary>
        private AlphaHelper thisAlphaHelper;

        private bool lastActivated = true;

        private PlayerImages playerImages;
        private string wantedFCBImageID;

        /// <summary>
        /// Set by Refresh so that Awake, which runs on first activation, keeps the number instead
        /// of writing the Score label; cleared again on disable.
        /// </summary>
        private bool scoreTextChanged;

        private void Awake()
        {
            Libs.Assert.IsAssigned(positionText);
            Libs.Assert.IsAssigned(scoreText);
            thisAlphaHelper = gameObject.GetComponent<AlphaHelper>();
            if (playerImages == null)
                playerImages = MonoSingleton<PlayerImages>.Instance;
            if (!scoreTextChanged)
                scoreText.text = MonoSingletonPersistent<CTranslation>.Instance.GetText("Tournaments.Score");
        }

        private void OnEnable()
        {
            if (fcbPicture)
            {
                fcbPicture.gameObject.Deactivate();
                if (wantedFCBImageID != null)
                    StartCoroutine(CheckFCBImagePeriodically());
            }
            if (thisAlphaHelper)
            {
                float wantedAlpha = 1.0f;
                if (tournamentWindow)
                    wantedAlpha = tournamentWindow.WantedAlpha;
                thisAlphaHelper.SetAlpha(0.0f);
                // Fades from 0 to the window's WantedAlpha, or to 1 without a window, over 0.6 s.
                thisAlphaHelper.Show(wantedAlpha, null, 0.6f);
                thisAlphaHelper = null;
            }
        }

        private void OnDisable()
        {
            if (fcbPicture)
                fcbPicture.gameObject.Deactivate();
            scoreTextChanged = false;
            StopAllCoroutines();
        }

        /// <summary>
        /// Stops as soon as the photo is shown, or when the row is disabled.
        /// </summary>
        private IEnumerator CheckFCBImagePeriodically()
        {
            if (wantedFCBImageID == null)
                yield break;
            while (true)
            {
                bool suc = CheckFCBPicture(wantedFCBImageID);
                if (suc)
                    yield break;
                yield return new WaitForSeconds(3.0f);
            }
        }

        public void Refresh(string usId, string fcbId, string plName, int pos, int score, string spriteName = null, bool getFCBImageInCoroutine = false)
        {
            scoreTextChanged = true;
            positionText.text = Utils.GetNumber(pos) + ".";
            positionText.Commit();
            if (nameText != null)
            {
                string lineText = plName;
                // A name is cut once 19 (or 14 with a sprite) divided by its length drops below
                // 0.9, that is from 22 characters (or 16). A 25-character name becomes its first
                // 19 characters plus an ellipsis; an empty name is kept.
                int shortener = spriteName == null ? 19 : 14;
                if (((float)shortener / (float)lineText.Length) < 0.9f)
                    lineText = lineText.Substring(0, shortener) + "...";
                nameText.text = lineText;
            }
            if (!string.IsNullOrEmpty(spriteName) && backSprite != null)
            {
                backSprite.SetSprite(spriteName);
                float maxWidth = 60.0f;
                Bounds textBounds = positionText.GetEstimatedMeshBoundsForString(positionText.text);
                float caWidth = textBounds.size.x;
                // Shrinks the position evenly to fit 60 units. Example: a 90-unit-wide text gets
                // scale 0.667; anything narrower is reset to 1.
                if (caWidth > maxWidth)
                {
                    float ch = maxWidth / caWidth;
                    positionText.transform.localScale = new Vector3(ch, ch, 1.0f);
                }
                else
                    positionText.transform.localScale = Vector3.one;
            }
            scoreText.text = Utils.GetNumberWithSign(score);
            // The ID is kept for the next OnEnable, which polls for the photo; getFCBImageInCoroutine
            // leaves the check to that poll. An immediate check does nothing while the row is
            // inactive.
            wantedFCBImageID = fcbId;
            if (!getFCBImageInCoroutine)
                CheckFCBPicture(fcbId);
        }

        /// <summary>
        /// Returns true only once a texture was found and shown. An inactive row or a missing
        /// picture object returns false without changing anything.
        /// </summary>
        private bool CheckFCBPicture(string wantedID)
        {
            if (!gameObject.activeInHierarchy)
                return false;
            if (!fcbPicture)
                return false;
            if (wantedID == null)
            {
                fcbPicture.gameObject.Deactivate();
                return false;
            }
            if (playerImages == null)
                playerImages = MonoSingleton<PlayerImages>.Instance;
            Texture2D texGot = playerImages.GetTexture(wantedID);
            if (texGot)
            {
                fcbPicture.Create(tk2dSpriteCollectionSize.PixelsPerMeter(1.0f), texGot, tk2dBaseSprite.Anchor.MiddleCenter);
                fcbPicture.gameObject.Activate();
                texGot = null;
                return true;
            }
            else
                fcbPicture.gameObject.Deactivate();
            return false;
        }

        /// <summary>
        /// Keeps lastActivated in step, so the next CheckActivation does not toggle the row again.
        /// </summary>
        public void Activate()
        {
            gameObject.SetActive(true);
            lastActivated = true;
        }

        /// <summary>
        /// The alpha rises linearly inside the border, and the top edge is checked first. Example:
        /// checkUpPos 100, checkAlphaBorder 10 and y 95 give alpha 0.5.
        /// </summary>
        public void CheckActivation()
        {
            if (itemsObject == null)
                return;
            var lp = itemsObject.InverseTransformPoint(transform.position);
            var p = lp.y;
            var al = (p <= checkUpPos && p >= checkDownPos);
            if (al != lastActivated)
            {
                gameObject.SetActive(al);
                lastActivated = al;
            }
            if (al)
            {
                float askAlpha = 1.0f;
                float distanceToTop = checkUpPos - p;
                if (distanceToTop <= checkAlphaBorder)
                    askAlpha = distanceToTop / checkAlphaBorder;
                else
                {
                    float distanceToBottom = p - checkDownPos;
                    if (distanceToBottom <= checkAlphaBorder)
                        askAlpha = distanceToBottom / checkAlphaBorder;
                }
                // The fade goes through the assigned alphaHelper, not the component cleared after
                // the first enable.
                alphaHelper.SetAlpha(askAlpha);
            }
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
            thisAlphaHelper = null;
            tournamentWindow = null;
            playerImages = null;
            fcbPicture = null;
        }
    }
}
