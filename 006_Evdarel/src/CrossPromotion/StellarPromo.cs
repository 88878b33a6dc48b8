/*
 * Decides whether to show the promo with a counter kept in PlayerPrefs that cycles through
 * RepeatCount values; a stored block flag overrides the counter.
 */
using System;
using UnityEngine;

namespace Evdarel.CrossPromotion
{
    public sealed class StellarPromo : IStellarPromo
    {
        private const string STELLAR_PROMO_COUNT = "Stellar Promo";
        private const string STELLAR_PROMO_BLOCK = "Stellar Block";
        
        private readonly Settings _settings;
        
        public bool Block 
        {
            // The getter is private, so callers can set the flag but only ShouldShowStellarPromo
            // reads it.
            private get => PlayerPrefs.GetInt(STELLAR_PROMO_BLOCK, 0) != 0;
            set => PlayerPrefs.SetInt(STELLAR_PROMO_BLOCK, value ? 1 : 0);
        }

        public StellarPromo(Settings settings)
        {
            _settings = settings;
        }

        public bool ShouldShowStellarPromo()
        {
            if (Block)
                return false;

            // Example with RepeatCount 3 and FirstTimeShow true: successive calls read 0 (shown),
            // 1, 2, 0 (shown). With FirstTimeShow false the first read is 1, so the first show is
            // on the third call.
            var counter = PlayerPrefs.GetInt(STELLAR_PROMO_COUNT, _settings.FirstTimeShow ? 0 : 1);
            // The counter advances on every call that is not blocked, including calls that return
            // true.
            PlayerPrefs.SetInt(STELLAR_PROMO_COUNT, (counter + 1) % _settings.RepeatCount);
            
            return counter == 0;
        }

        [Serializable]
        public struct Settings
        {
            public int RepeatCount;
            public bool FirstTimeShow;
        }
    }
}
