/*
 * Registers a Zenject placeholder factory that builds PropertySerialization from a name, a byte
 * producer and a converter reader, and exposes it under the typed serialization factory interface.
 */
using Ralvevik.MVRP.Model;
using Zenject;

namespace Evdarel.Serialization
{
    public static class DiContainerExtensions
    {
        public static void BindPropertySerializationFactory<TFactory, TProduct>(this DiContainer container) where TFactory: PlaceholderFactory<string, System.Func<byte[]>, System.Action<ByteArrayConverter>, PropertySerialization>, IPropertySerializationFactory<TProduct> where TProduct: IModel
        {
            container.BindFactory<string, System.Func<byte[]>, System.Action<ByteArrayConverter>, PropertySerialization, TFactory>();
            // FromResolve hands out the factory bound on the line above instead of making a second
            // one.
            container.Bind<IPropertySerializationFactory<TProduct>>().To<TFactory>().FromResolve();
        }
    }
}
