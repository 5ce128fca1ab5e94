/*
 * Replaces a UI Text's content at Start with its translation, using the text set in the editor as
 * the lookup key.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Utils
{
    public class TranslateLabel : MonoBehaviour
    {
        public Text textToTranslate;

        void Start()
        {
            textToTranslate.text = LangProvider.GetText(textToTranslate.text);
        }
    }
}
