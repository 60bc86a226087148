/*
 * Enumerations for commands, control modes, flash stages, monitor state, parameter number formats
 * and flash job choices. In ParameterNode, NumberFormat picks signed or unsigned default limits
 * and the ASCII grouping of parameters.
 */
namespace ZenvoRia
{
    public enum Commands
    {
        DigitalSetpoint = 257,
        EraseElogg = 2048
    }
    public enum ControlMode
    {
        FREQUE = 0,
        PIREG = 1,
        TORQUE = 2,
        SPEED = 3
    }
    public enum G3FlashState
    {
        FLASHSTATE_PREPARING = 0,
        FLASHSTATE_COP = 1,
        FLASHSTATE_DSP = 2,
        FLASHSTATE_GUI = 3
    }
    public enum MonitorStatus
    {
        STOPPED = 0,
        STARTED = 1,
        PAUSED = 2
    }
    public enum NumberFormat
    {
        DECIMAL,
        HEX,
        BIN,
        HEX8,
        BIN8,
        TIME,
        ASCII
    }
    public enum SmartFlashJobs
    {
        ONLY_COP = 0,
        ONLY_DSP = 1,
        BOTH_COP_AND_DSP = 2
    }
}
