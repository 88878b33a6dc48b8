using System;
using Ralvevik.MVRP.Model;
using UniRx;
using Zenject;

namespace Ralvevik.MVRP.Presenter {
    /// <summary>
    /// Binds a model to its view. BindDataSourceImpl runs once the presenter is fully built (its factory
    /// calls it); the presenter is disposed with its model, Subscriptions first, then DisposeImpl.
    /// </summary>
    public abstract class ReactivePresenter<TModel> : IDisposable where TModel : IModel {
        private readonly TModel _model;
        private bool _bound;
        private bool _disposed;

        protected ReactivePresenter(TModel model) {
            _model = model;
            _model.Disposing += OnModelDisposing;
        }

        protected CompositeDisposable Subscriptions { get; } = new CompositeDisposable();

        public void Dispose() {
            if (_disposed) {
                return;
            }

            _disposed = true;
            _model.Disposing -= OnModelDisposing;
            Subscriptions.Dispose();
            DisposeImpl();
        }

        internal void BindDataSource() {
            if (_bound || _disposed) {
                return;
            }

            _bound = true;
            BindDataSourceImpl(_model);
        }

        protected abstract void BindDataSourceImpl(TModel model);

        protected virtual void DisposeImpl() { }

        private void OnModelDisposing(IModel model) => Dispose();
    }

    public class ReactivePresenterFactory<TModel, TPresenter> : PlaceholderFactory<TModel, TPresenter>
        where TModel : IModel where TPresenter : ReactivePresenter<TModel> {
        public override TPresenter Create(TModel model) {
            var presenter = base.Create(model);
            presenter.BindDataSource();
            return presenter;
        }
    }
}
