/*
 * Wraps the native ReaperApi tracker: StartReaper initializes it under a "reaper" folder in the
 * user's roaming application-data folder and sets channel and version from a local-machine
 * registry key, TrackEvent forwards a ParameterHelper's pairs under the "AnyShare" category, and
 * ExitReaper terminates it. getAvatarStatus answers from an HTTP location lookup, independent of
 * the tracker.
 */
using Microsoft.Win32;
using Norvomex.Common.Log;
using StringEnum;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace WrappedReaper
{
    public static class ReaperHelper
    {
        private const string AppRegistryPath = @"SOFTWARE\Evritra\NorvoMex";
        /// <summary>
        /// Set by StartReaper before initialization is tried, so ExitReaper calls Terminate after
        /// any StartReaper call, successful or not, and only once until the next start.
        /// </summary>
        private static bool ReaperEnable { get; set; } = false;
        public static bool StartReaper(IntPtr hwnd)
        {
            ReaperEnable = true;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            path += @"\reaper\";
            bool result = true;
            try
            {
                ReaperApi.Initialize(hwnd, path);
                if (!ReaperApi.IsTrackerInitialized())
                {
                    // Throwing jumps to the catch, making StartReaper return false when the
                    // tracker did not initialize.
                    throw new ArgumentException("");
                }
                string channel = ReaperHelper.GetInstallInfo("Channel");
                if (!string.IsNullOrEmpty(channel))
                {
                    ReaperApi.SetChannel(channel);
                }
                // The DEV channel keeps version "0.0.1" and code 1; other channels take both from
                // the registry Version value.
                string version = "0.0.1";
                uint code = 1;
                if (!string.Equals(channel, "DEV", StringComparison.CurrentCultureIgnoreCase))
                {
                    version = GetInstallInfo("Version");
                    if (!string.IsNullOrEmpty(version))
                    {
                        int lastDot = version.LastIndexOf('.');
                        uint.TryParse(version.Substring(lastDot + 1), out code);
                        version = version.Substring(0, lastDot);
                    }
                }
                ReaperApi.SetAppVersion(version);
                ReaperApi.SetVersionCode(code);
                ReaperApi.SetTerminateTimeoutsMs(1, 1, 1, 1);
                ReaperApi.SetTrackEnable();
            }
            catch (Exception)
            {
                result = false;
            }
            return result;
        }

        public static void ExitReaper()
        {
            if (!ReaperEnable) return;
            ReaperEnable = false;
            ReaperApi.Terminate();
        }

        public static void TrackEvent(ParameterHelper paramHelper, string label = "", int number = 1)
        {
            ReaperHelper.TrackEvent("AnyShare", paramHelper.Action.ToString(), paramHelper.param, label, number);
        }

        /// <summary>
        /// A null list is sent as a zero-length array with a count of 0.
        /// </summary>
        private static void TrackEvent(string category, string action, List<ParamPair> param = null, string label = "", int number = 1)
        {
            if (param != null)
            {
                ReaperApi.TrackEvent2(category, action, label, number, param.Count, param.ToArray());
            }
            else
            {
                ReaperApi.TrackEvent2(category, action, label, number, 0, new ParamPair[0]);
            }
        }

        /// <summary>
        /// Returns an empty string when the registry key or value is missing; otherwise the value's
        /// text.
        /// </summary>
        private static string GetInstallInfo(string key)
        {
            RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(AppRegistryPath, RegistryKeyPermissionCheck.ReadSubTree);
            if (registryKey == null)
            {
                return string.Empty;
            }
            object value = registryKey.GetValue(key);
            if (value == null)
            {
                return string.Empty;
            }
            return value.ToString();
        }

        /// <summary>
        /// True only when the lookup completes and finds its marker; any failure gives false.
        /// </summary>
        public static bool getAvatarStatus()
        {
            bool result = false;
            try
            {
                if (IsLocationInChina())
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            catch (System.Exception)
            {
                result = false;
            }
            return result;
        }

        private static bool IsLocationInChina()
        {
            try
            {
                Uri requestUri = new Uri("http://int.dpool.sina.com.cn/iplookup/iplookup.php?format=js");
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(requestUri);
                HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
                string strBuff = "";
                char[] buffer = new char[256];
                Stream responseStream = httpWebResponse.GetResponseStream();
                StreamReader streamReader = new StreamReader(responseStream, Encoding.UTF8);
                int count = streamReader.Read(buffer, 0, buffer.Length);
                while (count != 0)
                {
                    strBuff += new string(buffer, 0, count);
                    count = streamReader.Read(buffer, 0, buffer.Length);
                }
                responseStream.Close();
                Logger.Log("IsLocationInChina strBuff = " + strBuff, LOGSEVERITY.INFO);
                return strBuff.IndexOf("\\u4e2d\\u56fd") > 0;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
