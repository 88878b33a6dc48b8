using System.Collections.Generic;

namespace Evdarel.Bots
{
    public static class BotCollectionExtensions
    {
        /// <summary>
        /// The bot playing the superpower, or null when a human (or nobody) plays it.
        /// </summary>
        public static IBot PickBotBySuperpowerId(this List<IBot> bots, int superpowerId)
        {
            for (var i = 0; i < bots.Count; i++)
            {
                if (bots[i].SuperpowerId == superpowerId)
                {
                    return bots[i];
                }
            }

            return null;
        }
    }
}
