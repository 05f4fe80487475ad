/*
 * Collects timing and context for one AnyShareAction and turns it into key/value pairs for a
 * tracking event. A caller constructs it with an action, calls Start with up to three
 * action-specific inputs, then calls Stop with an error code and an optional result. Stop records
 * the elapsed time, dispatches on Action to a setParams_ method, and hands the object to
 * ReaperHelper.TrackEvent. Those methods bucket raw numbers into StringEnum ranges through the
 * get_ helpers and append each value through AddParams, which derives the key from the value's
 * type and the text from a per-type label table. The stored inputs, stopResult, errorCode and ts
 * are fields shared by every step, filled by Start and Stop before the dispatch reads them.
 */
using Norvomex.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace WrappedReaper
{
    public class ParameterHelper
    {
        /// <summary>
        /// Error code passed to Stop; 0 is reported as success and any other value as failed. Holds
        /// -1 until Stop assigns it.
        /// </summary>
        private int errorCode = -1;
        /// <summary>
        /// Elapsed time between Start and Stop; every duration and speed parameter is derived from
        /// it.
        /// </summary>
        private TimeSpan ts;
        /// <summary>
        /// Pairs in the order AddParams appended them; ReaperHelper.TrackEvent sends this list as
        /// it stands. Only the constructor creates it, so a second Start/Stop cycle on the same
        /// instance appends to the pairs left by the first.
        /// </summary>
        public List<ParamPair> param;
        /// <summary>
        /// Selects which setParams_ method Stop runs and becomes the event's action name.
        /// </summary>
        public AnyShareAction Action = AnyShareAction.TS_NULL;
        /// <summary>
        /// Stop's Result argument: subtracted from the total in action-result events, used as the
        /// error text in channel and error events.
        /// </summary>
        private object stopResult = null;
        /// <summary>
        /// Start's inputs, read by the setParams_ methods with a per-action meaning: the first is a
        /// peer-device string, device model or network type, the second a byte size, total count or
        /// device model, the third a file count.
        /// </summary>
        private object inputParam1 = null;
        private object inputParam2 = null;
        private object inputParam3 = null;

        public ParameterHelper(AnyShareAction act)
        {
            // The action chosen here fixes which pairs Stop builds for the life of the instance.
            Action = act;
            param = new List<ParamPair>();
            stopResult = null;
            inputParam1 = null;
            inputParam2 = null;
            inputParam3 = null;
        }


        /// <summary>
        /// Buckets a rate in bytes per second using binary units (1 KB = 1024 bytes), each band
        /// including its lower bound. For example 1,572,864 B/s is exactly 1.5 MB/s, fails the
        /// 1–1.5 MB test and returns b1dot5_2M. Negative rates return lt1K.
        /// </summary>
        private StringEnum.speed_g get_speed_g(double bytessec)
        {
            int KB = 1024;
            int MB = 1024 * KB;

            if (bytessec < KB)
                return StringEnum.speed_g.lt1K;
            if (bytessec >= KB && bytessec < 10 * KB)
                return StringEnum.speed_g.b1_10K;
            if (bytessec >= 10 * KB && bytessec < 50 * KB)
                return StringEnum.speed_g.b10_50K;
            if (bytessec >= 50 * KB && bytessec < 100 * KB)
                return StringEnum.speed_g.b50_100K;
            if (bytessec >= 100 * KB && bytessec < 300 * KB)
                return StringEnum.speed_g.b100_300K;
            if (bytessec >= 300 * KB && bytessec < 500 * KB)
                return StringEnum.speed_g.b300_500K;
            if (bytessec >= 500 * KB && bytessec < MB)
                return StringEnum.speed_g.b500_1M;
            if (bytessec >= MB && bytessec < 1.5 * MB)
                return StringEnum.speed_g.b1_1dot5M;
            if (bytessec >= 1.5 * MB && bytessec < 2 * MB)
                return StringEnum.speed_g.b1dot5_2M;
            if (bytessec >= 2 * MB && bytessec < 2.5 * MB)
                return StringEnum.speed_g.b2_2dot5M;
            if (bytessec >= 2.5 * MB && bytessec < 3 * MB)
                return StringEnum.speed_g.b2dot5_3M;
            if (bytessec >= 3 * MB && bytessec < 4 * MB)
                return StringEnum.speed_g.b3_4M;
            if (bytessec >= 4 * MB && bytessec < 5 * MB)
                return StringEnum.speed_g.b4_5M;
            if (bytessec >= 5 * MB && bytessec < 6 * MB)
                return StringEnum.speed_g.b5_6M;
            if (bytessec >= 6 * MB && bytessec < 7 * MB)
                return StringEnum.speed_g.b6_7M;
            if (bytessec >= 7 * MB && bytessec < 8 * MB)
                return StringEnum.speed_g.b7_8M;
            if (bytessec >= 8 * MB && bytessec < 9 * MB)
                return StringEnum.speed_g.b8_9M;
            if (bytessec >= 9 * MB && bytessec < 10 * MB)
                return StringEnum.speed_g.b9_10M;
            // Rates of 10 MB/s and above, and any value every test above rejected, end here.
            return StringEnum.speed_g.gt10M;
        }

        /// <summary>
        /// Buckets a byte count by whole KiB, MiB and GiB, testing the largest unit first so the
        /// first match wins. For example 3,500,000 bytes gives s_g = 0 and s_m = 3 (3,500,000 /
        /// 1,048,576 truncated), so b3_5m is returned.
        /// </summary>
        private StringEnum.filesize_g get_filesize_g(long sizebytes)
        {
            // Shifting by 10, 20 and 30 divides by 1024, 1024² and 1024³ and drops the remainder.
            long s_k = sizebytes >> 10;
            long s_m = sizebytes >> 20;
            long s_g = sizebytes >> 30;

            // From 1 GiB up the GiB count alone decides: 1.9 GiB truncates to s_g = 1 and returns
            // b1_2g before any MiB test runs.
            if (s_g >= 10)
                return StringEnum.filesize_g.gt10g;
            if (s_g >= 5 && s_g < 10)
                return StringEnum.filesize_g.b5_10g;
            if (s_g >= 3 && s_g < 5)
                return StringEnum.filesize_g.b3_5g;
            if (s_g >= 2 && s_g < 3)
                return StringEnum.filesize_g.b2_3g;
            if (s_g >= 1 && s_g < 2)
                return StringEnum.filesize_g.b1_2g;
            // Below 1 GiB, s_m is under 1024, so this upper bound is met whenever the lower one
            // is.
            if (s_m >= 500 && s_m < 1024)
                return StringEnum.filesize_g.b500_1g;
            if (s_m >= 300 && s_m < 500)
                return StringEnum.filesize_g.b300_500m;
            if (s_m >= 100 && s_m < 300)
                return StringEnum.filesize_g.b100_300m;
            if (s_m >= 50 && s_m < 100)
                return StringEnum.filesize_g.b50_100m;
            if (s_m >= 30 && s_m < 50)
                return StringEnum.filesize_g.b30_50m;
            if (s_m >= 20 && s_m < 30)
                return StringEnum.filesize_g.b20_30m;
            if (s_m >= 15 && s_m < 20)
                return StringEnum.filesize_g.b15_20m;
            if (s_m >= 10 && s_m < 15)
                return StringEnum.filesize_g.b10_15m;
            if (s_m >= 5 && s_m < 10)
                return StringEnum.filesize_g.b5_10m;
            if (s_m >= 3 && s_m < 5)
                return StringEnum.filesize_g.b3_5m;
            if (s_m >= 2 && s_m < 3)
                return StringEnum.filesize_g.b2_3m;
            if (s_m >= 1 && s_m < 2)
                return StringEnum.filesize_g.b1_2m;
            // Below 1 MiB only the KiB tests remain.
            if (s_k >= 500 && s_k < 1024)
                return StringEnum.filesize_g.b500_1m;
            if (s_k >= 300 && s_k < 500)
                return StringEnum.filesize_g.b300_500k;
            if (s_k >= 100 && s_k < 300)
                return StringEnum.filesize_g.b100_300k;
            if (s_k >= 50 && s_k < 100)
                return StringEnum.filesize_g.b50_100k;
            // Every size under 50 KiB, zero included, lands here; there is no smaller bucket.
            return StringEnum.filesize_g.b10_50k;
        }

        /// <summary>
        /// Buckets elapsed time by whole seconds, truncated toward zero: 7.9 s becomes 7 and
        /// returns b5_10. Values 0 through 4 are cast straight to the enum, so they rely on
        /// duration_g's first five members having those numeric values, matching the "0" to "4"
        /// labels in toString.
        /// </summary>
        private StringEnum.duration_g get_duration_g(TimeSpan ts)
        {
            int seconds = (int)ts.TotalSeconds;
            if (seconds <= 4)
                return (StringEnum.duration_g)seconds;
            // Upper bounds are exclusive: 10.0 s truncates to 10 and goes on to b10_13.
            if (seconds < 10)
                return StringEnum.duration_g.b5_10;
            if (seconds < 13)
                return StringEnum.duration_g.b10_13;
            return StringEnum.duration_g.gt13;
        }


        /// <summary>
        /// Buckets a file count with upper-inclusive ranges, so 5 returns b3_5 and 6 returns b5_10.
        /// Counts of 3 or fewer, zero included, are cast directly, so the count itself becomes the
        /// enum's numeric value and selects the toString label at that index.
        /// </summary>
        private StringEnum.file_count_g get_file_count_g(int count)
        {
            if (count <= 3)
                return (StringEnum.file_count_g)count;
            if (count > 3 && count <= 5)
                return StringEnum.file_count_g.b3_5;
            if (count > 5 && count <= 10)
                return StringEnum.file_count_g.b5_10;
            if (count > 10 && count <= 20)
                return StringEnum.file_count_g.b10_20;
            if (count > 20 && count <= 30)
                return StringEnum.file_count_g.b20_30;
            if (count > 30 && count <= 50)
                return StringEnum.file_count_g.b30_50;
            if (count > 50 && count <= 100)
                return StringEnum.file_count_g.b50_100;
            if (count > 100 && count <= 200)
                return StringEnum.file_count_g.b100_200;
            if (count > 200 && count <= 300)
                return StringEnum.file_count_g.b200_300;
            if (count > 300 && count <= 500)
                return StringEnum.file_count_g.b300_500;
            if (count > 500 && count <= 1000)
                return StringEnum.file_count_g.b500_1k;
            if (count > 1000 && count <= 2000)
                return StringEnum.file_count_g.b1_2k;
            if (count > 2000 && count <= 3000)
                return StringEnum.file_count_g.b2_3k;
            if (count > 3000 && count <= 5000)
                return StringEnum.file_count_g.b3_5k;
            if (count > 5000 && count <= 10000)
                return StringEnum.file_count_g.b5_10k;
            return StringEnum.file_count_g.gt10k;
        }

        /// <summary>
        /// Buckets a count with upper-inclusive ranges: everything up to 50, zero and negatives
        /// included, is b1_50, 60 gives b50_60 and 61 gives b60_70. get_failed_cnt_g reuses this
        /// method, so changing these ranges changes both.
        /// </summary>
        private StringEnum.total_cnt_g get_total_cnt_g(int count)
        {
            if (count <= 50)
                return StringEnum.total_cnt_g.b1_50;
            if (count > 50 && count <= 60)
                return StringEnum.total_cnt_g.b50_60;
            if (count > 60 && count <= 70)
                return StringEnum.total_cnt_g.b60_70;
            if (count > 70 && count <= 80)
                return StringEnum.total_cnt_g.b70_80;
            if (count > 80 && count <= 90)
                return StringEnum.total_cnt_g.b80_90;
            if (count > 90 && count <= 100)
                return StringEnum.total_cnt_g.b90_100;
            if (count > 100 && count <= 150)
                return StringEnum.total_cnt_g.b100_150;
            if (count > 150 && count <= 200)
                return StringEnum.total_cnt_g.b150_200;
            if (count > 200 && count <= 300)
                return StringEnum.total_cnt_g.b200_300;
            if (count > 300 && count <= 500)
                return StringEnum.total_cnt_g.b300_500;
            if (count > 500 && count <= 1000)
                return StringEnum.total_cnt_g.b500_1k;
            if (count > 1000 && count <= 2000)
                return StringEnum.total_cnt_g.b1_2k;
            return StringEnum.total_cnt_g.gt2k;
        }

        /// <summary>
        /// Counts above 500 get their own bucket; smaller counts are bucketed as totals and cast by
        /// numeric value, which relies on failed_cnt_g declaring the same first members in the same
        /// order as total_cnt_g. For example 420 maps to b300_500 and keeps that member's number as
        /// a failed_cnt_g.
        /// </summary>
        private StringEnum.failed_cnt_g get_failed_cnt_g(int count)
        {
            if (count > 500)
                return StringEnum.failed_cnt_g.gt500;
            return (StringEnum.failed_cnt_g)get_total_cnt_g(count);
        }

        /// <summary>
        /// Buckets a duration by whole milliseconds; the thresholds are seconds times 1000, so 10 s
        /// (10000 ms) passes no test and returns gt10.
        /// </summary>
        private StringEnum.connect_time get_connect_time(TimeSpan ts)
        {
            // The cast drops the fraction: 99.9 ms counts as 99 and returns lt0dot1.
            int m = (int)ts.TotalMilliseconds;
            if (m < 100)
                return StringEnum.connect_time.lt0dot1;
            if (m >= 100 && m < 300)
                return StringEnum.connect_time.b0dot1_3;
            if (m >= 300 && m < 500)
                return StringEnum.connect_time.b0dot3_5;
            if (m >= 500 && m < 700)
                return StringEnum.connect_time.b0dot5_7;
            if (m >= 700 && m < 1000)
                return StringEnum.connect_time.b0dot7_1;
            if (m >= 1000 && m < 1500)
                return StringEnum.connect_time.b1_1dot5;
            if (m >= 1500 && m < 2000)
                return StringEnum.connect_time.b1dot5_2;
            if (m >= 2000 && m < 2500)
                return StringEnum.connect_time.b2_2dot5;
            if (m >= 2500 && m < 3000)
                return StringEnum.connect_time.b2dot5_3;
            if (m >= 3000 && m < 5000)
                return StringEnum.connect_time.b3_5;
            if (m >= 5000 && m < 7000)
                return StringEnum.connect_time.b5_7;
            if (m >= 7000 && m < 10000)
                return StringEnum.connect_time.b7_10;
            return StringEnum.connect_time.gt10;
        }

        /// <summary>
        /// Ratios are fractions, not percentages: 0.05 returns b5_7 and anything from 0.1 up
        /// returns gt10. Each lower bound is inclusive.
        /// </summary>
        private StringEnum.ui_ratio get_ui_ratio(double r)
        {
            if (r < 0.01)
                return StringEnum.ui_ratio.lt1;
            if (r >= 0.01 && r < 0.03)
                return StringEnum.ui_ratio.b1_3;
            if (r >= 0.03 && r < 0.05)
                return StringEnum.ui_ratio.b3_5;
            if (r >= 0.05 && r < 0.07)
                return StringEnum.ui_ratio.b5_7;
            if (r >= 0.07 && r < 0.1)
                return StringEnum.ui_ratio.b7_10;
            return StringEnum.ui_ratio.gt10;
        }

        /// <summary>
        /// Same fractional scale as get_ui_ratio with finer bands up to 0.5; 0.12 returns b12_15
        /// and 0.5 returns gt50.
        /// </summary>
        private StringEnum.write_ratio get_write_ratio(double r)
        {
            if (r < 0.01)
                return StringEnum.write_ratio.lt1;
            if (r >= 0.01 && r < 0.03)
                return StringEnum.write_ratio.b1_3;
            if (r >= 0.03 && r < 0.05)
                return StringEnum.write_ratio.b3_5;
            if (r >= 0.05 && r < 0.07)
                return StringEnum.write_ratio.b5_7;
            if (r >= 0.07 && r < 0.1)
                return StringEnum.write_ratio.b7_10;
            if (r >= 0.1 && r < 0.12)
                return StringEnum.write_ratio.b10_12;
            if (r >= 0.12 && r < 0.15)
                return StringEnum.write_ratio.b12_15;
            if (r >= 0.15 && r < 0.2)
                return StringEnum.write_ratio.b15_20;
            if (r >= 0.2 && r < 0.3)
                return StringEnum.write_ratio.b20_30;
            if (r >= 0.3 && r < 0.4)
                return StringEnum.write_ratio.b30_40;
            if (r >= 0.4 && r < 0.5)
                return StringEnum.write_ratio.b40_50;
            return StringEnum.write_ratio.gt50;
        }

        /// <summary>
        /// Extends the write-ratio bands in ten-point steps up to 0.9; 0.95 returns gt90.
        /// </summary>
        private StringEnum.read_ratio get_read_ratio(double r)
        {
            if (r < 0.01)
                return StringEnum.read_ratio.lt1;
            if (r >= 0.01 && r < 0.03)
                return StringEnum.read_ratio.b1_3;
            if (r >= 0.03 && r < 0.05)
                return StringEnum.read_ratio.b3_5;
            if (r >= 0.05 && r < 0.07)
                return StringEnum.read_ratio.b5_7;
            if (r >= 0.07 && r < 0.1)
                return StringEnum.read_ratio.b7_10;
            if (r >= 0.1 && r < 0.12)
                return StringEnum.read_ratio.b10_12;
            if (r >= 0.12 && r < 0.15)
                return StringEnum.read_ratio.b12_15;
            if (r >= 0.15 && r < 0.2)
                return StringEnum.read_ratio.b15_20;
            if (r >= 0.2 && r < 0.3)
                return StringEnum.read_ratio.b20_30;
            if (r >= 0.3 && r < 0.4)
                return StringEnum.read_ratio.b30_40;
            if (r >= 0.4 && r < 0.5)
                return StringEnum.read_ratio.b40_50;
            if (r >= 0.5 && r < 0.6)
                return StringEnum.read_ratio.b50_60;
            if (r >= 0.6 && r < 0.7)
                return StringEnum.read_ratio.b60_70;
            if (r >= 0.7 && r < 0.8)
                return StringEnum.read_ratio.b70_80;
            if (r >= 0.8 && r < 0.9)
                return StringEnum.read_ratio.b80_90;
            return StringEnum.read_ratio.gt90;
        }

        /// <summary>
        /// Uses one-point bands below 5% and wider ones above; 0.045 returns b4_5 and 0.3 returns
        /// b30_40.
        /// </summary>
        private StringEnum.connect_ratio get_connect_ratio(double r)
        {
            if (r < 0.01)
                return StringEnum.connect_ratio.lt1;
            if (r >= 0.01 && r < 0.02)
                return StringEnum.connect_ratio.b1_2;
            if (r >= 0.02 && r < 0.03)
                return StringEnum.connect_ratio.b2_3;
            if (r >= 0.03 && r < 0.04)
                return StringEnum.connect_ratio.b3_4;
            if (r >= 0.04 && r < 0.05)
                return StringEnum.connect_ratio.b4_5;
            if (r >= 0.05 && r < 0.07)
                return StringEnum.connect_ratio.b5_7;
            if (r >= 0.07 && r < 0.1)
                return StringEnum.connect_ratio.b7_10;
            if (r >= 0.1 && r < 0.15)
                return StringEnum.connect_ratio.b10_15;
            if (r >= 0.15 && r < 0.2)
                return StringEnum.connect_ratio.b15_20;
            if (r >= 0.2 && r < 0.25)
                return StringEnum.connect_ratio.b20_25;
            if (r >= 0.25 && r < 0.3)
                return StringEnum.connect_ratio.b25_30;
            if (r >= 0.3 && r < 0.4)
                return StringEnum.connect_ratio.b30_40;
            if (r >= 0.4 && r < 0.5)
                return StringEnum.connect_ratio.b40_50;
            return StringEnum.connect_ratio.gt50;
        }

        /// <summary>
        /// Classifies error text by substring tests run in order, the first match winning. The
        /// "abnormal" tests must stay before the matching "normal" ones because "abnormal" contains
        /// "normal"; otherwise "Remote offline abnormal" would be classed remote_offline_normal.
        /// Text matching nothing, such as the "no errors" placeholder the error methods substitute
        /// for a null result, returns unknown_error_type. A null argument throws at ToLower.
        /// </summary>
        private StringEnum.error_type get_error_type(string error_string)
        {
            // Lowercasing makes every later test case-insensitive; all the patterns are lowercase.
            string err_info = error_string.ToLower();
            if (err_info.Contains("not") && err_info.Contains("enough") && err_info.Contains("space"))
                return StringEnum.error_type.not_enough_space;
            if (err_info.Contains("network") && err_info.Contains("error"))
                return StringEnum.error_type.network_error;
            if (err_info.Contains("file") && err_info.Contains("not") && err_info.Contains("found"))
                return StringEnum.error_type.file_not_found;
            if (err_info.Contains("create") && err_info.Contains("file"))
                return StringEnum.error_type.cannot_create_file;
            if (err_info.Contains("local") && err_info.Contains("offline") && err_info.Contains("abnormal"))
                return StringEnum.error_type.local_offline_abnormal;
            if (err_info.Contains("local") && err_info.Contains("offline") && err_info.Contains("normal"))
                return StringEnum.error_type.local_offline_normal;
            // Checked after the local tests but before the remote ones, so text containing
            // "peerdisconnected" together with remote, offline and abnormal still maps to the
            // local case.
            if (err_info.Contains("peerdisconnected"))
                return StringEnum.error_type.local_offline_abnormal;
            if (err_info.Contains("remote") && err_info.Contains("offline") && err_info.Contains("abnormal"))
                return StringEnum.error_type.remote_offline_abnormal;
            if (err_info.Contains("remote") && err_info.Contains("offline") && err_info.Contains("normal"))
                return StringEnum.error_type.remote_offline_normal;
            if (err_info.Contains("not") && err_info.Contains("support") && err_info.Contains("collection"))
                return StringEnum.error_type.not_support_collection;
            if (err_info.Contains("not") && err_info.Contains("support") && err_info.Contains("filetype"))
                return StringEnum.error_type.not_support_filetype;
            return StringEnum.error_type.unknown_error_type;
        }

        /// <summary>
        /// Parses a "&lt;local&gt;to&lt;remote&gt;" device string, lowercased and split at the
        /// first "to". The local side picks phone, pad or else pc; the remote side picks phone, pad
        /// or else pc, then android, ios or window as the platform. Example: "PhoneToPC_Windows"
        /// becomes "phonetopc_windows", splits at index 5 into "phone" and "pc_windows", and
        /// returns phone_to_pc_windows. A null string, or a remote side naming no known platform,
        /// returns peer_device_null. The string must contain "to", because the index goes straight
        /// to Substring.
        /// </summary>
        private StringEnum.peer_device get_peer_device(string devicestring)
        {
            var ret = StringEnum.peer_device.peer_device_null;
            if (devicestring == null)
                return ret;

            // Lowercased once so every Contains test below matches in any case.
            devicestring = devicestring.ToLower();
            const string split_mark = "to";
            int idx = devicestring.IndexOf(split_mark);
            var local = devicestring.Substring(0, idx);
            var remote = devicestring.Substring(idx + split_mark.Length);

            // The local side only decides phone, pad or pc; its platform text is never examined.
            if (local.Contains("phone"))
            {
                if (remote.Contains("phone"))
                {
                    if (remote.Contains("android"))
                        ret = StringEnum.peer_device.phone_to_phone_android;
                    else if (remote.Contains("ios"))
                        ret = StringEnum.peer_device.phone_to_phone_iOS;
                    else if (remote.Contains("window"))
                        ret = StringEnum.peer_device.phone_to_phone_windows;
                }
                else if (remote.Contains("pad"))
                {
                    if (remote.Contains("android"))
                        ret = StringEnum.peer_device.phone_to_pad_android;
                    else if (remote.Contains("ios"))
                        ret = StringEnum.peer_device.phone_to_pad_iOS;
                    else if (remote.Contains("window"))
                        ret = StringEnum.peer_device.phone_to_pad_windows;
                }
                else
                {
                    // A remote side naming neither phone nor pad is treated as a pc.
                    if (remote.Contains("android"))
                        ret = StringEnum.peer_device.phone_to_pc_android;
                    else if (remote.Contains("ios"))
                        ret = StringEnum.peer_device.phone_to_pc_iOS;
                    else if (remote.Contains("window"))
                        ret = StringEnum.peer_device.phone_to_pc_windows;
                }
            }
            else if (local.Contains("pad"))
            {
                if (remote.Contains("phone"))
                {
                    if (remote.Contains("android"))
                        ret = StringEnum.peer_device.pad_to_phone_android;
                    else if (remote.Contains("ios"))
                        ret = StringEnum.peer_device.pad_to_phone_iOS;
                    else if (remote.Contains("window"))
                        ret = StringEnum.peer_device.pad_to_phone_windows;
                }
                else if (remote.Contains("pad"))
                {
                    if (remote.Contains("android"))
                        ret = StringEnum.peer_device.pad_to_pad_android;
                    else if (remote.Contains("ios"))
                        ret = StringEnum.peer_device.pad_to_pad_iOS;
                    else if (remote.Contains("window"))
                        ret = StringEnum.peer_device.pad_to_pad_windows;
                }
                else
                {
                    if (remote.Contains("android"))
                        ret = StringEnum.peer_device.pad_to_pc_android;
                    else if (remote.Contains("ios"))
                        ret = StringEnum.peer_device.pad_to_pc_iOS;
                    else if (remote.Contains("window"))
                        ret = StringEnum.peer_device.pad_to_pc_windows;
                }
            }
            else
            {
                if (remote.Contains("phone"))
                {
                    if (remote.Contains("android"))
                        ret = StringEnum.peer_device.pc_to_phone_android;
                    else if (remote.Contains("ios"))
                        ret = StringEnum.peer_device.pc_to_phone_iOS;
                    else if (remote.Contains("window"))
                        ret = StringEnum.peer_device.pc_to_phone_windows;
                }
                else if (remote.Contains("pad"))
                {
                    if (remote.Contains("android"))
                        ret = StringEnum.peer_device.pc_to_pad_android;
                    else if (remote.Contains("ios"))
                        ret = StringEnum.peer_device.pc_to_pad_iOS;
                    else if (remote.Contains("window"))
                        ret = StringEnum.peer_device.pc_to_pad_windows;
                }
                else
                {
                    if (remote.Contains("android"))
                        ret = StringEnum.peer_device.pc_to_pc_android;
                    else if (remote.Contains("ios"))
                        ret = StringEnum.peer_device.pc_to_pc_iOS;
                    else if (remote.Contains("window"))
                        ret = StringEnum.peer_device.pc_to_pc_windows;
                }
            }
            // Still peer_device_null if no platform test matched in the chosen branch.
            return ret;
        }

        /// <summary>
        /// Derives the parameter key from the value's runtime type: four StringEnum types and the
        /// System.Windows.Duration type name get explicit keys, any Exception becomes
        /// "error_message", and every other type uses the text after the last dot of its full name,
        /// so StringEnum.peer_device becomes "peer_device". A null value throws at GetType.
        /// </summary>
        private string toKeyName(object v)
        {
            if (v.GetType() == typeof(StringEnum.retry_cnt))
                return "retry_cnt";
            if (v.GetType() == typeof(StringEnum.filesize))
                return "filesize";
            if (v.GetType() == typeof(StringEnum.file_count))
                return "file_count";
            if (v.GetType() == typeof(StringEnum.speed))
                return "speed";
            if (v.GetType().ToString() == "System.Windows.Duration")
                return "duration";
            if (v is Exception)
                return "error_message";

            string typeName = v.GetType().ToString();
            // With no dot in the name, LastIndexOf returns -1 and the whole name is kept.
            return typeName.Substring(typeName.LastIndexOf('.') + 1);
        }

        /// <summary>
        /// Turns a value into the text sent with its key. Bucket enums index a label array by their
        /// numeric value, so each array must list one label per member in the enum's declaration
        /// order, starting at zero. error_message, device_model and every type without a branch
        /// fall back to their own ToString, and exceptions give their Message.
        /// </summary>
        private string toString(object v)
        {
            if (v.GetType() == typeof(StringEnum.ui_ratio))
            {
                string[] ui_ratio_s = { "<1%", ">=1%, <3%", ">=3%, <5%", ">=5%, <7%", ">=7%, <10%", ">=10%" };
                return ui_ratio_s[(int)v];
            }
            else if (v.GetType() == typeof(StringEnum.result))
            {
                // The setParams_ methods here assign only success or failed.
                string[] result_s = { "success: 启动成功", "failed: 启动时间超过30s", "canceled：30秒内没有成功，用户取消" };
                return result_s[(int)v];
            }
            else if (v.GetType() == typeof(StringEnum.filesize_g))
            {
                string[] filesize_g_s = { ">=10K, <50K",
                    ">=50K, <100K",
                    ">=100K, <300K",
                    ">=300K, <500K",
                    ">=500K, <1M",
                    ">=1M, <2M",
                    ">=2M, <3M",
                    ">=3M, <5M",
                    ">=5M, <10M",
                    ">=10M, <15M",
                    ">=15M, <20M",
                    ">=20M, <30M",
                    ">=30M, <50M",
                    ">=50M, <100M",
                    ">=100M, <300M",
                    ">=300M, <500M",
                    ">=500M, <1G",
                    ">=1G, <2G",
                    ">=2G, <3G",
                    ">=3G, <5G",
                    ">=5G, <10G",
                    ">=10G"  };
                return filesize_g_s[(int)v];
            }
            else if (v.GetType() == typeof(StringEnum.connect_ratio))
            {
                string[] connect_ratio_s = { "<1%",
                    ">=1%, <2%",
                    ">=2%, <3%",
                    ">=3%, <4%",
                    ">=4%, <5%",
                    ">=5%, <7%",
                    ">=7%, <10%",
                    ">=10%, <15%",
                    ">=15%, <20%",
                    ">=20%, <25%",
                    ">=25%, <30%",
                    ">=30%, <40%",
                    ">=40%, <50%",
                    ">=50%" };
                return connect_ratio_s[(int)v];

            }
            else if (v.GetType() == typeof(StringEnum.file_count_g))
            {
                // The first three labels are single counts, for the values get_file_count_g casts
                // directly.
                string[] file_count_g_s = {
                    "1",
                    "2",
                    "3",
                    ">3, <=5",
                    ">5, <=10",
                    ">10, <=20",
                    ">20, <=30",
                    ">30, <=50",
                    ">50, <=100",
                    ">100, <=200",
                    ">200, <=300",
                    ">300, <=500",
                    ">500, <=1K",
                    ">1K, <=2K",
                    ">2K, <=3K",
                    ">3K, <=5K",
                    ">5K, <=10K",
                    ">10K" };
                return file_count_g_s[(int)v];
            }
            else if (v.GetType() == typeof(StringEnum.connect_time))
            {
                string[] connect_time_s = {
                    "<0.1s",
                    ">=0.1s, <0.3",
                    ">=0.3s, <0.5",
                    ">=0.5s, <0.7",
                    ">=0.7s, <1s",
                    ">=1s, <1.5s",
                    ">=1.5s, <2s",
                    ">=2s, <2.5s",
                    ">=2.5s, <3s",
                    ">=3s, <5s",
                    ">=5s, <7s",
                    ">=7s, <10s",
                    ">10s" };
                return connect_time_s[(int)v];
            }
            else if (v.GetType() == typeof(StringEnum.duration_g))
            {
                // The first five labels match the seconds 0 to 4 that get_duration_g casts
                // directly.
                string[] duration_g_s = { "0", "1", "2", "3", "4", ">=5, <10", ">=10, <13", ">=13" };
                return duration_g_s[(int)v];
            }
            else if (v.GetType() == typeof(StringEnum.total_cnt_g))
            {
                string[] total_cnt_g_s = { "[1,50]", ">50, <=60", ">60, <=70", ">70, <=80", ">80, <=90", ">90, <=100",
                    ">100, <=150", ">150, <=200", ">200, <=300", ">300, <=500", ">500, <=1K", ">1K, <=2K",
                    ">2K"
                };

                return total_cnt_g_s[(int)v];
            }
            else if (v.GetType() == typeof(StringEnum.error_message))
            {
                // error_message and device_model wrap free text, so their own ToString supplies
                // the value.
                return v.ToString();
            }
            else if (v.GetType() == typeof(StringEnum.device_model))
            {
                return v.ToString();
            }
            else if (v is Exception)
                return (v as Exception).Message;
            else if (v.GetType() == typeof(StringEnum.speed_g))
            {
                string[] speed_g = { "<1KB/s",
                    ">=1KB/s, < 10KB/s",
                    ">=10KB/s, < 50KB/s",
                    ">=50KB/s, < 100KB/s",
                    ">=100KB/s, < 300KB/s",
                    ">=300KB/s, < 500KB/s",
                    ">=500KB/s, < 1MB/s",
                    ">=1MB/s, < 1.5MB/s",
                    ">=1.5MB/s, < 2MB/s",
                    ">=2MB/s, < 2.5MKB/s",
                    ">=2.5MB/s, < 3MB/s",
                    ">=3MB/s, < 4MB/s",
                    ">=4MB/s, < 5MB/s",
                    ">=5MB/s, < 6MB/s",
                    ">=6MB/s, < 7MB/s",
                    ">=7MB/s, < 8MB/s",
                    ">=8MB/s, < 9MB/s",
                    ">=9MB/s, < 10MB/s",
                    ">10M/s" };
                return speed_g[(int)v];
            }

            else if (v.GetType() == typeof(StringEnum.write_ratio))
            {
                string[] write_ratio = { "<1%",
                    ">=1%, <3%",
                    ">=3%, <5%",
                    ">=5%, <7%",
                    ">=7%, <10%",
                    ">=10%, <12%",
                    ">=12%, <15%",
                    ">=15%, <20%",
                    ">=20%, <30%",
                    ">=30%, <40%",
                    ">=40%, <50%",
                    ">=50%" };
                return write_ratio[(int)v];
            }
            else if (v.GetType() == typeof(StringEnum.read_ratio))
            {
                string[] read_ratio = { "<1%",
                    ">=1%, <3%",
                    ">=3%, <5%",
                    ">=5%, <7%",
                    ">=7%, <10%",
                    ">=10%, <12%",
                    ">=12%, <15%",
                    ">=15%, <20%",
                    ">=20%, <30%",
                    ">=30%, <40%",
                    ">=40%, <50%",
                   ">=50%, <60%",
                    ">=60%, <70%",
                    ">=70%, <80%",
                    ">=80%, <90%",
                    ">=90%" };
                return read_ratio[(int)v];
            }
            else if (v.GetType() == typeof(StringEnum.failed_cnt_g))
            {
                // Shares total_cnt_g's first ten labels and ends with ">500", matching the cast in
                // get_failed_cnt_g.
                string[] failed_cnt_g_s = { "[1,50]", ">50, <=60", ">60, <=70", ">70, <=80", ">80, <=90", ">90, <=100",
                    ">100, <=150", ">150, <=200", ">200, <=300", ">300, <=500", ">500"  };
                return failed_cnt_g_s[(int)v];
            }
            else if (v.GetType() == typeof(StringEnum.cancel_cnt_g))
            {
                // Same labels as failed_cnt_g; set_action_result reports only b1_50 here.
                string[] cancel_cnt_g_s = { "[1,50]", ">50, <=60", ">60, <=70", ">70, <=80", ">80, <=90", ">90, <=100",
                    ">100, <=150", ">150, <=200", ">200, <=300", ">300, <=500", ">500"  };
                return cancel_cnt_g_s[(int)v];
            }
            else
                return v.ToString();
        }

        /// <summary>
        /// Appends one pair per call with no check for an existing key, so the order of AddParams
        /// calls in a setParams_ method is the order the pairs are sent. The value is formatted
        /// before the key is derived; both depend only on the value's runtime type.
        /// </summary>
        private void AddParams(object v)
        {
            ParamPair p = new ParamPair();
            p.Value = toString(v);
            p.Key = toKeyName(v);
            param.Add(p);
        }

        /// <summary>
        /// Restarts timing and stores the inputs for the setParams_ methods. Calling Start again
        /// before Stop discards the earlier timing and inputs, so only the latest call counts.
        /// </summary>
        public void Start(object inputParam1 = null, object inputParam2 = null, object inputParam3 = null)
        {
            // Start the stopwatch at the beginning of the function.
            _Stopwatch.Reset();
            _Stopwatch.Start();
            // Marks a pending measurement so that exactly one following Stop reports it.
            _is_TimerStarted = true;
            this.inputParam1 = inputParam1;
            this.inputParam2 = inputParam2;
            this.inputParam3 = inputParam3;
        }

        /// <summary>
        /// Ends the measurement begun by Start, builds the pairs for Action and sends the event. It
        /// returns at once unless Start ran since the last Stop, so repeated Stop calls report
        /// once. Exceptions inside the try are caught and dropped: if a setParams_ method throws,
        /// for example on a null input or an unparsable number, the TrackEvent call after it is
        /// skipped and no event is sent for that cycle, while pairs added before the throw stay in
        /// param.
        /// </summary>
        public void Stop(int errorCode = 0, object Result = null)
        {
            if (!_is_TimerStarted)
                return;
            // Cleared first, so even if building the pairs fails, a later Stop will not report
            // this cycle again.
            _is_TimerStarted = false;
            //stop timer
            _Stopwatch.Stop();
            // ts must be captured before the dispatch, since every duration and speed pair reads
            // it.
            ts = _Stopwatch.Elapsed;
            _Stopwatch.Reset();

            // Stored in fields because the setParams_ methods take no arguments and read them from
            // there.
            stopResult = Result;
            this.errorCode = errorCode;

            try
            {
                // Each case calls the method named after its action; that method rechecks Action
                // itself.
                switch (Action)
                {
                    case (AnyShareAction.TS_SpeedSendGeneralAP):
                        setParams_TS_SpeedSendGeneralAP();
                        break;
                    case (AnyShareAction.TS_SpeedSendGeneralLAN):
                        setParams_TS_SpeedSendGeneralLAN();
                        break;
                    case (AnyShareAction.TS_SpeedSendActualAP):
                        setParams_TS_SpeedSendActualAP();
                        break;
                    case (AnyShareAction.TS_SpeedSendActualLAN):
                        setParams_TS_SpeedSendActualLAN();
                        break;
                    case (AnyShareAction.TS_SpeedReceivedGeneralAP):
                        setParams_TS_SpeedReceivedGeneralAP();
                        break;
                    case (AnyShareAction.TS_SpeedReceivedGeneralLAN):
                        setParams_TS_SpeedReceivedGeneralLAN();
                        break;
                    case (AnyShareAction.TS_SpeedReceivedActualAP):
                        setParams_TS_SpeedReceivedActualAP();
                        break;
                    case (AnyShareAction.TS_SpeedReceivedActualLAN):
                        setParams_TS_SpeedReceivedActualLAN();
                        break;
                    case (AnyShareAction.TS_SlowDetails1):
                        setParams_TS_SlowDetails1();
                        break;
                    case (AnyShareAction.TS_SlowDetails2):
                        setParams_TS_SlowDetails2();
                        break;
                    case (AnyShareAction.TS_ConnectToAP):
                        setParams_TS_ConnectToAP();
                        break;
                    case (AnyShareAction.TS_ScanDevices):
                        // This is the only call, and it passes 1 as the scanned device count.
                        setParams_TS_ScanDevices(1);
                        break;
                    case (AnyShareAction.TS_StartHotspot):
                        setParams_TS_StartHotspot();
                        break;
                    case (AnyShareAction.TS_ConnectChannel):
                        setParams_TS_ConnectChannel();
                        break;
                    case (AnyShareAction.TS_ListenChannel):
                        setParams_TS_ListenChannel();
                        break;
                    case (AnyShareAction.TS_SendActionResult):
                        setParams_TS_SendActionResult();
                        break;
                    case (AnyShareAction.TS_ReceivedActionResult):
                        setParams_TS_ReceivedActionResult();
                        break;
                    case (AnyShareAction.TS_SendResult):
                        setParams_TS_SendResult();
                        break;
                    case (AnyShareAction.TS_SendError):
                        setParams_TS_SendError();
                        break;
                    case (AnyShareAction.TS_ReceivedResult):
                        setParams_TS_ReceivedResult();
                        break;
                    case (AnyShareAction.TS_ReceivedError):
                        setParams_TS_ReceivedError();
                        break;
                    // Actions without a case add no pairs but are still tracked, with whatever
                    // param already holds.
                    default:
                        break;
                }
                // Sent after the dispatch with an empty label and a count of 1; ReaperHelper reads
                // Action and param from this object.
                ReaperHelper.TrackEvent(this, "", 1);
            }
            catch (Exception e)
            {
                string err = e.Message;
            }
        }

        /// <summary>
        /// Reports result, raw duration, duration bucket and device model for an access-point
        /// connection. The model comes from the first Start input; a null input or one with empty
        /// text is replaced by the literal "deviceModel is null", so this pair never has empty
        /// text.
        /// </summary>
        void setParams_TS_ConnectToAP()
        {

            // Each setParams_ method repeats this check, so calling one for a different action
            // adds nothing.
            if (Action != AnyShareAction.TS_ConnectToAP)
                return;

            // errorCode 0 is success; any other value is failed.
            StringEnum.result r = errorCode == 0 ? StringEnum.result.success : StringEnum.result.failed;    //result
            AddParams(r);

            StringEnum.duration du = new StringEnum.duration(ts);    //duration
            AddParams(du);

            StringEnum.duration_g du_g = get_duration_g(ts);    //duration_g
            AddParams(du_g);

            string deviceModel = (inputParam1 == null || inputParam1.ToString().Length < 1) ? "deviceModel is null" : inputParam1.ToString();
            StringEnum.device_model dm = new StringEnum.device_model(deviceModel);    //device_model
            AddParams(dm);
        }

        /// <summary>
        /// Reports result, peer device and count buckets for a whole send or receive action. The
        /// second Start input is the total count and stopResult is subtracted from it, e.g. total
        /// 120 and result 100 give 20 failed, which falls in the first failed_cnt_g range. The
        /// first input must be non-null: its ToString runs outside the inner try, so a null throws
        /// to Stop and no event is sent.
        /// </summary>
        void set_action_result()
        {
            StringEnum.result r = errorCode == 0 ? StringEnum.result.success : StringEnum.result.failed;    //result
            AddParams(r);

            string device_p = inputParam1.ToString();
            var peer_device = get_peer_device(device_p);
            AddParams(peer_device);//peer_device

            // Parse failures here are caught and dropped, so the event still goes out with the
            // pairs added before the failure: only result, peer_device and total_cnt_g if
            // stopResult is null or not a number.
            try
            {
                AddParams(get_total_cnt_g(int.Parse(inputParam2.ToString())));//total_cnt_g


                // The difference between the total and stopResult is taken as the failed count.
                int failed = int.Parse(inputParam2.ToString()) - int.Parse(stopResult.ToString());


                AddParams(get_failed_cnt_g(failed));//failed_cnt_g

                // The cancel bucket is a constant, not derived from the inputs.
                AddParams(StringEnum.cancel_cnt_g.b1_50);//cancel_cnt_g
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reports exact figures for a transfer: peer device, byte size from the second input, file
        /// count from the third, a speed in bytes per second and the duration. All three inputs
        /// must be non-null and the parsed ones numeric, or the exception reaches Stop and no event
        /// is sent.
        /// </summary>
        void set_ts_actuals()
        {
            string device_p = inputParam1.ToString();
            var peer_device = get_peer_device(device_p);
            AddParams(peer_device);//peer_device

            // The second input's text must parse as a long; the raw value also feeds the speed
            // below.
            long filesize_raw = long.Parse(inputParam2.ToString());
            StringEnum.filesize fs = new StringEnum.filesize(filesize_raw);
            AddParams(fs);//filesize

            // The third input's text must parse as an int.
            StringEnum.file_count filecount = new StringEnum.file_count(int.Parse(inputParam3.ToString()));
            AddParams(filecount); //file_count

            // Elapsed time in whole milliseconds, raised to 1 when zero so the division below
            // never divides by zero.
            long elapsed = (long)ts.TotalMilliseconds;
            if (elapsed == 0)
                elapsed = 1;
            // Size times 1000 over milliseconds gives bytes per second by integer division:
            // 5,000,000 bytes in 2000 ms gives 2,500,000.
            StringEnum.speed s = new StringEnum.speed((int)(filesize_raw * 1000 / elapsed));
            AddParams(s);//speed

            StringEnum.duration du = new StringEnum.duration(ts);    //duration
            AddParams(du);
        }

        /// <summary>
        /// Takes the same inputs as set_ts_actuals, but sends size and speed as buckets while the
        /// file count and duration stay exact.
        /// </summary>
        void set_ts_generals()
        {
            string device_p = inputParam1.ToString();
            var peer_device = get_peer_device(device_p);
            AddParams(peer_device);//peer_device

            long filesize_raw = long.Parse(inputParam2.ToString());
            StringEnum.filesize_g fs = get_filesize_g(filesize_raw);
            AddParams(fs);//filesize_g

            StringEnum.file_count filecount = new StringEnum.file_count(int.Parse(inputParam3.ToString()));
            AddParams(filecount); //file_count

            long elapsed = (long)ts.TotalMilliseconds;
            if (elapsed == 0)
                elapsed = 1;
            // The rate is computed in floating point before bucketing: 5,000,000 bytes in 2000 ms
            // is 2,500,000 B/s, which lies between 2 MB (2,097,152) and 2.5 MB (2,621,440) and
            // returns b2_2dot5M.
            StringEnum.speed_g s = get_speed_g((double)filesize_raw * 1000 / elapsed);
            AddParams(s);//speed_g

            StringEnum.duration du = new StringEnum.duration(ts);    //duration
            AddParams(du);

        }

        /// <summary>
        /// Reports result, peer device and the byte size from the second input, both exact and as a
        /// bucket; send and receive results share it.
        /// </summary>
        void set_result()
        {
            StringEnum.result r = errorCode == 0 ? StringEnum.result.success : StringEnum.result.failed;    //result
            AddParams(r);

            string device_p = inputParam1.ToString();
            var peer_device = get_peer_device(device_p);
            AddParams(peer_device);//peer_device

            long filesize_raw = long.Parse(inputParam2.ToString());
            StringEnum.filesize fs = new StringEnum.filesize(filesize_raw);
            AddParams(fs);//filesize
            StringEnum.filesize_g r_fs = get_filesize_g(filesize_raw);
            AddParams(r_fs);//filesize_g
        }

        /// <summary>
        /// The send and receive, AP and LAN, general variants differ only in Action, which becomes
        /// the event name; their pairs come from set_ts_generals.
        /// </summary>
        void setParams_TS_SpeedSendGeneralAP()
        {
            if (Action != AnyShareAction.TS_SpeedSendGeneralAP)
                return;

            set_ts_generals();
        }

        void setParams_TS_SpeedSendGeneralLAN()
        {
            if (Action != AnyShareAction.TS_SpeedSendGeneralLAN)
                return;
            set_ts_generals();
        }

        /// <summary>
        /// The actual variants likewise differ only in Action and share set_ts_actuals.
        /// </summary>
        void setParams_TS_SpeedSendActualAP()
        {
            if (Action != AnyShareAction.TS_SpeedSendActualAP)
                return;

            set_ts_actuals();
        }

        void setParams_TS_SpeedSendActualLAN()
        {
            if (Action != AnyShareAction.TS_SpeedSendActualLAN)
                return;

            set_ts_actuals();
        }
        void setParams_TS_SpeedReceivedGeneralAP()
        {
            if (Action != AnyShareAction.TS_SpeedReceivedGeneralAP)
                return;

            set_ts_generals();
        }

        void setParams_TS_SpeedReceivedGeneralLAN()
        {
            if (Action != AnyShareAction.TS_SpeedReceivedGeneralLAN)
                return;
            set_ts_generals();
        }

        void setParams_TS_SpeedReceivedActualAP()
        {
            if (Action != AnyShareAction.TS_SpeedReceivedActualAP)
                return;

            set_ts_actuals();
        }

        void setParams_TS_SpeedReceivedActualLAN()
        {
            if (Action != AnyShareAction.TS_SpeedReceivedActualLAN)
                return;

            set_ts_actuals();
        }


        /// <summary>
        /// Reports five slowness buckets computed from constants rather than from the Start inputs
        /// or the measured time. With these values every ratio lands in its 3–5% band, since 0.03
        /// meets each "&gt;= 0.03" test, and 10 s is 10000 ms, which returns gt10 for the connect
        /// time.
        /// </summary>
        void setParams_TS_SlowDetails1()
        {
            if (Action != AnyShareAction.TS_SlowDetails1)
                return;

            double uiRatio_raw = 0.03;
            double writeRatio_raw = 0.03;
            double readRatio_raw = 0.03;
            double connectRatio_raw = 0.03;
            TimeSpan connectTime_raw = TimeSpan.FromSeconds(10);

            StringEnum.ui_ratio uiRatio = get_ui_ratio(uiRatio_raw);    //ui_ratio
            StringEnum.connect_ratio connectRatio = get_connect_ratio(connectRatio_raw);   //connect_ratio
            StringEnum.connect_time connectTime = get_connect_time(connectTime_raw);    //connect_time
            StringEnum.write_ratio writeRatio = get_write_ratio(writeRatio_raw);  //write_ratio
            StringEnum.read_ratio readRatio = get_read_ratio(readRatio_raw);      //read_ratio

            AddParams(uiRatio);
            AddParams(connectRatio);
            AddParams(connectTime);
            AddParams(writeRatio);
            AddParams(readRatio);
        }

        /// <summary>
        /// Reports a retry count of 3 and the android device type; neither depends on the Start
        /// inputs or the timing.
        /// </summary>
        void setParams_TS_SlowDetails2()
        {
            if (Action != AnyShareAction.TS_SlowDetails2)
                return;
            StringEnum.retry_cnt rc = new StringEnum.retry_cnt(3);
            StringEnum.device_type devType = StringEnum.device_type.android;

            AddParams(rc);
            AddParams(devType);
        }

        /// <summary>
        /// Reports result, duration, its bucket, a pc_windows device and the device model. Unlike
        /// the access-point connection, the model is read from the second Start input, with the
        /// same placeholder text when it is null or empty.
        /// </summary>
        void setParams_TS_StartHotspot()
        {
            if (Action != AnyShareAction.TS_StartHotspot)
                return;

            StringEnum.result r = errorCode == 0 ? StringEnum.result.success : StringEnum.result.failed;    //result
            AddParams(r);

            StringEnum.duration du = new StringEnum.duration(ts);    //duration
            AddParams(du);

            StringEnum.duration_g du_g = get_duration_g(ts);    //duration_g
            AddParams(du_g);

            object deviceModel = inputParam2;

            // The device is fixed here, independent of any input.
            StringEnum.device ds = StringEnum.device.pc_windows;
            AddParams(ds);

            if (deviceModel == null || deviceModel.ToString().Length < 1) deviceModel = "deviceModel is null";
            StringEnum.device_model dm = new StringEnum.device_model(deviceModel.ToString());    //device_model
            AddParams(dm);
        }

        /// <summary>
        /// Reports result, duration, its bucket, the network type and the device count passed in by
        /// Stop.
        /// </summary>
        void setParams_TS_ScanDevices(int nDevice_count)
        {

            if (Action != AnyShareAction.TS_ScanDevices)
                return;

            StringEnum.result r = errorCode == 0 ? StringEnum.result.success : StringEnum.result.failed;    //result
            AddParams(r);

            StringEnum.duration du = new StringEnum.duration(ts);    //duration
            AddParams(du);

            StringEnum.duration_g du_g = get_duration_g(ts);    //duration_g
            AddParams(du_g);

            StringEnum.network_type nt = StringEnum.network_type.LAN;        //network_type
            // AP is chosen only when the first input's text is "AP" in any case; null or any other
            // text leaves LAN.
            if (inputParam1 != null && inputParam1.ToString().ToUpper().CompareTo("AP") == 0)
                nt = StringEnum.network_type.AP;
            AddParams(nt);

            StringEnum.device_count dc = new StringEnum.device_count(nDevice_count); //device_count
            AddParams(dc);

        }

        /// <summary>
        /// Reports result, duration, its bucket and an error message taken from Stop's Result, with
        /// "no errors" when no result was given.
        /// </summary>
        void setParams_TS_ConnectChannel()
        {
            if (Action != AnyShareAction.TS_ConnectChannel)
                return;

            StringEnum.result r = errorCode == 0 ? StringEnum.result.success : StringEnum.result.failed;    //result
            AddParams(r);

            StringEnum.duration du = new StringEnum.duration(ts);    //duration
            AddParams(du);

            StringEnum.duration_g du_g = get_duration_g(ts);    //duration_g
            AddParams(du_g);

            // The message comes from the result's text, not from errorCode.
            string stopRet = (stopResult == null) ? "no errors" : stopResult.ToString();
            StringEnum.error_message errorMsg = new StringEnum.error_message(stopRet);    //error_message
            AddParams(errorMsg);
        }

        /// <summary>
        /// Adds no pairs, so the event for this action carries only what param already holds.
        /// </summary>
        void setParams_TS_ListenChannel()
        {
            if (Action != AnyShareAction.TS_ListenChannel)
                return;
        }

        /// <summary>
        /// Send and receive action results share set_action_result; only Action tells them apart.
        /// </summary>
        void setParams_TS_SendActionResult()
        {
            if (Action != AnyShareAction.TS_SendActionResult)
                return;

            set_action_result();
        }

        void setParams_TS_ReceivedActionResult()
        {
            if (Action != AnyShareAction.TS_ReceivedActionResult)
                return;

            set_action_result();
        }

        void setParams_TS_SendResult()
        {
            if (Action != AnyShareAction.TS_SendResult)
                return;

            set_result();
        }

        /// <summary>
        /// Reports the peer device, an error_type classified from Stop's Result text and that text
        /// itself. A null result becomes "no errors", which get_error_type classes as
        /// unknown_error_type. The first Start input must be non-null.
        /// </summary>
        void setParams_TS_SendError()
        {
            if (Action != AnyShareAction.TS_SendError)
                return;

            string device_p = inputParam1.ToString();
            var peer_device = get_peer_device(device_p);
            AddParams(peer_device);//peer_device

            string stopRet = (stopResult == null) ? "no errors" : stopResult.ToString();
            var er_type = get_error_type(stopRet);
            AddParams(er_type);

            StringEnum.error_message errorMsg = new StringEnum.error_message(stopRet);
            AddParams(errorMsg);
        }

        void setParams_TS_ReceivedResult()
        {
            if (Action != AnyShareAction.TS_ReceivedResult)
                return;

            set_result();
        }

        /// <summary>
        /// Builds the same three pairs as setParams_TS_SendError, for the receiving side.
        /// </summary>
        void setParams_TS_ReceivedError()
        {
            if (Action != AnyShareAction.TS_ReceivedError)
                return;

            string device_p = inputParam1.ToString();
            var peer_device = get_peer_device(device_p);
            AddParams(peer_device);//peer_device

            string stopRet = (stopResult == null) ? "no errors" : stopResult.ToString();
            var er_type = get_error_type(stopRet);
            AddParams(er_type);

            StringEnum.error_message errorMsg = new StringEnum.error_message(stopRet);
            AddParams(errorMsg);
        }


        /// <summary>
        /// Times the interval between Start and Stop; Stop resets it after reading Elapsed.
        /// </summary>
        System.Diagnostics.Stopwatch _Stopwatch = new System.Diagnostics.Stopwatch();

        /// <summary>
        /// True from Start until the next Stop; Stop checks it to ignore calls with no pending
        /// Start.
        /// </summary>
        bool _is_TimerStarted = false;


    }
}
