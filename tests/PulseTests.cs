/*
 * Tests the pulse feature through the stubs. Each test loads the module and the speaker registry
 * entry, builds a scene, sets the music block the stub meter reads, steps the scene and checks
 * decal frames. The registry, handler table and current music are static, so tests that read
 * frames set the music they need.
 */
using Celeste;
using Celeste.Mod;
using Celeste.Mod.ReactiveDecalsRedux;
using Celeste.Mod.ReactiveDecalsRedux.Components;
using Monocle;
using Xunit;

public class PulseTests {
    // As the loader would: module loaded, `speaker` in the registry, decals in a new scene.
    static Scene Start(params Decal[] decals) {
        new ReactiveDecalsReduxModule().Load();
        DecalRegistry.Load("<decals><decal path='speaker'><reactiveDecals_pulse/></decal></decals>");
        var scene = new Scene();
        foreach (var decal in decals) scene.Add(decal);
        return scene;
    }

    static void Play(params float[] samples) => Audio.CurrentMusicEventInstance = new() { samples = samples };

    [Fact]
    public void RegistryGivesPulseThatFollowsMusic() {
        Decal speaker = new("speaker", 5), plant = new("plant", 5);
        var scene = Start(speaker, plant);
        Assert.IsType<PulseComponent>(Assert.Single(speaker.Components));
        Assert.False(speaker.animated);
        Assert.Empty(plant.Components);
        Play(0.5f, 0, 0, 0);
        scene.Update();
        // The block has peak 0.5 and RMS 0.25, the square root of 0.25 / 4, and the expected frame
        // is 2 of indices 0 to 4.
        Assert.Equal(2, speaker.frame, 3);
        Play(2, 0, 0, 0);
        scene.Update();
        // A peak of 2 is past full scale, and the frame is expected to stop at the last index, 4.
        Assert.Equal(4, speaker.frame);
    }

    [Fact]
    public void SpeakersShareMeterAndReplaceIt() {
        Decal first = new("speaker", 5), second = new("speaker", 5);
        var scene = Start(first, second);
        // The two decals plus one extra entity, which comes first because it is added during a
        // decal's Added, before that decal joins the list.
        Assert.Equal(3, scene.Entities.Count);
        // After this extra entity is removed, both speakers are still expected to follow the music
        // over three updates.
        scene.Remove(scene.Entities[0]);
        Play(0.5f, 0, 0, 0);
        for (int i = 0; i < 3; i++) scene.Update();
        Assert.Equal(2, first.frame, 3);
        Assert.Equal(2, second.frame, 3);
    }

    [Fact]
    public void NoMusicKeepsFrameZero() {
        Decal speaker = new("speaker", 5);
        Audio.CurrentMusicEventInstance = null;
        Start(speaker).Update();
        Assert.Equal(0, speaker.frame);
    }

    [Fact]
    public void PulseLeavesPlainEntity() {
        var entity = new Entity(default);
        Start().Add(entity);
        entity.Add(new PulseComponent());
        // A pulse component on an entity that is not a Decal is expected to remove itself.
        Assert.Empty(entity.Components);
    }
}
