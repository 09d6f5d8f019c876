/*
 * Animates decals from the loudness of the current music. Decals marked with the
 * reactiveDecals_pulse property get a PulseComponent, and all components in a scene share one
 * tracked PulseEntity. Each frame that entity reads the peak and RMS meters of the music's first
 * DSP, and each component maps the gap between them to its decal's frame.
 */
using System;
using Microsoft.Xna.Framework;
using Monocle;
using FMOD;

namespace Celeste.Mod.ReactiveDecalsRedux.Components;

public class PulseComponent : Component {
    public static void Load() {
        DecalRegistry.AddPropertyHandler("reactiveDecals_pulse", (decal, attrs) => {
            decal.Add(new PulseComponent());
        });
    }

    Decal parent;

    PulseEntity pulseRef;

    public PulseComponent() : base(true, false) {

    }

    public override void Added(Entity entity) {
        // Only decals have frames to drive, so on any other entity the component removes itself.
        if (entity is not Decal decal) {
            RemoveSelf();
            return;
        }

        parent = decal;
        parent.animated = false; // allow the frame to be set manually
        base.Added(entity);

        // add level tracker
        pulseRef = Scene.Tracker.GetEntity<PulseEntity>();
        // Reuse a tracked PulseEntity so pulse decals share one meter reader.
        if (pulseRef == null) {
            pulseRef = new PulseEntity();
            Scene.Add(pulseRef);
        }
    }

    /// <summary>
    /// The frame is (textures − 1) × |peak − RMS| × 2, clamped to the texture range: with 5
    /// textures, peak 0.6 and RMS 0.4 give 4 × 0.2 × 2 = 1.6.
    /// </summary>
    public override void Update() {
        base.Update();

        // Replace a PulseEntity that belongs to another scene.
        if(pulseRef.Scene != Scene) {
            Scene.Remove(pulseRef);
            pulseRef = new PulseEntity();
            Scene.Add(pulseRef);
        }

        // set decal frame to the level
        parent.frame = Math.Clamp(
            (parent.textures.Count - 1) * (Math.Abs(pulseRef.level - pulseRef.rms) * 2),
            0, parent.textures.Count - 1);
    }

    [Tracked]
    internal class PulseEntity : Entity {
        DSP dsp;
        ChannelGroup channelGroup;

        DSP_METERING_INFO inputInfo = new();
        DSP_METERING_INFO outputInfo = new();

        /// <summary>
        /// These keep their last values on frames when the music channel can't be reached.
        /// </summary>
        internal float level = 0;
        internal float rms = 0;

        internal PulseEntity() : base(Vector2.Zero) {

        }

        public override void Awake(Scene scene) {
            base.Awake(scene);

            // try to get music channel
            if(Audio.CurrentMusicEventInstance != null) {
                if(Audio.CurrentMusicEventInstance.getChannelGroup(out channelGroup) == RESULT.OK) {
                    // get DSP
                    channelGroup.getDSP(0, out dsp);
                    dsp.setMeteringEnabled(true, true);
                }
            }
        }

        /// <summary>
        /// The channel group and DSP are fetched again every frame, so a change of music event is
        /// followed.
        /// </summary>
        public override void Update() {
            base.Update();

            // update level
            if(Audio.CurrentMusicEventInstance != null && Audio.CurrentMusicEventInstance.getChannelGroup(out channelGroup) == RESULT.OK) {
                // get DSP
                channelGroup.getDSP(0, out dsp);
                dsp.setMeteringEnabled(true, true);
            } else {
                return;
            }

            // Only the output meter is read, and only its first channel.
            dsp.getMeteringInfo(inputInfo, outputInfo);

            level = outputInfo.peaklevel[0];
            rms = outputInfo.rmslevel[0];
        }
    }
}
