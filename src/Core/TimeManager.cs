using System.Threading.Tasks;
using UnityEngine;

namespace Core
{
    public static class TimeManager
    {
        private static float _globalSpeedMultiplier = 1;
        public static FloatEvent ONTimeScaleChanged;

        /// <summary>
        /// Setting this raises ONTimeScaleChanged every time, even when the value is unchanged.
        /// </summary>
        public static float GlobalSpeedMultiplier
        {
            get
            {
                return _globalSpeedMultiplier;
            }
            set
            {
                _globalSpeedMultiplier = value;
                ONTimeScaleChanged?.Invoke(value);
                
            }
        }

        public static bool stopTime;
        

        /// <summary>
        /// Used to cause a slowdown in the game.
        /// Example Uses: Enemy is close, Player dodges a shot, or for use on a killshot/slay.
        /// </summary>
        /// <param name="t">How long is the slowdown for?</param>
        /// <param name="scale">By how much? 0 is pause</param>
        public static async void SlowDown(float t, float scale)
        {
            // If SlowDown calls overlap, the first one to finish resets the multiplier to 1 while
            // the others are still running.
            GlobalSpeedMultiplier = scale;
            await Task.Delay(System.TimeSpan.FromSeconds(t));
            GlobalSpeedMultiplier = 1f;
        }

        /// <summary>
        /// Used to completely stop the game.
        /// </summary>
        public static void StopTime()
        {
            // Stops gameplay through the multiplier only; Time.timeScale is left as it is.
            stopTime = true;
            GlobalSpeedMultiplier = 0;
        }
        
        /// <summary>
        /// The slowdown is not executed with respect to time manager, it changes timescale.
        /// </summary>
        /// <param name="scale">Scale of the timescale, 0 would be stopping time altogether</param>
        public static void SlowMotion(float scale)
        {
            Time.timeScale = scale;
            // Keeps physics steps matched to scaled time. For example, scale 0.5 gives 0.01, which
            // holds the default 50 steps per second of game time.
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
        }

        /// <summary>
        /// Resets time to default. Slowmo and stop are both reset
        /// </summary>
        public static void ResetTime(bool resetSpeedMultiplier = false)
        {
            stopTime = false;
            SlowMotion(1);
            if (resetSpeedMultiplier)
            {
                GlobalSpeedMultiplier = 1;
            }
        }
        
        
        /// <summary>
        /// Slows down the game for a moment that the designer chooses. 
        /// </summary>
        /// <param name="t">The time of the slowdown. Not affected by the time scale</param>
        /// <param name="scale">Scale of the slowdown.</param>
        public static async void SlowMotion(float t, float scale)
        {
            SlowMotion(scale);
            await Task.Delay(System.TimeSpan.FromSeconds(t));
            // This resets the time scale but leaves the speed multiplier unchanged. The delay runs
            // on real time, so it ends even at scale 0.
            ResetTime();
        }
    }
}
