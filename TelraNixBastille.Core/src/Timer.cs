namespace TelraNix.Bastille
{
    /// <summary>
    /// A frame countdown. Start sets T to Max; each Tick counts T down by one, and the Tick that
    /// reaches zero returns true (and starts again from Max when AutoRestart is set).
    /// </summary>
    public class Timer {
        public int Max;
        public bool AutoRestart;
        public int T { get; private set; }

        public Timer(int max) {
            Max = max;
        }

        public bool IsZero { get { return T == 0; } }
        public bool IsNonZero { get { return T != 0; } }

        /// <summary>
        /// Share of the run already elapsed: 0 just after Start, 1 once T is zero.
        /// </summary>
        public float Percent { get { return Max == 0 ? 1f : (float)(Max - T) / Max; } }

        public void Start() {
            T = Max;
        }
        public void Start(int frames) {
            Max = frames;
            T = frames;
        }
        public void Clear() {
            T = 0;
        }
        public bool Tick() {
            if(T == 0) {
                return false;
            }
            T--;
            if(T != 0) {
                return false;
            }
            if(AutoRestart) {
                T = Max;
            }
            return true;
        }
    }
}
