/*
 * Reactive presenter for SessionModel that only passes the model to its base.
 */
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Presenter;
using JetBrains.Annotations;

namespace Evdarel.Session
{
    [UsedImplicitly]
    public class SessionReactivePresenter : ReactivePresenter<SessionModel>
    {
        public SessionReactivePresenter(SessionModel model) : base(model)
        {
            
        }


        /// <summary>
        /// Empty, so this presenter binds none of the session's properties.
        /// </summary>
        protected override void BindDataSourceImpl(SessionModel model)
        {
            
        }
    }
}
