/*
 * Holds no fields, so the module persists no save data.
 */
namespace Celeste.Mod.ReactiveDecalsRedux;

public class ReactiveDecalsReduxModuleSaveData : EverestModuleSaveData {
}
