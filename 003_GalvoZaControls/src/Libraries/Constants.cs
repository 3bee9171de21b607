/*
 * Holds the fixed names the app shares: the settings folder, the file names kept in it, and the
 * base address of the local hardware service.
 */
using System;
using System.IO;

namespace GalvoZa.Libraries
{
    public static class Constants
    {
        /// <summary>
        /// The app's data folder, CommonApplicationData\PELRAVEL\Dragon Center; uninstalling
        /// (ActiveX.exe false) deletes it.
        /// </summary>
        public static readonly string __FOLDER_PATH_TO_APPLICATION_SETTINGS__ = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PELRAVEL", "Dragon Center");
        /// <summary>
        /// File names inside the settings folder; Helpers.Log joins the log name to it, and TuneMgr
        /// does the same with the profiles name.
        /// </summary>
        public const string __FN_APPS__ = "Apps.json";
        public const string __FN_TAGS__ = "Tags.json";
        public const string __FN_PROFILES__ = "Profiles.json";
        public const string __FN_APP_SETTINGS__ = "AppSettings.json";
        public const string __FN_LOG__ = "GalvoZa.log";
        /// <summary>
        /// The trailing slash is needed because Helpers.LocalService appends its query straight
        /// after it.
        /// </summary>
        public const string __URL_LOCAL_SERVICE__ = "http://localhost:5673/";
    }
}
