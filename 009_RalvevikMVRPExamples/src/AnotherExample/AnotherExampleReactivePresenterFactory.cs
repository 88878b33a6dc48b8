/*
 * Presenter factory type for AnotherExampleModel, bound in AnotherExampleInstallerBase and
 * injected into AnotherExampleStorage.
 */
using JetBrains.Annotations;
 
using Ralvevik.MVRP.Presenter;

namespace Ralvevik.MVRP.Examples.AnotherExample
{
    public sealed class AnotherExampleReactivePresenterFactory : ReactivePresenterFactory<AnotherExampleModel, AnotherExampleReactivePresenter>
    {
    }
}
