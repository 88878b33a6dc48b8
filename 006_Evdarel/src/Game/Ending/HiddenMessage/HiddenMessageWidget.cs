/*
 * Shows a fixed message scrambled letter by letter: each of the 16 letters in _letters is replaced
 * by the symbol at the same index until it is unlocked. The unlock order is a Fisher–Yates shuffle
 * of the indices with a fixed seed, so it repeats between runs. The first N shuffled indices count
 * as unlocked.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;

namespace Evdarel.Game.Ending.HiddenMessage
{
    public sealed class HiddenMessageWidget : MonoBehaviour
    {
        [SerializeField] private GameObject _unlockMessageParent;
        [SerializeField] private TMP_Text _letterText;
        [SerializeField] private TMP_Text _messageText;

        private const string MESSAGE = "a strange game. the only winning move is not to play.";
        private readonly char[] _letters = { 'a', 'e', 'g', 'h', 'i', 'l', 'm', 'n', 'o', 'p', 'r', 's', 't', 'v', 'w', 'y' };
        private readonly char[] _symbols = { '#', '$', '%', '&', '!', '/', '>', '<', '?', '=', '[', ']', '{', '}', '~', '|' };
        private const int SEED = 42069;
        private int[] _decodingOrder;

        private void Awake()
        {
            List<int> decodeOrder = new List<int>(_letters.Length);
            for (int i = 0; i < _letters.Length; i++)
            {
                decodeOrder.Add(i);
            }

            var random = new System.Random(SEED);
            var n = decodeOrder.Count;
            for (var i = 0; i < n; i++)
            {
                // r is drawn from i to n-1, so each position swaps with itself or a later one.
                var r = i + random.Next(0, n - i); 
                var tmp = decodeOrder[r];
                decodeOrder[r] = decodeOrder[i];
                decodeOrder[i] = tmp;
            }
            _decodingOrder = decodeOrder.ToArray();
        }

        public void ShowLetterUnlocked(int lettersUnlocked)
        {
            _unlockMessageParent.SetActive(true);
            // lettersUnlocked is 1-based: a value of 1 shows the letter at the first shuffled
            // index.
            _letterText.text = _letters[_decodingOrder[lettersUnlocked - 1]].ToString();
            UpdateHiddenMessage(lettersUnlocked);
        }

        public void HideUnlockMessage(int lettersUnlocked)
        {
            _unlockMessageParent.SetActive(false);
            UpdateHiddenMessage(lettersUnlocked);
        }
        
        private void UpdateHiddenMessage(int unlocks)
        {
            if (unlocks >= _letters.Length)
            {
                _messageText.text = MESSAGE;
                return;
            }

            var str = new StringBuilder(MESSAGE);
            // Indices from position unlocks onward stay hidden, so with 0 unlocks all sixteen
            // letters are masked. Symbols are not letters, so a symbol already put in is never
            // replaced again.
            for (int i = unlocks; i < _letters.Length ; i++)
            {
                int j = _decodingOrder[i];
                str.Replace(_letters[j], _symbols[j]);
            }
            _messageText.text = str.ToString();
        }
    }
}
