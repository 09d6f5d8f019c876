/*
 * Holds no fields, so the module keeps no per-session state.
 */
namespace Celeste.Mod.ReactiveDecalsRedux;

public class ReactiveDecalsReduxModuleSession : EverestModuleSession {
}
