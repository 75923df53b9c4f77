/*
 * Plays order-notification sounds from WAV files in a fixed folder next to the running assembly.
 * All three public methods share one static SoundPlayer: each builds its file path, points the
 * player at it and starts playback. A playback failure is logged as a warning and not thrown, so a
 * bad sound file never breaks the code that asked for it.
 */
using System;
using System.Reflection;
using System.IO;
using System.Media;

namespace MiniCallCenter.App.Wpf.Helpers
{
    public static class SoundNotificationHelper
    {
        /// <summary>
        /// The folder is resolved against the directory of the executing assembly. If that
        /// directory is null, the empty fallback leaves a relative path, which is then resolved
        /// against the process's current directory.
        /// </summary>
        private static readonly string SoundFolderPath = Path.Combine(
            Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)?? string.Empty, 
            "App\\Wpf\\Resource\\Sound");

        /// <summary>
        /// A single player is shared by every method. Each call overwrites SoundLocation, so a
        /// later call replaces the sound that an earlier call selected.
        /// </summary>
        private static readonly SoundPlayer Player = new SoundPlayer();

        /// <summary>
        /// Проиграть мелодию предзаказа.
        /// </summary>
        public static void Pending()
        {
            var soundName = Path.Combine(SoundFolderPath, "Pending.wav");

            try
            {
                Player.SoundLocation = soundName;
                Player.Play();
            }
            catch (Exception ex)
            {
                // Missing, unreadable or invalid files end up here and are only logged.
                PluginContext.Logger.Warning(ex, "Sound {Sound} crashed while playing {ExMessage}", soundName, ex.Message);
            }
        }

        /// <summary>
        /// Проиграть мелодию нового заказа.
        /// </summary>
        public static void New()
        {
            var soundName = Path.Combine(SoundFolderPath, "New.wav");

            try
            {
                Player.SoundLocation = soundName;
                Player.Play();
            }
            catch (Exception ex)
            {
                PluginContext.Logger.Warning(ex, "Sound {Sound} crashed while playing {ExMessage}", soundName, ex.Message);
            }
        }

        /// <summary>
        /// Проиграть мелодию просроченного заказа.
        /// </summary>
        public static void Overdue()
        {
            var soundName = Path.Combine(SoundFolderPath, "Overdue.wav");

            try
            {
                Player.SoundLocation = soundName;
                Player.Play();
            }
            catch (Exception ex)
            {
                PluginContext.Logger.Warning(ex, "Sound {Sound} crashed while playing {ExMessage}", soundName, ex.Message);
            }
        }
    }
}
