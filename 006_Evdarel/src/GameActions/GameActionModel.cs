/*
 * Models a timed game action that is either a leaf, whose Progress runs from 0 to 1 and then
 * completes it, or a parent that runs its inner actions one after another. When added to storage,
 * a parent deactivates its inner actions, activates only the current one and mirrors its progress
 * and cancellation through subscriptions. When the mirrored progress reaches 1, the parent
 * completes that child, moves to the next one and takes its type, and it completes itself after
 * the last. Each field is registered for byte serialization, so a restored model resumes at its
 * saved child index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ralvevik.MVRP.Model;
using Evdarel.Serialization;
using JetBrains.Annotations;
using UniRx;
using Zenject;

namespace Evdarel.GameActions
{
    [UsedImplicitly]
    public class GameActionModel : SerializableModel<GameActionModel>, IGameAction
    {
        public const string StatePropertyName = nameof(State);
        public int Owner { get; private set; }
        public float Duration { get; private set; }

        public float SpeedMultiplier
        {
            get => _speedMultiplier.Value;
            set => _speedMultiplier.Value = value;
        }

        public GameActionType Type { get; private set; }

        public GameActionState State
        {
            get => _state.Value;
            // Writes are dropped while the action is inactive, so an inner action that is not
            // current cannot change state.
            set
            {
                if (IsActive)
                {
                    _state.Value = value;
                }
            }
        }

        public bool IsActive
        {
            get => _isActive.Value;
            set => _isActive.Value = value;
        }

        public IList<IGameAction> InnerActions { get; private set; }
        public bool IsChild { get; private set; }

        public float Progress
        {
            get => _progress.Value;
            // Progress only moves while the action is active and Started, so paused, cancelled or
            // completed actions ignore writes. Reaching 1 hands over: for a leaf with no current
            // inner action, ProgressToNextAction raises the index from 0 to 1, finds it past the
            // empty list and marks the action Completed.
            set
            {
                if (State != GameActionState.Started || !IsActive)
                {
                    return;
                }

                _progress.Value = value;

                if (value >= 1f)
                {
                    ProgressToNextAction();
                }
            }
        }

        public bool IsParent => InnerActions != null && InnerActions.Count > 0;

        protected sealed override List<PropertySerialization> SerializationStrategy { get; } =
            new List<PropertySerialization>();

        private readonly DictionaryDisposable<IGameAction, CompositeDisposable> _actionSubscriptions;
        private readonly SingleProperty<GameActionState> _state;
        private readonly SingleProperty<float> _progress;
        private IGameAction _currentAction;
        /// <summary>
        /// _currentIndex is serialized while _currentAction is not; OnAddedToStorage rebuilds the
        /// current action from the index.
        /// </summary>
        private int _currentIndex;
        private readonly SingleProperty<float> _speedMultiplier;
        private readonly SingleProperty<bool> _isActive;

        [Inject]
        public GameActionModel(
            int id,
            int owner,
            float duration,
            GameActionType type,
            IList<IGameAction> actions, bool isChild,
            IPropertySerializationFactory<IGameAction> actionPropSerializationFactory)
            : this(id, owner, duration, type, actions, isChild)
        {
            // IsActive has to be true before State is assigned, since the State setter drops
            // writes on an inactive model.
            SpeedMultiplier = 1f;
            IsActive = true;
            State = GameActionState.Started;

            // An empty list replaces a null one before the serialization entry for InnerActions is
            // created with it.
            if (InnerActions == null)
            {
                InnerActions = new List<IGameAction>();
            }

            _actionSubscriptions = new DictionaryDisposable<IGameAction, CompositeDisposable>();

            // Reads go through the same guarded setters, so a restored State or Progress is
            // dropped while the model is inactive, Progress also while it is not Started, and a
            // restored Progress of 1 or more triggers a hand-over.
            SerializationStrategy.AddRange(new PropertySerialization[]
            {
                new PropertySerialization(nameof(Duration),
                    () => BitConverter.GetBytes(Duration),
                    c => Duration = c.ReadFloat()),
               
                new PropertySerialization(nameof(SpeedMultiplier),
                    () => BitConverter.GetBytes(SpeedMultiplier),
                    c => SpeedMultiplier = c.ReadFloat()),
              
                new PropertySerialization(nameof(Progress),
                    () => BitConverter.GetBytes(Progress),
                    c => Progress = c.ReadFloat()),
              
                new PropertySerialization(nameof(Type),
                    () => BitConverter.GetBytes((int)Type),
                    c => Type = (GameActionType)c.ReadInt()),
              
                new PropertySerialization(nameof(State),
                    () => BitConverter.GetBytes((int)State),
                    c => State = (GameActionState)c.ReadInt()),
               
                new PropertySerialization(nameof(IsChild),
                    () => BitConverter.GetBytes(IsChild),
                    c => IsChild = c.ReadBool()),
               
                actionPropSerializationFactory.Create(nameof(InnerActions),
                    InnerActions),
               
                new PropertySerialization(nameof(_currentIndex),
                    () => BitConverter.GetBytes(_currentIndex),
                    c => _currentIndex = c.ReadInt()),
               
                new PropertySerialization(nameof(IsActive),
                    () => BitConverter.GetBytes(IsActive),
                    c => IsActive = c.ReadBool()),
            });

            Disposing += OnDisposing;
        }

        /// <summary>
        /// Sets only the plain fields and fresh properties; SpeedMultiplier, IsActive and State
        /// keep their defaults unless the injected constructor sets them. RegisterDataStreams is
        /// called last, once every SingleProperty exists.
        /// </summary>
        public GameActionModel(
            int id,
            int owner,
            float duration,
            GameActionType type,
            IList<IGameAction> innerActions,
            bool isChild)
            : base(id)
        {
            Owner = owner;
            Duration = duration;
            _speedMultiplier = new SingleProperty<float>();
            Type = type;
            _progress = new SingleProperty<float>();
            _isActive = new SingleProperty<bool>();
            _state = new SingleProperty<GameActionState>();
            InnerActions = innerActions;
            IsChild = isChild;

            RegisterDataStreams(this);
        }

        private void OnDisposing(IModel _)
        {
            for (var i = 0; i < InnerActions.Count; i++)
            {
                InnerActions[i].Dispose();
            }
        }

        /// <summary>
        /// Types are tested as bit flags: this action is returned when its Type shares any bit with
        /// the requested one, otherwise the first inner action that does, or null when none does.
        /// </summary>
        public IGameAction WhenType(GameActionType type)
        {
            return (Type & type) == 0
                ? InnerActions.FirstOrDefault(action => (action.Type & type) != 0)
                : this;
        }

        /// <summary>
        /// Inner actions are interrupted first, then this one is marked Cancelled. When a child's
        /// cancellation calls this through its subscription, interrupting that child again returns
        /// at once because it is already Cancelled.
        /// </summary>
        public void Interrupt()
        {
            if (State == GameActionState.Cancelled || State == GameActionState.Completed)
            {
                return;
            }

            for (var i = 0; i < InnerActions.Count; i++)
            {
                InnerActions[i].Interrupt();
            }

            State = GameActionState.Cancelled;
        }

        public void OnAddedToStorage()
        {
            if (!IsParent)
            {
                return;
            }

            // Every inner action is switched off so its State and Progress writes are dropped;
            // SetupCurrentAction switches on the current one only.
            for (var i = 0; i < InnerActions.Count; i++)
            {
                InnerActions[i].IsActive = false;
            }

            // A restored model has no current action yet and takes the child at its saved index.
            if (_currentAction == null)
            {
                _currentAction = _currentIndex < InnerActions.Count
                    ? InnerActions[_currentIndex]
                    : (IGameAction)null;
            }

            SetupCurrentAction();

            // Copying the current progress once it is set up lets a restored parent pick up where
            // it stopped; a value of 1 or more advances at once.
            Progress = _currentAction.Progress;
        }

        /// <summary>
        /// Cancelling the current inner action cancels the whole parent, and its progress becomes
        /// the parent's progress from its next change on. The subscriptions are kept per action so
        /// they can be disposed on hand-over.
        /// </summary>
        private void SetupCurrentAction()
        {
            var actionSubscription = new CompositeDisposable();

            _currentAction.GetProperty<GameActionState>(nameof(GameActionModel.State))
                .Where(state => state == GameActionState.Cancelled)
                .Subscribe(_ => Interrupt())
                .AddTo(actionSubscription);

            _currentAction.GetProperty<float>(nameof(GameActionModel.Progress))
                .Skip(1)
                .Subscribe(progress => Progress = progress)
                .AddTo(actionSubscription);

            _actionSubscriptions.Add(_currentAction, actionSubscription);

            // The child is activated only after both subscriptions exist, so every write it
            // accepts from then on reaches the parent.
            _currentAction.IsActive = true;
        }

        /// <summary>
        /// Pausing only affects a Started action and resuming only a Paused one. The current child
        /// is switched first, and while Paused the Progress setter ignores writes, so nothing
        /// advances.
        /// </summary>
        public void Pause(bool isPaused)
        {
            if (isPaused && State == GameActionState.Started)
            {
                if (_currentAction != null)
                {
                    _currentAction.State = GameActionState.Paused;
                }

                State = GameActionState.Paused;
            }

            if (!isPaused && State == GameActionState.Paused)
            {
                if (_currentAction != null)
                {
                    _currentAction.State = GameActionState.Started;
                }

                State = GameActionState.Started;
            }
        }

        private void ProgressToNextAction()
        {
            // The finished child's subscriptions are disposed before it is marked Completed, so
            // the parent stops following it.
            if (_currentAction != null)
            {
                _actionSubscriptions[_currentAction].Dispose();
                _currentAction.State = GameActionState.Completed;
            }

            _currentIndex++;

            // Example with two inner actions: the first reaching 1 moves the index from 0 to 1 and
            // follows the second; the second reaching 1 moves it to 2, past the end, and the
            // parent completes.
            if (_currentIndex >= InnerActions.Count)
            {
                _currentAction = null;
                State = GameActionState.Completed;
                return;
            }

            _currentAction = InnerActions[_currentIndex];
            // The parent takes the next inner action's type, then its progress once it is set up;
            // if that progress is already at 1 or more, this runs again.
            Type = _currentAction.Type;

            SetupCurrentAction();
            Progress = _currentAction.Progress;
        }
    }
}
