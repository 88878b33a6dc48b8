/*
 * Tests a model–view–reactive-presenter library: models made by factories and held in storages,
 * presenters that react to property changes, byte serialization read back through a factory, and a
 * command that runs for one argument. Each test builds its own Zenject container, from the
 * examples' installer or from the note bindings in NoteContainer, so tests share no models or
 * storages. Presenter output is checked through Unity's log, which the constructor subscribes to
 * and Dispose unsubscribes from. The Note types declared below are the smallest full set the
 * serialization round trip needs: an interface, a model, a factory, a presenter with its factory,
 * and a storage.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Ralvevik.BlindUtilities.ConversionUtilities;
using Ralvevik.MVRP.Command;
using Ralvevik.MVRP.Examples.AnotherExample;
using Ralvevik.MVRP.Examples.Example;
using Ralvevik.MVRP.Examples.Example.Generated;
using Ralvevik.MVRP.Model;
using Ralvevik.MVRP.Presenter;
using Ralvevik.MVRP.Serialization;
using Ralvevik.MVRP.Storage;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Mvrp
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test starts with an empty log and drops
    /// its handler when that instance is disposed.
    /// </summary>
    public class MvrpTests : IDisposable
    {
        // Only this test's own thread is logged: other tests may log at the same time.
        private readonly int _thread = Environment.CurrentManagedThreadId;
        /// <summary>
        /// Conditions in arrival order; the tests only ask whether a text is present, not where.
        /// </summary>
        private readonly List<string> _log = new List<string>();

        /// <summary>
        /// The threaded event is used so a message logged from any thread reaches OnLog, where the
        /// thread filter applies.
        /// </summary>
        public MvrpTests() => UnityEngine.Application.logMessageReceivedThreaded += OnLog;

        public void Dispose() => UnityEngine.Application.logMessageReceivedThreaded -= OnLog;

        private void OnLog(string condition, string stackTrace, LogType type)
        {
            if (Environment.CurrentManagedThreadId == _thread)
            {
                _log.Add(condition);
            }
        }

        /// <summary>
        /// A container with the examples' own bindings, installed as a scene context would.
        /// </summary>
        private static DiContainer ExampleContainer()
        {
            // Injecting first gives the installer this container, so InstallBindings binds into
            // the same container the caller resolves from.
            var container = new DiContainer();
            var installer = new GameObject("installer").AddComponent<ExampleInstaller>();
            container.Inject(installer);
            installer.InstallBindings();
            return container;
        }

        [Fact]
        public void AModelFromItsFactoryGetsAnIdItsStorageAndAPresenterThatSeesItsChanges()
        {
            var container = ExampleContainer();
            var storage = container.Resolve<IEntitiesStorage<IExample>>();
            var factory = container.Resolve<IModelFactory<IExample>>();
            var added = new List<IExample>();
            var removed = new List<IExample>();
            // The storage events pass the entity itself, so List.Add serves as the handler, and
            // added should match Entities in order.
            storage.Added += added.Add;
            storage.Removed += removed.Add;

            var first = factory.Create();
            var second = factory.Create();
            Assert.True(first.Id > 0);
            Assert.NotEqual(first.Id, second.Id);
            Assert.Equal(new[] { first, second }, storage.Entities);
            Assert.Equal(storage.Entities, added);
            Assert.Same(second, storage.FirstOrDefault(e => e.Id == second.Id));
            // An explicit id is used as given, and automatic ids continue above it: after
            // Create(40), the next Create() gives 41.
            Assert.Equal(40, factory.Create(40).Id);
            Assert.Equal(41, factory.Create().Id);

            // ExampleReactivePresenter logs the text, and the numbers whenever their count changes.
            first.Text = "mvrp text";
            first.Numbers.Add(7);
            first.Numbers.Add(8);
            Assert.Contains("mvrp text", _log);
            // Each count change logs the whole list with no separator, so adding 7 and then 8 logs
            // "7" and then "78".
            Assert.Contains("78", _log);

            // Assigning a list keeps the collection the presenter watches.
            var numbers = first.GetCollection<int>(nameof(IExample.Numbers));
            // The same collection instance is expected afterwards, and the presenter logs "123",
            // so the watched collection receives the new items.
            first.Numbers = new List<int> { 1, 2, 3 };
            Assert.Same(numbers, first.Numbers);
            Assert.Contains("123", _log);

            // Dispose raises Removed once and takes the model out of the storage, and later
            // changes no longer reach its presenter.
            first.Dispose();
            Assert.Equal(new[] { first }, removed);
            Assert.DoesNotContain(first, storage.Entities);
            first.Text = "after dispose";
            Assert.DoesNotContain("after dispose", _log);
        }

        [Fact]
        public void DisposingAModelDisposesTheModelsItLinksAndEmptiesTheirStorages()
        {
            var container = ExampleContainer();
            var examples = container.Resolve<IEntitiesStorage<IExample>>();
            var singleton = container.Resolve<ISingletonStorage<IAnotherExample>>();
            var factory = container.Resolve<AnotherExampleFactory>();

            // With the singleton storage empty, Create fills it; a second Create while it holds a
            // value throws InvalidOperationException.
            var another = factory.Create("explicit", null, null, 0d);
            Assert.Same(another, singleton.Value);
            Assert.Equal("explicit", another.ExplicitText);
            Assert.Throws<InvalidOperationException>(() => factory.Create("second", null, null, 0d));

            var reference = container.Resolve<IModelFactory<IExample>>().Create();
            another.Reference = reference;
            another.RefList.Add(reference);
            // RefList is the collection registered under the property's name, so adding to RefList
            // adds to that collection.
            Assert.Same(reference, another.GetCollection<IExample>(nameof(IAnotherExample.RefList))[0]);

            // Disposing the model clears the singleton and also disposes the example it links,
            // which leaves its storage, so examples ends up empty.
            another.Dispose();
            Assert.Null(singleton.Value);
            Assert.Empty(examples.Entities);
        }

        [Fact]
        public void ASavedModelReadBackThroughItsFactoryEqualsTheOriginalInAFreshStorage()
        {
            var note = NoteContainer().Resolve<NoteFactory>().Create("Mission");
            note.Count = 12;
            note.Weight = 2.5f;
            note.Done = true;
            note.Place = new Vector3(1, -2, 3.5f);
            note.Marks = new List<int> { 4, 5 };
            // Mask bit 1 selects the second entry of NoteModel's SerializationStrategy, Count, so
            // the patch is exactly the four bytes of 12.
            Assert.Equal(BitConverter.GetBytes(12), note.GetPatchByMask(0b10, null));

            var buffer = new List<byte>();
            var log = new StringBuilder();
            Serializer.Serialize(note, buffer, log);
            var bytes = buffer.ToArray();

            // Read back as a loader does: notifications held until the whole state is in.
            var target = NoteContainer();
            var storage = target.Resolve<NoteStorage>();
            var factory = target.Resolve<ISerializableModelFactory>();
            var added = new List<INote>();
            storage.Added += added.Add;
            Assert.Equal(typeof(INote), factory.ModelType);
            Assert.Equal(typeof(INote), storage.Models.GetType().GenericTypeArguments[0]);

            // Notifications are suppressed before the Add, so Added stays silent until
            // NotifySerializationFinished raises it and calls the factory's
            // NotifyDeserializationFinished.
            storage.SuppressNotifications = true;
            var index = 4;
            // The first four bytes hold the id passed to Create, and reading starts after them at
            // index 4; Create advances index past everything it reads, and the check that follows
            // expects index to equal the buffer length.
            var copy = (INote) factory.Create(BitConverter.ToInt32(bytes, 0), bytes, ref index, log);
            storage.Add(copy);
            Assert.Empty(added);
            storage.NotifySerializationFinished();
            storage.SuppressNotifications = false;

            Assert.Equal(bytes.Length, index);
            Assert.Equal(new[] { copy }, added);
            Assert.Equal(new[] { copy }, target.Resolve<NoteFactory>().Finished);
            // The storage made exactly one presenter for the loaded model, and binding that
            // presenter raised PresenterCount to 1.
            Assert.Equal(1, ((NoteModel) copy).PresenterCount);
            Assert.Equal((note.Id, "Mission", 12, 2.5f, true, note.Place), (copy.Id, copy.Title, copy.Count, copy.Weight, copy.Done, copy.Place));
            Assert.Equal(new[] { 4, 5 }, copy.Marks);
            // Automatic ids continue above a loaded id, so a new note cannot collide with the
            // copy.
            Assert.True(target.Resolve<NoteFactory>().Create("next").Id > copy.Id);
        }

        [Fact]
        public void ACommandRunsOnlyWhenItCanAndTellsItsListenersOfChanges()
        {
            var command = new DoublingCommand();
            ICommand sender = null;
            command.CanExecuteChanged += s => sender = s;

            Assert.False(command.CanExecute(0));
            Assert.True(command.CanExecute(3));
            // CanExecute(0) is false, so Execute(0) adds nothing; Execute(4) records 8.
            command.Execute(0);
            command.Execute(4);
            Assert.Equal(new[] { 8 }, command.Done);

            // The event passes the command itself as the sender.
            command.NotifyCanExecuteChanged();
            Assert.Same(command, sender);
        }

        /// <summary>
        /// Runs only for positive arguments and records twice each argument it runs for.
        /// </summary>
        private sealed class DoublingCommand : Command<int>
        {
            public readonly List<int> Done = new List<int>();

            /// <summary>
            /// CanExecute(3) returns true, so the argument is in Value before this override is
            /// called.
            /// </summary>
            public override bool CanExecute() => Value > 0;

            protected override void ExecuteImpl() => Done.Add(Value * 2);
        }

        /// <summary>
        /// The bindings the note types need: a placeholder factory taking an id and a title, the
        /// same factory exposed as ISerializableModelFactory, a presenter factory, and one storage.
        /// </summary>
        private static DiContainer NoteContainer()
        {
            var container = new DiContainer();
            container.BindFactory<int, string, NoteModel, NoteFactory>();
            // Later resolves of NoteFactory see Finished filled through this interface, so both
            // resolve to one factory.
            container.Bind<ISerializableModelFactory>().To<NoteFactory>().FromResolve();
            container.BindFactory<NoteModel, NotePresenter, NotePresenterFactory>();
            // AsSingle with all its interfaces means the IEntitiesStorage<INote> injected into
            // NoteFactory is the same NoteStorage the test resolves.
            container.BindInterfacesAndSelfTo<NoteStorage>().AsSingle();
            return container;
        }
    }

    public interface INote : ISerializableModel
    {
        string Title { get; set; }
        int Count { get; set; }
        float Weight { get; set; }
        bool Done { get; set; }
        Vector3 Place { get; set; }
        IList<int> Marks { get; set; }
    }

    /// <summary>
    /// Each property is backed by a SingleProperty or a CollectionProperty, and
    /// SerializationStrategy pairs a writer and a reader for each property in a fixed order.
    /// </summary>
    public sealed class NoteModel : SerializableModel<NoteModel>, INote
    {
        private readonly SingleProperty<string> _title;
        private readonly SingleProperty<int> _count = new SingleProperty<int>();
        private readonly SingleProperty<float> _weight = new SingleProperty<float>();
        private readonly SingleProperty<bool> _done = new SingleProperty<bool>();
        private readonly SingleProperty<Vector3> _place = new SingleProperty<Vector3>();
        private CollectionProperty<int> _marks = new CollectionProperty<int>();

        public NoteModel(int id, string title) : base(id)
        {
            // _title is the only backing field seeded from a constructor argument.
            _title = new SingleProperty<string>(title);
            // This list order fixes the byte layout and the mask bits (0b10 selects Count), and
            // each reader must consume exactly what its writer produced.
            SerializationStrategy = new List<PropertySerialization>
            {
                new PropertySerialization(nameof(Title), () => BitConverterExtended.GetBytes(Title), c => Title = c.ReadString()),
                new PropertySerialization(nameof(Count), () => BitConverter.GetBytes(Count), c => Count = c.ReadInt()),
                new PropertySerialization(nameof(Weight), () => BitConverter.GetBytes(Weight), c => Weight = c.ReadFloat()),
                new PropertySerialization(nameof(Done), () => BitConverter.GetBytes(Done), c => Done = c.ReadBool()),
                new PropertySerialization(nameof(Place), () => BitConverterExtended.GetBytes(Place), c => Place = c.ReadVector3()),
                new PropertySerialization(nameof(Marks), () => BitConverterExtended.GetIntArrayBytes(Marks), c =>
                {
                    var marks = new List<int>();
                    // Marks are read as a count followed by that many ints: for {4, 5}, the reader
                    // reads 2, then 4 and 5.
                    for (var count = c.ReadInt(); count > 0; count--)
                    {
                        marks.Add(c.ReadInt());
                    }

                    Marks = marks;
                }),
                PropertySerialization.LinkToCloneSource
            };
            RegisterDataStreams(this);
        }

        /// <summary>
        /// Counted by NotePresenter when it binds; it is not in the serialization strategy, so a
        /// read copy starts at zero.
        /// </summary>
        public int PresenterCount { get; set; }

        public string Title { get => _title.Value; set => _title.Value = value; }
        public int Count { get => _count.Value; set => _count.Value = value; }
        public float Weight { get => _weight.Value; set => _weight.Value = value; }
        public bool Done { get => _done.Value; set => _done.Value = value; }
        public Vector3 Place { get => _place.Value; set => _place.Value = value; }
        /// <summary>
        /// The setter builds a new CollectionProperty from the current collection and the new
        /// values; the Marks reader also goes through this setter.
        /// </summary>
        public IList<int> Marks { get => _marks.Collection; set => _marks = new CollectionProperty<int>(_marks.Collection, value); }

        /// <summary>
        /// Get-only, so it is set once in the constructor, before RegisterDataStreams runs.
        /// </summary>
        protected override List<PropertySerialization> SerializationStrategy { get; }
    }

    /// <summary>
    /// The string argument is the title; the storage passed to the base is the one a created note
    /// is added to.
    /// </summary>
    public sealed class NoteFactory : SerializableModelFactory<INote, NoteModel, string>
    {
        public readonly List<INote> Finished = new List<INote>();

        public NoteFactory(IEntitiesStorage<INote> storage) : base(storage)
        {
        }

        /// <summary>
        /// Records each model whose load has finished, so the test can check that the storage
        /// forwarded the notification.
        /// </summary>
        public override void NotifyDeserializationFinished(INote model) => Finished.Add(model);
    }

    public sealed class NotePresenter : ReactivePresenter<NoteModel>
    {
        public NotePresenter(NoteModel model) : base(model)
        {
        }

        /// <summary>
        /// Raises the model's count on each bind, so the test can prove exactly one presenter was
        /// bound.
        /// </summary>
        protected override void BindDataSourceImpl(NoteModel model) => model.PresenterCount++;
    }

    public sealed class NotePresenterFactory : ReactivePresenterFactory<NoteModel, NotePresenter>
    {
    }

    /// <summary>
    /// Ties the INote interface to its NoteModel class and NotePresenter; the presenter factory
    /// supplies a presenter for each model it holds.
    /// </summary>
    public sealed class NoteStorage : SerializedEntitiesStorage<INote, NoteModel, NotePresenter>
    {
        public NoteStorage(NotePresenterFactory presenterFactory) : base(presenterFactory)
        {
        }
    }
}
