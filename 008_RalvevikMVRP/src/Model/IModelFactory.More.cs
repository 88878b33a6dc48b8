/*
 * Factory contracts for models with four or five parameters. Each has a Create that takes an
 * explicit id and one that does not.
 */
namespace Ralvevik.MVRP.Model {
    public interface IModelFactory<out TModel, in TParam0, in TParam1, in TParam2, in TParam3> where TModel : IModel {
        TModel Create(int id, TParam0 param0, TParam1 param1, TParam2 param2, TParam3 param3);
        TModel Create(TParam0 param0, TParam1 param1, TParam2 param2, TParam3 param3);
    }

    public interface IModelFactory<out TModel, in TParam0, in TParam1, in TParam2, in TParam3, in TParam4> where TModel : IModel {
        TModel Create(int id, TParam0 param0, TParam1 param1, TParam2 param2, TParam3 param3, TParam4 param4);
        TModel Create(TParam0 param0, TParam1 param1, TParam2 param2, TParam3 param3, TParam4 param4);
    }
}
