/*
 * Window controller with no members of its own; its behaviour comes from WindowController.
 */
using Evdarel.UiSystem.Window;

namespace Evdarel.UiImplementation.Windows
{
    public class PlaceholderWindow: WindowController
    {
       
    }
}
