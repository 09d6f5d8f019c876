// Stand-in for the audio engine: its metering, with no sound device.
namespace FMOD {
    public enum RESULT { OK, ERR_METERING_OFF }

    public class DSP_METERING_INFO {
        public float[] peaklevel = new float[32], rmslevel = new float[32];
    }

    public class ChannelGroup(DSP meter) {
        public RESULT getDSP(int index, out DSP dsp) {
            dsp = meter;
            return RESULT.OK;
        }
    }

    public class DSP(Studio.EventInstance music) {
        bool outputMetering;

        public RESULT setMeteringEnabled(bool input, bool output) {
            outputMetering = output;
            return RESULT.OK;
        }

        // Channel 0 of output: the largest |sample| and the root of the mean square.
        public RESULT getMeteringInfo(DSP_METERING_INFO input, DSP_METERING_INFO output) {
            if (!outputMetering) return RESULT.ERR_METERING_OFF;
            float peak = 0, squares = 0;
            foreach (var sample in music.samples) {
                peak = Math.Max(peak, Math.Abs(sample));
                squares += sample * sample;
            }
            output.peaklevel[0] = peak;
            output.rmslevel[0] = MathF.Sqrt(squares / Math.Max(1, music.samples.Length));
            return RESULT.OK;
        }
    }
}

namespace FMOD.Studio {
    public class EventInstance {
        public float[] samples = []; // the block the music plays now
        readonly ChannelGroup channelGroup;

        public EventInstance() => channelGroup = new(new(this));

        public RESULT getChannelGroup(out ChannelGroup group) {
            group = channelGroup;
            return RESULT.OK;
        }
    }
}
