/*
 * Enumerates the alarm kinds with fixed int codes, each carrying a Chinese Display label for
 * presentation.
 */
using System.ComponentModel.DataAnnotations;

namespace SymeBex.DomainModel
{
    /// <summary>
    /// Codes 0 through 17 run without gaps and OTHER sits apart at 100; because each value is
    /// explicit, reordering members keeps the numbers, but changing one changes what any stored or
    /// received code maps to.
    /// </summary>
    public enum AlarmType : int
    {
        [Display(Name = "超速")]
        SPEEDING = 0,
        [Display(Name = "停车超时")]
        PARKING_TIMEOUT = 1,
        [Display(Name = "进入辖区")]
        ENTER_AREA = 2,
        [Display(Name = "离开辖区")]
        LEAVE_AREA = 3,
        [Display(Name = "拖车")]
        TOWING = 4,
        [Display(Name = "电源断开")]
        UNCHARGING = 5,
        [Display(Name = "电池低电压")]
        LOW_VOLTAGE = 6,
        [Display(Name = "碰撞")]
        COLLISION = 7,
        [Display(Name = "劫警")]
        HIJACK = 8,
        [Display(Name = "震动")]
        SHAKING = 9,
        [Display(Name = "停车")]
        PARKING = 10,
        [Display(Name = "辖区内超速")]
        SPEEDING_IN_AREA = 11,
        [Display(Name = "线路超速")]
        SPEEDING_IN_ROAD = 12,
        [Display(Name = "偏航")]
        YAWING = 13,
        [Display(Name = "非法启动")]
        ILLEGAL_START = 14,
        [Display(Name = "光感应")]
        LIGHT_SENSATION = 15,
        [Display(Name = "天线开路")]
        ANTENNA_OPEN = 16,
        [Display(Name = "天线短路")]
        ANTENNA_SHORTOUT = 17,
        [Display(Name = "未知")]
        OTHER = 100
    }
}
