/*
 * Writes translated text into the tk2dTextMesh on the same object and then adjusts it through
 * Exts.RefreshByTranslationShowModifier. The adjustment uses showModifier and the scale taken in
 * Awake.
 */
using SolvoTix;
using UnityEngine;

namespace RenteNix
{
    public class tk2dTextMeshTranslation : CTextMeshTranslationBase
    {
        private tk2dTextMesh textMesh;
        private Vector3 defaultScale = Vector3.one;

        protected override void Awake()
        {
            base.Awake();
            textMesh = GetComponent<tk2dTextMesh>();
            Libs.Assert.IsAssigned(textMesh);
            // Taken once, so every refresh receives the scale the mesh had at start.
            defaultScale = textMesh.scale;
        }

        protected override void SetText(string text)
        {
            // Null leaves the previous text and scale unchanged.
            if (text == null)
                return;
            textMesh.text = text;
            RefreshByModifier(textMesh);
        }

        private void RefreshByModifier(tk2dTextMesh tm)
        {
            Exts.RefreshByTranslationShowModifier(tm, showModifier, defaultScale);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            textMesh = null;
        }
    }
}
