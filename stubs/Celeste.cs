// Stand-in for the game and its mod loader: only what the module and example call.
using System.Xml;
using Celeste.Mod;
using Monocle;

namespace Celeste {
    /// <summary>
    /// Each frame is only a null entry in this list, not a texture, so the list gives the decal its
    /// frame count and nothing more.
    /// </summary>
    public class Decal(string name, int frames) : Entity(default) {
        public string Name = name;
        public bool animated = true;
        public float frame;
        public List<object> textures = [.. new object[frames]];

        public override void Added(Scene scene) {
            base.Added(scene);
            DecalRegistry.Apply(this);
        }
    }

    public static class Audio {
        // The music playing now, null when none plays.
        public static FMOD.Studio.EventInstance CurrentMusicEventInstance;
    }
}

namespace Celeste.Mod {
    public abstract class EverestModule {
        public EverestModuleSettings _Settings;
        public EverestModuleSession _Session;
        public EverestModuleSaveData _SaveData;
        public abstract Type SettingsType { get; }
        public abstract Type SessionType { get; }
        public abstract Type SaveDataType { get; }
        public abstract void Load();
        public abstract void Unload();
    }

    public class EverestModuleSettings { }
    public class EverestModuleSession { }
    public class EverestModuleSaveData { }

    public enum LogLevel { Verbose }

    public static class Logger {
        public static void SetLogLevel(string tag, LogLevel level) { } // nothing logs
    }

    public static class DecalRegistry {
        static readonly Dictionary<string, Action<Decal, XmlAttributeCollection>> handlers = [];
        static readonly XmlDocument registry = new();

        public static void AddPropertyHandler(string property, Action<Decal, XmlAttributeCollection> handler) =>
            handlers[property] = handler;

        // <decals><decal path="NAME"><PROPERTY attr="..."/></decal></decals>
        public static void Load(string xml) => registry.LoadXml(xml);

        // Runs the handler of each property in the decal's entry.
        internal static void Apply(Decal decal) {
            foreach (XmlElement property in registry.SelectNodes($"/decals/decal[@path='{decal.Name}']/*"))
                if (handlers.TryGetValue(property.Name, out var handler)) handler(decal, property.Attributes);
        }
    }
}
