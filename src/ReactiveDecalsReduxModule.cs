/*
 * Registers the mod with Everest and, on load, installs the reactiveDecals_pulse decal property
 * handler. The constructor stores the instance that the static Settings, Session and SaveData
 * accessors cast from, and sets this module's log level to Verbose.
 */
using System;
using Monocle;
using Celeste.Mod.ReactiveDecalsRedux.Components;

namespace Celeste.Mod.ReactiveDecalsRedux;

public class ReactiveDecalsReduxModule : EverestModule {
    public static ReactiveDecalsReduxModule Instance { get; private set; }

    public override Type SettingsType => typeof(ReactiveDecalsReduxModuleSettings);
    /// <summary>
    /// Valid only after the constructor has set Instance.
    /// </summary>
    public static ReactiveDecalsReduxModuleSettings Settings => (ReactiveDecalsReduxModuleSettings)Instance._Settings;

    public override Type SessionType => typeof(ReactiveDecalsReduxModuleSession);
    public static ReactiveDecalsReduxModuleSession Session => (ReactiveDecalsReduxModuleSession)Instance._Session;

    public override Type SaveDataType => typeof(ReactiveDecalsReduxModuleSaveData);
    public static ReactiveDecalsReduxModuleSaveData SaveData => (ReactiveDecalsReduxModuleSaveData)Instance._SaveData;

    public ReactiveDecalsReduxModule() {
        Instance = this;
        Logger.SetLogLevel(nameof(ReactiveDecalsReduxModule), LogLevel.Verbose);
    }

    public override void Load() {
        // register component
        PulseComponent.Load();
    }

    public override void Unload() {
    }
}
