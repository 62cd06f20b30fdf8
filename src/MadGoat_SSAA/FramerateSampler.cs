/*
 * Averages per-frame FPS over one-second windows. Update must be called once per frame, and
 * CurrentFps holds the last window's average.
 */
using UnityEngine;

namespace MadGoat_SSAA
{
    public class FramerateSampler
    {
        private float updateInterval = 1f;     //how often should the number update

        private float newPeriod;
        private int intervalTotalFrames;
        private int intervalFrameSum;
        public int CurrentFps;


        public void Update()
        {
            intervalTotalFrames++;
            // Each sample is truncated, so a 0.016 s frame counts as 62, and the window sum is
            // then divided with integer division.
            intervalFrameSum += (int)(1f / Time.deltaTime);
            if (Time.time > newPeriod)
            {
                CurrentFps = intervalFrameSum / intervalTotalFrames;

                intervalTotalFrames = 0;
                intervalFrameSum = 0;
                newPeriod += updateInterval;
            }
        }
    }
}
