/*
 * Finds the digital setpoint parameter and copies onto it the unit, range, precision and stepping
 * of the setpoint reference that matches the inverter's control mode. The mode parameter's
 * RealValue is truncated to int and cast to ControlMode. FREQUE, PIREG, SPEED and TORQUE map to
 * the FrqSet, RegSet, SpdSet and TrqSet references. Any other mode finds no source, and nothing
 * changes.
 */
using ZalroRio;

namespace ZenvoRia
{
    public class DigitalSetpoint
    {
        /// <summary>
        /// Returns early without changes when no DigitalSetpoint parameter exists, when there is no
        /// mode parameter, or when the mode has no matching reference. Because Exists passed, ds
        /// here is the dedicated DigitalSetpoint node.
        /// </summary>
        public static void PrepDigitalSetpoint(TORLERIOSinus inverter)
        {
            if (!Exists(inverter))
                return;

            var ds = GetDigitalSetpoint(inverter);
            var mode = inverter.GetParameter(ParameterFunction.Mode);
            if (mode == null)
                return;
            ParameterNode source = null;
            // The (int) cast truncates, so a RealValue of 2.7 is treated as 2.
            switch ((ControlMode)(int)mode.RealValue)
            {
                case ControlMode.FREQUE:
                    {
                        source = inverter.GetParameter<ParameterRef>(ParameterFunction.FrqSet);
                        break;
                    }
                case ControlMode.PIREG:
                    {
                        source = inverter.GetParameter<ParameterRef>(ParameterFunction.RegSet);
                        break;
                    }
                case ControlMode.SPEED:
                    {
                        source = inverter.GetParameter<ParameterRef>(ParameterFunction.SpdSet);
                        break;
                    }
                case ControlMode.TORQUE:
                    {
                        source = inverter.GetParameter<ParameterRef>(ParameterFunction.TrqSet);
                        break;
                    }
            }

            if (source == null)
                return;

            // Copies only the display and range settings. The setpoint's own value is not touched.
            ds.Unit = source.Unit;
            ds.Min = source.Min;
            ds.Max = source.Max;
            ds.Digits = source.Digits;
            ds.ModbusDecimals = source.ModbusDecimals;
            ds.Step = source.Step;
            ds.StepFast = source.StepFast;
        }

        /// <summary>
        /// Returns the DigitalSetpoint parameter when it exists. Otherwise it falls back to the
        /// mode's setpoint reference itself, so callers may get the source node rather than a
        /// dedicated one. It returns null when there is no mode parameter or the mode matches no
        /// case.
        /// </summary>
        public static ParameterNode GetDigitalSetpoint(TORLERIOSinus inverter)
        {
            var ds = inverter.GetParameter(ParameterFunction.DigitalSetpoint);
            if (ds != null)
                return ds;
            var mode = inverter.GetParameter(ParameterFunction.Mode);
            if (mode == null)
                return null;

            ControlMode controlMode = (ControlMode)(int)mode.RealValue;
            ParameterNode source = null;
            switch (controlMode)
            {
                case ControlMode.FREQUE:
                    {
                        source = inverter.GetParameter<ParameterRef>(ParameterFunction.FrqSet);
                        break;
                    }
                case ControlMode.PIREG:
                    {
                        source = inverter.GetParameter<ParameterRef>(ParameterFunction.RegSet);
                        break;
                    }
                case ControlMode.SPEED:
                    {
                        source = inverter.GetParameter<ParameterRef>(ParameterFunction.SpdSet);
                        break;
                    }
                case ControlMode.TORQUE:
                    {
                        source = inverter.GetParameter<ParameterRef>(ParameterFunction.TrqSet);
                        break;
                    }
            }
            return source;
        }

        /// <summary>
        /// Uses the same lookup as the first step of GetDigitalSetpoint, without the fallback to
        /// the mode's reference.
        /// </summary>
        public static bool Exists(TORLERIOSinus inverter)
        {
            return inverter.GetParameter(ParameterFunction.DigitalSetpoint) != null;
        }
    }
}
