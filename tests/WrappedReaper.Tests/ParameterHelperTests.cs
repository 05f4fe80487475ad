/*
 * Tests which key/value pairs ParameterHelper records for each AnyShareAction. Run drives one
 * helper through Start with up to three inputs and then Stop with an error code and a result, and
 * returns its param list. Tests check key order through Keys and values by key through Pairs. The
 * expected values show sizes, counts and ratios put into range groups, peer-device names passed
 * through or replaced, and error types taken from the error text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WrappedReaper;
using Xunit;

namespace WrappedReaper.Tests
{
    public class ParameterHelperTests
    {
        internal static List<ParamPair> Run(AnyShareAction action, int errorCode, object result, params object[] inputs)
        {
            var helper = new ParameterHelper(action);
            // ElementAtOrDefault gives null for a missing input, so Start always gets three
            // arguments; Run(TS_StartHotspot, 0, null) passes three nulls, and the helper then
            // records "deviceModel is null".
            helper.Start(inputs.ElementAtOrDefault(0), inputs.ElementAtOrDefault(1), inputs.ElementAtOrDefault(2));
            helper.Stop(errorCode, result);
            return helper.param;
        }

        static Dictionary<string, string> Pairs(List<ParamPair> param)
        {
            // ToDictionary throws on a duplicate key, so each Pairs call also checks that no key
            // is recorded twice.
            return param.ToDictionary(p => p.Key, p => p.Value);
        }

        static string[] Keys(List<ParamPair> param)
        {
            return param.Select(p => p.Key).ToArray();
        }

        [Fact]
        public void TransferSpeedGroupsGeneralAndGivesActualFiguresRaw()
        {
            // 3 * 1024 * 1024 = 3145728 bytes, which is expected to fall in the ">=3M, <5M" group.
            var general = Run(AnyShareAction.TS_SpeedSendGeneralLAN, 0, null, "pc_to_phone_android", 3 * 1024 * 1024, 5);
            Assert.Equal(new[] { "peer_device", "filesize_g", "file_count", "speed_g", "duration" }, Keys(general));
            var g = Pairs(general);
            Assert.Equal("pc_to_phone_android", g["peer_device"]);
            Assert.Equal(">=3M, <5M", g["filesize_g"]);
            Assert.Equal("5", g["file_count"]);
            // The speed depends on timing, so only its leading < or > is checked; the duration
            // only has to parse as a TimeSpan.
            Assert.Matches("^[<>]", g["speed_g"]);
            TimeSpan.Parse(g["duration"]);

            // The Actual variants give raw figures: the size 2048 comes back as "2048", and the
            // speed is a plain positive integer.
            var actual = Run(AnyShareAction.TS_SpeedReceivedActualAP, 0, null, "phone_to_pc_windows", 2048, 1);
            Assert.Equal(new[] { "peer_device", "filesize", "file_count", "speed", "duration" }, Keys(actual));
            var a = Pairs(actual);
            Assert.Equal("2048", a["filesize"]);
            Assert.True(int.Parse(a["speed"]) > 0);
        }

        [Fact]
        public void SlowDetailsGroupTheirFigures()
        {
            // The slow-detail actions take no inputs, so every figure checked here comes from the
            // helper itself.
            var one = Pairs(Run(AnyShareAction.TS_SlowDetails1, 0, null));
            Assert.Equal(">=3%, <5%", one["ui_ratio"]);
            Assert.Equal(">=3%, <4%", one["connect_ratio"]);
            Assert.Equal(">10s", one["connect_time"]);
            Assert.Equal(">=3%, <5%", one["write_ratio"]);
            Assert.Equal(">=3%, <5%", one["read_ratio"]);

            var two = Pairs(Run(AnyShareAction.TS_SlowDetails2, 0, null));
            Assert.Equal("3", two["retry_cnt"]);
            Assert.Equal("android", two["device_type"]);
        }

        [Fact]
        public void ConnectionStepsGiveTheirPairs()
        {
            // For TS_StartHotspot the first input is not used; the second becomes device_model.
            var hotspot = Run(AnyShareAction.TS_StartHotspot, 0, null, "ignored", "Surface Pro");
            Assert.Equal(new[] { "result", "duration", "duration_g", "device", "device_model" }, Keys(hotspot));
            var h = Pairs(hotspot);
            Assert.Equal("success: 启动成功", h["result"]);
            Assert.Equal("0", h["duration_g"]);
            Assert.Equal("pc_windows", h["device"]);
            Assert.Equal("Surface Pro", h["device_model"]);
            Assert.Equal("deviceModel is null", Pairs(Run(AnyShareAction.TS_StartHotspot, 0, null))["device_model"]);

            // Input "ap" gives network type "AP", and "wifi" gives "LAN".
            var ap = Pairs(Run(AnyShareAction.TS_ScanDevices, 0, null, "ap"));
            Assert.Equal("AP", ap["network_type"]);
            Assert.Equal("1", ap["device_count"]);
            Assert.Equal("LAN", Pairs(Run(AnyShareAction.TS_ScanDevices, 0, null, "wifi"))["network_type"]);

            Assert.Equal("Pixel 8", Pairs(Run(AnyShareAction.TS_ConnectToAP, 0, null, "Pixel 8"))["device_model"]);

            // A nonzero error code gives a result starting with "failed", and the result object
            // becomes the error message; code 0 with a null result gives "no errors".
            var failed = Pairs(Run(AnyShareAction.TS_ConnectChannel, 5, "refused"));
            Assert.StartsWith("failed", failed["result"]);
            Assert.Equal("refused", failed["error_message"]);
            Assert.Equal("no errors", Pairs(Run(AnyShareAction.TS_ConnectChannel, 0, null))["error_message"]);

            // TS_ListenChannel records no pairs at all.
            Assert.Empty(Run(AnyShareAction.TS_ListenChannel, 0, null));
        }

        [Fact]
        public void FileResultGivesSizeRawAndGrouped()
        {
            // 1048576 is exactly 1M, so the group's lower bound is inclusive: ">=1M, <2M".
            var pairs = Run(AnyShareAction.TS_SendResult, 0, null, "phone_to_pc_windows", 1048576);
            Assert.Equal(new[] { "result", "peer_device", "filesize", "filesize_g" }, Keys(pairs));
            var p = Pairs(pairs);
            Assert.StartsWith("success", p["result"]);
            Assert.Equal("phone_to_pc_windows", p["peer_device"]);
            Assert.Equal("1048576", p["filesize"]);
            Assert.Equal(">=1M, <2M", p["filesize_g"]);
        }

        [Fact]
        public void BatchResultGroupsTheCounts()
        {
            // With result 97 and a total of 100, the total group is ">90, <=100", and the failed
            // and cancelled counts both fall in "[1,50]".
            var pairs = Run(AnyShareAction.TS_SendActionResult, 0, 97, "pc_to_pad_android", 100);
            Assert.Equal(new[] { "result", "peer_device", "total_cnt_g", "failed_cnt_g", "cancel_cnt_g" }, Keys(pairs));
            var p = Pairs(pairs);
            Assert.StartsWith("success", p["result"]);
            Assert.Equal("pc_to_pad_android", p["peer_device"]);
            Assert.Equal(">90, <=100", p["total_cnt_g"]);
            Assert.Equal("[1,50]", p["failed_cnt_g"]);
            Assert.Equal("[1,50]", p["cancel_cnt_g"]);

            // With result 1000 and a total of 2500, the groups go past their top ranges: ">2K" and
            // ">500".
            var large = Pairs(Run(AnyShareAction.TS_ReceivedActionResult, 0, 1000, "phone_to_pc_windows", 2500));
            Assert.Equal(">2K", large["total_cnt_g"]);
            Assert.Equal(">500", large["failed_cnt_g"]);
        }

        [Fact]
        public void ErrorGivesTypeAndMessage()
        {
            var received = Run(AnyShareAction.TS_ReceivedError, 3, "Remote offline abnormal", "pad_to_phone_iOS");
            Assert.Equal(new[] { "peer_device", "error_type", "error_message" }, Keys(received));
            // Checked by position: error_type is second and error_message third, and the message
            // keeps the original text.
            Assert.Equal("remote_offline_abnormal", received[1].Value);
            Assert.Equal("Remote offline abnormal", received[2].Value);

            var sent = Pairs(Run(AnyShareAction.TS_SendError, 0, null, "pc_to_phone_android"));
            Assert.Equal("unknown_error_type", sent["error_type"]);
            Assert.Equal("no errors", sent["error_message"]);
        }

        /// <summary>
        /// Yields all 27 pairings of local device, remote device and system, each expected back
        /// unchanged. An unlisted system such as linux is expected to give "peer_device_null".
        /// </summary>
        public static IEnumerable<object[]> PeerDevices()
        {
            foreach (var local in new[] { "phone", "pad", "pc" })
                foreach (var remote in new[] { "phone", "pad", "pc" })
                    foreach (var system in new[] { "android", "iOS", "windows" })
                        yield return new object[] { local + "_to_" + remote + "_" + system, local + "_to_" + remote + "_" + system };
            yield return new object[] { "pc_to_pc_linux", "peer_device_null" };
        }

        [Theory]
        [MemberData(nameof(PeerDevices))]
        public void PeerDeviceNamesLocalRemoteAndSystem(string input, string expected)
        {
            // Error code 1 makes each case a failed send, so the peer device comes from the error
            // path.
            Assert.Equal(expected, Pairs(Run(AnyShareAction.TS_SendError, 1, "Network error", input))["peer_device"]);
        }

        [Theory]
        [InlineData("Not enough space on disk", "not_enough_space")]
        [InlineData("Network error", "network_error")]
        [InlineData("File not found", "file_not_found")]
        [InlineData("Cannot create file", "cannot_create_file")]
        [InlineData("Local offline normal", "local_offline_normal")]
        [InlineData("Local offline abnormal", "local_offline_abnormal")]
        [InlineData("PeerDisconnected", "local_offline_abnormal")]
        [InlineData("Remote offline normal", "remote_offline_normal")]
        [InlineData("Remote offline abnormal", "remote_offline_abnormal")]
        [InlineData("Not support collection", "not_support_collection")]
        [InlineData("Not support filetype", "not_support_filetype")]
        [InlineData("Timed out", "unknown_error_type")]
        public void ErrorTypeFollowsTheErrorText(string error, string expected)
        {
            Assert.Equal(expected, Pairs(Run(AnyShareAction.TS_SendError, 1, error, "pc_to_phone_android"))["error_type"]);
        }
    }
}
