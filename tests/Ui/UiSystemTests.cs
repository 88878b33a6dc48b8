/*
 * Tests the UI manager's window stack and its groups, built with UiRig from placeholder window
 * prefabs. Each prefab's id, popup flag and show behaviour come from JSON. Every test resets the
 * engine loop and builds its own container and manager, and each WindowChanged event is recorded
 * as the window id, or "none" when the window is null. The tests cover going to a window, popups,
 * enqueued windows, properties that override prefab flags, the confirmation group's sorting and
 * callbacks, and removal of a destroyed window.
 */
using System.Collections.Generic;
using Evdarel.UiImplementation.Groups;
using Evdarel.UiImplementation.Windows;
using Evdarel.UiSystem;
using Evdarel.UiSystem.Group;
using Evdarel.UiSystem.Window;
using TMPro;
using Tests.Libraries;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Ui
{
    [Collection(EngineCollection.NAME)]
    public class UiSystemTests
    {
        /// <summary>
        /// A new list for each test, since xUnit makes a new instance per test.
        /// </summary>
        private readonly List<string> _changes = new List<string>();

        public UiSystemTests() => EngineLoop.Reset();

        /// <summary>
        /// enqueue maps to show behaviour 1 and otherwise 0; popup is written as a JSON boolean.
        /// </summary>
        private static GameObject Window(string id, bool popup = false, bool enqueue = false) => UiRig.Prefab<PlaceholderWindow>(id,
            $"{{\"_id\":\"{id}\",\"_isPopup\":{(popup ? "true" : "false")},\"_windowShowBehaviour\":{(enqueue ? 1 : 0)}}}");

        private UiManager Ui(params GameObject[] screens)
        {
            var ui = UiRig.Build(new DiContainer(), screens);
            // A null window is recorded as "none".
            ui.WindowChanged += w => _changes.Add(w?.Id ?? "none");
            return ui;
        }

        /// <summary>
        /// Requires both the controller's flag and an active canvas, since bound windows start with
        /// their canvas inactive.
        /// </summary>
        private static bool Visible(UiManager ui, string id) => ui.GetWindow(id).IsVisible && ui.GetWindow(id).Canvas.gameObject.activeSelf;

        [Fact]
        public void BoundWindowsStartHiddenAndGoingToAWindowHidesTheOneBelowUntilItCloses()
        {
            var ui = Ui(Window(WindowIDs.MAIN_MENU), Window(WindowIDs.CREDITS));
            Assert.True(ui.IsUiRegistered(WindowIDs.CREDITS));
            Assert.False(ui.GetWindow(WindowIDs.MAIN_MENU).Canvas.gameObject.activeSelf);

            ui.OpenWindow(WindowIDs.MAIN_MENU);
            var menu = (WindowController)ui.GetWindow(WindowIDs.MAIN_MENU);
            menu.GoToWindow(WindowIDs.CREDITS);
            Assert.Same(ui.GetWindow(WindowIDs.CREDITS), ui.CurrentWindow);
            Assert.False(Visible(ui, WindowIDs.MAIN_MENU));
            // The window opened over MainMenu gets sorting order 1.
            Assert.Equal(1, ui.GetWindow(WindowIDs.CREDITS).Canvas.sortingOrder);

            ((WindowController)ui.CurrentWindow).Close();
            Assert.Same(menu, ui.CurrentWindow);
            Assert.True(Visible(ui, WindowIDs.MAIN_MENU));
            Assert.False(Visible(ui, WindowIDs.CREDITS));
            // Closing raises a third change, back to MainMenu.
            Assert.Equal(new[] { "MainMenu", "Credits", "MainMenu" }, _changes);
        }

        [Fact]
        public void APopupKeepsTheWindowBelowAndAnEnqueuedWindowWaitsUntilThePopupCloses()
        {
            var ui = Ui(Window(WindowIDs.GAME), Window(WindowIDs.PAUSE, popup: true), Window(WindowIDs.RESEARCH, enqueue: true));
            ui.OpenWindow(WindowIDs.GAME);
            ui.OpenWindow(WindowIDs.PAUSE);
            Assert.True(Visible(ui, WindowIDs.GAME));

            // Research is enqueued while the popup Pause is current, so it stays hidden until
            // Pause closes; as a non-popup, it then hides Game.
            ui.OpenWindow(WindowIDs.RESEARCH);
            Assert.False(Visible(ui, WindowIDs.RESEARCH));
            Assert.Equal(WindowIDs.PAUSE, ui.CurrentWindow.Id);

            ui.CloseCurrentWindow();
            Assert.Equal(WindowIDs.RESEARCH, ui.CurrentWindow.Id);
            Assert.False(Visible(ui, WindowIDs.GAME));
        }

        [Fact]
        public void PropertiesThatSuppressThePrefabFlagsDecideHowTheWindowStacks()
        {
            var ui = Ui(Window(WindowIDs.GAME), Window(WindowIDs.DIPLOMACY));
            ui.OpenWindow(WindowIDs.GAME);
            // With SuppressPrefabProperties, the passed properties make Diplomacy a popup and Game
            // stays visible; without it, the prefab's non-popup flag wins and Game is hidden.
            ui.OpenWindow(WindowIDs.DIPLOMACY, new WindowProperties(true, true) { SuppressPrefabProperties = true });
            Assert.True(ui.GetWindow(WindowIDs.DIPLOMACY).IsPopup);
            Assert.True(Visible(ui, WindowIDs.GAME));

            ui.CloseCurrentWindow();
            ui.OpenWindow(WindowIDs.DIPLOMACY, new WindowProperties(true, true));
            Assert.False(ui.GetWindow(WindowIDs.DIPLOMACY).IsPopup);
            Assert.False(Visible(ui, WindowIDs.GAME));
        }

        [Fact]
        public void TheConfirmationGroupShowsTranslatedTextsAboveWindowsAndHidesAfterAChoice()
        {
            var prefab = UiRig.Prefab<ConfirmationGroup>(GroupIDs.CONFIRMATION, $"{{\"_id\":\"{GroupIDs.CONFIRMATION}\"}}");
            // The three text fields are private, so TMP children are created under the prefab and
            // assigned by reflection.
            foreach (var field in new[] { "_mainText", "_option1Text", "_option2Text" })
            {
                var child = new GameObject(field).AddComponent<TextMeshProUGUI>();
                child.transform.SetParent(prefab.transform, false);
                UiRig.Set(prefab.GetComponent<ConfirmationGroup>(), field, child);
            }

            var ui = Ui(prefab, Window(WindowIDs.GAME));
            var group = ui.GetComponentInChildren<ConfirmationGroup>(true);
            // Children are returned in hierarchy order, so texts[0] is the first one added,
            // _mainText.
            var texts = group.GetComponentsInChildren<TMP_Text>(true);
            string chosen = null;
            ui.OpenWindow(WindowIDs.GAME);
            ui.ShowGroup(GroupIDs.CONFIRMATION, new ConfirmationProperties("Tabellenblatt1/08_TM_Quit", "Tabellenblatt1/08_TM_Yes",
                "Tabellenblatt1/08_TM_No", () => chosen = "yes", () => chosen = "no") { Priority = GroupPriority.Blocker });

            Assert.True(ui.IsGroupOpen(GroupIDs.CONFIRMATION));
            // A group's sorting order is 1000 plus its priority value.
            Assert.Equal(1000 + (int)GroupPriority.Blocker, group.Canvas.sortingOrder);
            // The main text shows the translation of the key, not the key itself.
            Assert.Equal(I2.Loc.LocalizationManager.GetTranslation("Tabellenblatt1/08_TM_Quit"), texts[0].text);
            Assert.NotEqual("Tabellenblatt1/08_TM_Quit", texts[0].text);

            // Option 2 runs the second callback and hides the group.
            group.OnOptionSelected(2);
            Assert.Equal("no", chosen);
            Assert.False(ui.IsGroupOpen(GroupIDs.CONFIRMATION));

            // ShowUi routes an id to the groups when no window has it; HideAll closes both kinds.
            ui.ShowUi(GroupIDs.CONFIRMATION);
            Assert.True(ui.IsGroupOpen(GroupIDs.CONFIRMATION));
            ui.HideAll();
            Assert.False(ui.IsGroupOpen(GroupIDs.CONFIRMATION));
            Assert.Null(ui.CurrentWindow);
            Assert.False(Visible(ui, WindowIDs.GAME));
        }

        [Fact]
        public void ADestroyedWindowLeavesTheRegistryAndTheStack()
        {
            var ui = Ui(Window(WindowIDs.MAIN_MENU), Window(WindowIDs.CREDITS));
            ui.OpenWindow(WindowIDs.MAIN_MENU);
            ui.OpenWindow(WindowIDs.CREDITS);

            // DestroyImmediate removes the window at once, so the manager has already dropped it
            // from its registry and stack, and MainMenu is current again.
            Object.DestroyImmediate(((Component)ui.GetWindow(WindowIDs.CREDITS)).gameObject);

            Assert.False(ui.IsUiRegistered(WindowIDs.CREDITS));
            Assert.Equal(WindowIDs.MAIN_MENU, ui.CurrentWindow.Id);
        }
    }
}
