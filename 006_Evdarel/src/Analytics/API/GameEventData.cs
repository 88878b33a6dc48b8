namespace Evdarel.Analytics.API
{
    /// <summary>
    /// Match details sent along with an event.
    /// </summary>
    public readonly struct GameEventData
    {
        public readonly int SuperpowerId;

        public GameEventData(int superpowerId)
        {
            SuperpowerId = superpowerId;
        }
    }
}
