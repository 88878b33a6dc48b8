/*
 * Factory interfaces create models from zero to three typed parameters, each with one overload
 * taking an explicit integer id and one without.
 */
namespace Ralvevik.MVRP.Model {
    /// <summary>
    /// The out model and in parameters let a factory of a derived model stand in where a factory of
    /// its base model is expected.
    /// </summary>
    public interface IModelFactory<out TModel> where TModel : IModel {
        TModel Create(int id);
        TModel Create();
    }

    public interface IModelFactory<out TModel, in TParam0> where TModel : IModel {
        TModel Create(int id, TParam0 param0);
        TModel Create(TParam0 param0);
    }

    public interface IModelFactory<out TModel, in TParam0, in TParam1> where TModel : IModel {
        TModel Create(int id, TParam0 param0, TParam1 param1);
        TModel Create(TParam0 param0, TParam1 param1);
    }

    public interface IModelFactory<out TModel, in TParam0, in TParam1, in TParam2> where TModel : IModel {
        TModel Create(int id, TParam0 param0, TParam1 param1, TParam2 param2);
        TModel Create(TParam0 param0, TParam1 param1, TParam2 param2);
    }
}
