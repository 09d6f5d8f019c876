// Plays the mod loader's part: loads the module, then runs a scene with two decals to music.
using System;
using System.Globalization;
using Celeste;
using Celeste.Mod;
using Celeste.Mod.ReactiveDecalsRedux;
using FMOD.Studio;
using Monocle;

var module = new ReactiveDecalsReduxModule();
module._Settings = (EverestModuleSettings)Activator.CreateInstance(module.SettingsType);
module._Session = (EverestModuleSession)Activator.CreateInstance(module.SessionType);
module._SaveData = (EverestModuleSaveData)Activator.CreateInstance(module.SaveDataType);
module.Load();
Console.WriteLine($"loaded: {ReactiveDecalsReduxModule.Settings}, {ReactiveDecalsReduxModule.Session}, {ReactiveDecalsReduxModule.SaveData}");

DecalRegistry.Load("<decals><decal path='speaker'><reactiveDecals_pulse /></decal></decals>");
var scene = new Scene();
Decal speaker = new("speaker", 8), plant = new("plant", 8);
scene.Add(speaker);
scene.Add(plant);

foreach (var level in args.Length > 0 ? args : [null]) {
    // 64 samples, the first 8 at the level: peak L, RMS L / sqrt(8).
    var samples = new float[64];
    if (level != null) Array.Fill(samples, float.Parse(level, CultureInfo.InvariantCulture), 0, 8);
    Audio.CurrentMusicEventInstance = level == null ? null : new EventInstance { samples = samples };
    scene.Update();
    Console.WriteLine($"music {level ?? "off"}: speaker frame {speaker.frame:0.##}, plant frame {plant.frame:0.##}");
}
module.Unload();
