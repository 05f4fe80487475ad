/*
 * Declares enumerations whose members are fixed, named buckets, with no methods or conversions of
 * their own. Each type takes the default int underlying type, so its first member is 0 and each
 * later member is one higher in declaration order. Inserting, removing or reordering members
 * changes the numbers of every member after that point. Enum.ToString returns a member's
 * identifier, so renaming a member changes any text produced that way.
 */
namespace StringEnum {
    /// <summary>
    /// The eleven members run from b1_50 = 0 to gt500 = 10, and the list matches failed_cnt_g
    /// member for member.
    /// </summary>
    public enum cancel_cnt_g {
        b1_50,
        b50_60,
        b60_70,
        b70_80,
        b80_90,
        b90_100,
        b100_150,
        b150_200,
        b200_300,
        b300_500,
        gt500
    }

    /// <summary>
    /// Has fourteen members, from lt1 = 0 to gt50 = 13.
    /// </summary>
    public enum connect_ratio {
        lt1,
        b1_2,
        b2_3,
        b3_4,
        b4_5,
        b5_7,
        b7_10,
        b10_15,
        b15_20,
        b20_25,
        b25_30,
        b30_40,
        b40_50,
        gt50
    }

    /// <summary>
    /// Has thirteen members, from lt0dot1 = 0 to gt10 = 12.
    /// </summary>
    public enum connect_time {
        lt0dot1,
        b0dot1_3,
        b0dot3_5,
        b0dot5_7,
        b0dot7_1,
        b1_1dot5,
        b1dot5_2,
        b2_2dot5,
        b2dot5_3,
        b3_5,
        b5_7,
        b7_10,
        gt10
    }

    /// <summary>
    /// Has seven members, and default(device) is phone_android because it is 0.
    /// </summary>
    public enum device {
        phone_android,
        phone_iOS,
        phone_windows,
        pad_android,
        pad_iOS,
        pad_windows,
        pc_windows
    }

    public enum device_type {
        android,
        iOS,
        WindowsPhone,
        WindowsPc
    }

    /// <summary>
    /// Has eight members, from eq0 = 0 to gt13 = 7.
    /// </summary>
    public enum duration_g {
        eq0,
        eq1,
        eq2,
        eq3,
        eq4,
        b5_10,
        b10_13,
        gt13
    }

    /// <summary>
    /// unknown_error_type is last at 10, so adding members before it moves its value.
    /// </summary>
    public enum error_type {
        network_error,
        not_enough_space,
        file_not_found,
        cannot_create_file,
        local_offline_normal,
        local_offline_abnormal,
        remote_offline_normal,
        remote_offline_abnormal,
        not_support_collection,
        not_support_filetype,
        unknown_error_type
    }

    /// <summary>
    /// Has the same member list as cancel_cnt_g, but the two are distinct types, so converting
    /// between them needs an explicit cast.
    /// </summary>
    public enum failed_cnt_g {
        b1_50,
        b50_60,
        b60_70,
        b70_80,
        b80_90,
        b90_100,
        b100_150,
        b150_200,
        b200_300,
        b300_500,
        gt500
    }

    /// <summary>
    /// Has eighteen members, from eq1 = 0 to gt10k = 17.
    /// </summary>
    public enum file_count_g {
        eq1,
        eq2,
        eq3,
        b3_5,
        b5_10,
        b10_20,
        b20_30,
        b30_50,
        b50_100,
        b100_200,
        b200_300,
        b300_500,
        b500_1k,
        b1_2k,
        b2_3k,
        b3_5k,
        b5_10k,
        gt10k
    }

    /// <summary>
    /// Has twenty-two members, from b10_50k = 0 to gt10g = 21.
    /// </summary>
    public enum filesize_g {
        b10_50k,
        b50_100k,
        b100_300k,
        b300_500k,
        b500_1m,
        b1_2m,
        b2_3m,
        b3_5m,
        b5_10m,
        b10_15m,
        b15_20m,
        b20_30m,
        b30_50m,
        b50_100m,
        b100_300m,
        b300_500m,
        b500_1g,
        b1_2g,
        b2_3g,
        b3_5g,
        b5_10g,
        gt10g
    }

    public enum network_type {
        AP,
        LAN,
        WIDI
    }

    /// <summary>
    /// The order is not uniform across groups, for example phone_to_pc_iOS comes before
    /// phone_to_pc_android, so a member's number cannot be worked out from a pattern;
    /// peer_device_null is last at 27.
    /// </summary>
    public enum peer_device {
        phone_to_phone_android,
        phone_to_phone_iOS,
        phone_to_phone_windows,
        phone_to_pad_android,
        phone_to_pad_iOS,
        phone_to_pad_windows,
        phone_to_pc_iOS,
        phone_to_pc_android,
        phone_to_pc_windows,
        pad_to_phone_android,
        pad_to_phone_iOS,
        pad_to_phone_windows,
        pad_to_pad_android,
        pad_to_pad_iOS,
        pad_to_pad_windows,
        pad_to_pc_android,
        pad_to_pc_iOS,
        pad_to_pc_windows,
        pc_to_phone_android,
        pc_to_phone_iOS,
        pc_to_phone_windows,
        pc_to_pad_android,
        pc_to_pad_iOS,
        pc_to_pad_windows,
        pc_to_pc_android,
        pc_to_pc_iOS,
        pc_to_pc_windows,
        peer_device_null
    }

    /// <summary>
    /// Has sixteen members, from lt1 = 0 to gt90 = 15.
    /// </summary>
    public enum read_ratio {
        lt1,
        b1_3,
        b3_5,
        b5_7,
        b7_10,
        b10_12,
        b12_15,
        b15_20,
        b20_30,
        b30_40,
        b40_50,
        b50_60,
        b60_70,
        b70_80,
        b80_90,
        gt90
    }

    /// <summary>
    /// success is 0, so an unassigned field of this type reads as success.
    /// </summary>
    public enum result {
        success,
        failed,
        canceled
    }

    /// <summary>
    /// Has nineteen members, from lt1K = 0 to gt10M = 18.
    /// </summary>
    public enum speed_g {
        lt1K,
        b1_10K,
        b10_50K,
        b50_100K,
        b100_300K,
        b300_500K,
        b500_1M,
        b1_1dot5M,
        b1dot5_2M,
        b2_2dot5M,
        b2dot5_3M,
        b3_4M,
        b4_5M,
        b5_6M,
        b6_7M,
        b7_8M,
        b8_9M,
        b9_10M,
        gt10M
    }

    /// <summary>
    /// Shares its first ten members with cancel_cnt_g, but here b300_500 is followed by b500_1k,
    /// b1_2k and gt2k, so gt2k = 12.
    /// </summary>
    public enum total_cnt_g {
        b1_50,
        b50_60,
        b60_70,
        b70_80,
        b80_90,
        b90_100,
        b100_150,
        b150_200,
        b200_300,
        b300_500,
        b500_1k,
        b1_2k,
        gt2k
    }

    /// <summary>
    /// Has six members, from lt1 = 0 to gt10 = 5.
    /// </summary>
    public enum ui_ratio {
        lt1,
        b1_3,
        b3_5,
        b5_7,
        b7_10,
        gt10
    }

    /// <summary>
    /// Has twelve members, from lt1 = 0 to gt50 = 11.
    /// </summary>
    public enum write_ratio {
        lt1,
        b1_3,
        b3_5,
        b5_7,
        b7_10,
        b10_12,
        b12_15,
        b15_20,
        b20_30,
        b30_40,
        b40_50,
        gt50
    }
}
