/*
 * Defines four load type values, numbered 0 to 3, rotary or linear.
 */
namespace MotionDatabaseTools
{
    /// <summary>
    /// LoadTypeEnum's enumeration
    /// </summary>
    public enum LoadTypeEnum
    {
		DIRECT_ROTARY = 0,
		DIRECT_LINEAR = 1,
		ROTARY_TRANSMISSION = 2,
		LINEAR_ACTUATOR = 3
    }
}
