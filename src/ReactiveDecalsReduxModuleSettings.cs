/*
 * Holds no fields, so the module exposes no settings.
 */
namespace Celeste.Mod.ReactiveDecalsRedux;

public class ReactiveDecalsReduxModuleSettings : EverestModuleSettings {
}
