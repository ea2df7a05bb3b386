/*
 * Produces a sine wave whose period is Frames updates: each Update ticks an auto-restarting Timer
 * and sets Level to the sine of its Percent times 2π, with ScaledLevel as Level times Scale cast
 * to int.
 */
using System;

namespace TelraNix.Bastille
{
    public class LFO {
        public float Level { get; private set; }
        public int ScaledLevel { get; private set; }
        public int Frames;
        public double Scale = 256;

        public LFO(int frames) {
            Frames = frames;
            _sineTimer = new Timer(Frames) {
                AutoRestart = true
            };
            _sineTimer.Start();
        }
        public LFO(): this(120) {}
        public void Update() {
            if(Frames == 0) {
                throw new InvalidOperationException();
            }
            // Max is refreshed from Frames on every update, so changing Frames retunes the period
            // in place.
            _sineTimer.Max = Frames;
            _sineTimer.Tick();

            float rads = (float)(_sineTimer.Percent * Math.PI * 2);
            Level = (float)Math.Sin(rads);
            ScaledLevel = (int)(Level * Scale);

        }
        Timer _sineTimer;
        
    }
}
