/*
 * Gives a read-only debug view of a MadGoatSSAA instance. Each property reads the instance's
 * current render mode, multiplier or ssaaUltra flag on every access, so the instance passed in
 * must not be null.
 */
namespace MadGoat_SSAA
{
    public class DebugData
    {
        public MadGoatSSAA instance;

        public DebugData(MadGoatSSAA instance)
        {
            this.instance = instance;
        }

        public Mode renderMode
        {
            get
            {
                return instance.renderMode;
            }
        }

        public float multiplier
        {
            get
            {
                return instance.multiplier;
            }
        }

        public bool fssaa
        {
            get
            {
                return instance.ssaaUltra;
            }
        }
    }
}
