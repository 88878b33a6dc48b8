/*
 * Manages the "GameSave" container, whose data is a single Base64 string: CopyData returns a new
 * save holding that string, ClearData sets it to null, and CreateEmpty builds a blank save.
 */
namespace Evdarel.Data.PersistentData.Managers {
    public class GameSaveDataManager : PersistentDataManager<PersistentGameSave> {
        public override string ContainerId => "GameSave";

        public override IPersistentData CopyData()
            => new PersistentGameSave {
                Base64GameData = ConcreteData.Base64GameData
            };

        protected override void ClearData() => ConcreteData.Base64GameData = null;

        protected override PersistentGameSave CreateEmpty() => new PersistentGameSave();
    }
}
