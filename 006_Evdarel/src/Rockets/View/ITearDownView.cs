/*
 * Lets a view tear itself down on request.
 */
namespace Evdarel.Rockets.View
{
    public interface ITearDownView
    {
        void TearDown();
    }
}
