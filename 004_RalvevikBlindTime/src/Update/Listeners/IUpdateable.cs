/*
 * Receives a per-frame delta and names the priority list it joins.
 */
namespace Ralvevik.BlindTime.Update.Listeners {
    public interface IUpdateable {
        void OnUpdate(float deltaTime);

        int UpdatePriority { get; }
    }
}
