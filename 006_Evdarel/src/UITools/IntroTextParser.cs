/*
 * Fills the attached TMP text once in Awake: the first localized part is formatted with the
 * current year as its argument, then joined to the second part by a newline.
 */
using System;
using I2.Loc;
using TMPro;
using UnityEngine;

namespace Evdarel.UITools
{
    [RequireComponent(typeof(TMP_Text))]
    public class IntroTextParser : MonoBehaviour
    {
        [SerializeField]
        private LocalizedString _textPart1;

        [SerializeField]
        private LocalizedString _textPart2;

        private void Awake()
        {
            var tmpComponent = GetComponent<TMP_Text>();
            var firstPart = string.Format(_textPart1, DateTime.Now.Year);
            tmpComponent.text = $"{firstPart}\n{_textPart2}";
        }
    }
}
