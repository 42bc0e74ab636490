/*
 * Turns measured three-phase voltages, currents and phase angles into a list of scaled, coloured
 * vectors for a phasor diagram. The NetworkSettingsModel constructor copies the readings and takes
 * the sign of the A-B and A-C angles from the measured UaUb and UaUc angles. GetModel then
 * normalises the lengths and picks the first non-zero voltage among A, B and C as the zero-angle
 * reference. It places the other voltages by the law of cosines in GetAngle, and draws each
 * current at its voltage's angle minus that phase's angle.
 */
using DLMSClient.Net.MeterVariants;
using Meter_Config.Managers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Meter_Config.ViewModel
{
    public class ChartInputData
    {
        #region Colors

        private static readonly string _voltageCColor = "#E63A20";
        private static readonly string _amperageCColor = "#D52626";

        private static readonly string _amperageBColor = "#0DC113";
        private static readonly string _voltageBColor = "#39AC3D";

        private static readonly string _voltageAColor = "#FFCC33";
        private static readonly string _amperageAColor = "#f0de16";


        /// <summary>
        /// Currents are scaled by 0.6 after normalising, so the longest current vector is 0.6 long
        /// against a longest voltage vector of 1.
        /// </summary>
        private static readonly double _amperageMultiplier = 0.6;

        #endregion Colors
        /// <summary>
        /// Either 1 or -1. It multiplies the unsigned angle from GetAngle, which only spans 0 to
        /// 180 degrees, so phase B or C can sit on either side of A. Only the NetworkSettingsModel
        /// constructor sets -1.
        /// </summary>
        public int ABAngleDirection { get; set; } = 1;
        public int ACAngleDirection { get; set; } = 1;

        public double? AmperageA { get; set; }
        public double? AmperageB { get; set; }
        public double? AmperageC { get; set; }

        public double? VoltageA { get; set; }
        public double? VoltageB { get; set; }
        public double? VoltageC { get; set; }

        /// <summary>
        /// Line-to-line voltages, used as the third side of the triangle in GetAngle.
        /// </summary>
        public double? InphaseVoltageAB { get; set; }
        public double? InphaseVoltageBC { get; set; }
        public double? InphaseVoltageAC { get; set; }

        /// <summary>
        /// Angle between each phase voltage and its current, in the same degrees as the voltage
        /// angles it is subtracted from to place the current vector.
        /// </summary>
        public double? PhaseAngleA { get; set; }
        public double? PhaseAngleB { get; set; }
        public double? PhaseAngleC { get; set; }

        public ChartInputData() { }

        public ChartInputData(NetworkSettingsModel networkModel)
        {
            AmperageA = networkModel.Amperage.PhaseA;
            AmperageB = networkModel.Amperage.PhaseB;
            AmperageC = networkModel.Amperage.PhaseC;

            VoltageA = networkModel.Voltage.PhaseA;
            VoltageB = networkModel.Voltage.PhaseB;
            VoltageC = networkModel.Voltage.PhaseC;


            // The InphaseVoltage PhaseA, PhaseB and PhaseC slots are read as the AB, BC and AC
            // line voltages.
            InphaseVoltageAB = networkModel.InphaseVoltage.PhaseA;
            InphaseVoltageBC = networkModel.InphaseVoltage.PhaseB;
            InphaseVoltageAC = networkModel.InphaseVoltage.PhaseC;

            PhaseAngleA = networkModel.InphaseAngles.PhaseA;
            PhaseAngleB = networkModel.InphaseAngles.PhaseB;
            PhaseAngleC = networkModel.InphaseAngles.PhaseC;

            // Only a present, negative measured angle flips the direction; a missing or
            // non-negative one keeps the default 1.
            if (networkModel.UaUbAngle.Value.HasValue && networkModel.UaUbAngle.Value.Value < 0)
                this.ABAngleDirection = -1;
            if(networkModel.UaUcAngle.Value.HasValue && networkModel.UaUcAngle.Value.Value < 0)
                this.ACAngleDirection = -1;   
            
                
        }

        public List<Vector> GetModel(SoftwareVersion version)
        {
            var result = new List<Vector>();
            var voltageResult = new List<Vector>();

            // Without voltage A, current A and angle A, no diagram is built and an empty list is
            // returned.
            if (VoltageA == null || AmperageA.HasValue == false || PhaseAngleA.HasValue == false)
                return new List<Vector>();

            var voltages = new double[] { VoltageA ?? 0, VoltageB ?? 0, VoltageC ?? 0 };

            // Normalises to the largest voltage: with 230, 220 and 0 V, A becomes 1, B about 0.957
            // and C 0.
            var voltageMax = voltages.Max();
            var voltageA = VoltageA.Value / voltageMax;
            var voltageB = (VoltageB ?? 0) / voltageMax;
            var voltageC = (VoltageC ?? 0) / voltageMax;

            var amperages = new double[] { AmperageA ?? 0, AmperageB ?? 0, AmperageC ?? 0 };
            var amperageMax = amperages.Max();
            // All-zero currents would divide by zero, so the divisor becomes 1 and every current
            // vector gets length 0.
            if (amperageMax == 0)
                amperageMax = 1;
            var amperageA = (AmperageA ?? 0) / amperageMax;
            var amperageB = (AmperageB ?? 0) / amperageMax;
            var amperageC = (AmperageC ?? 0) / amperageMax;

            // VAngle = 0 = UaAngle

            if (VoltageA != 0)
            {
                // Phase A is the reference at angle 0, and its current sits at minus its phase
                // angle.
                voltageResult.Add(new Vector(voltageA, 0, _voltageAColor));
                result.Add(new Vector(_amperageMultiplier * amperageA, -PhaseAngleA.Value, _amperageAColor));

                if (VoltageB != null && InphaseVoltageAB != null)
                {
                    // Signed by ABAngleDirection, whereas the B-C case further down uses the
                    // unsigned angle.
                    var value = GetAngle(VoltageA.Value, VoltageB.Value, InphaseVoltageAB.Value) * ABAngleDirection;
                    if (!double.IsNaN(value)) // может быть NaN, если введены конфликтующие значения, тогда векторную диаграмму не отображаем
                    {
                        voltageResult.Add(new Vector(voltageB, value, _voltageBColor));
                        result.Add(new Vector(_amperageMultiplier * amperageB, value - PhaseAngleB.Value, _amperageBColor));
                    }
                }

                if (VoltageC != null && InphaseVoltageAC != null)
                {
                    var value = ACAngleDirection * GetAngle(VoltageA.Value, VoltageC.Value, InphaseVoltageAC.Value);
                    if (!double.IsNaN(value))// может быть NaN, если введены конфликтующие значения, тогда векторную диаграмму не отображаем
                    {
                        voltageResult.Add(new Vector(voltageC, value, _voltageCColor));
                        result.Add(new Vector(_amperageMultiplier * amperageC, value - PhaseAngleC.Value, _amperageCColor));
                    }

                }
            }
            else

          if (VoltageB != null && VoltageB != 0)
            {
                // When voltage A is zero, phase B becomes the reference at angle 0 and C is placed
                // from the B-C line voltage.
                voltageResult.Add(new Vector(voltageB, 0, _voltageBColor));
                result.Add(new Vector(_amperageMultiplier * amperageB, -PhaseAngleB.Value, _amperageBColor));

                if (VoltageC != null && InphaseVoltageBC != null)
                {
                    var value = GetAngle(VoltageB.Value, VoltageC.Value, InphaseVoltageBC.Value);
                    if (!double.IsNaN(value))// может быть NaN, если введены конфликтующие значения, тогда векторную диаграмму не отображаем
                    {
                        voltageResult.Add(new Vector(voltageC, value, _voltageCColor));
                        result.Add(new Vector(_amperageMultiplier * amperageC, value - PhaseAngleC.Value, _amperageCColor));
                    }
                }
            }
            else if (VoltageC != null && VoltageC != 0)
            {
                // With A and B both zero, only phase C is drawn, at angle 0.
                voltageResult.Add(new Vector(voltageC, 0, _voltageCColor));
                result.Add(new Vector(_amperageMultiplier * amperageC, -PhaseAngleC.Value, _amperageCColor));
            }

            // Voltage vectors are appended after all current vectors, so the returned list holds
            // the currents first.
            result.AddRange(voltageResult);


            return result;
        }

        /// <summary>
        /// Law of cosines: for phase voltages 1 and 1 and line voltage 1.732, (1 + 1 - 3) / 2 =
        /// -0.5, and Acos gives 120 degrees. When the ratio falls outside -1 to 1, as with a line
        /// voltage longer than both phase voltages together, Math.Acos returns NaN, which the
        /// callers check.
        /// </summary>
        private double GetAngle(double firstPhase, double secondPhase, double inphase)
        {
            return RadianToDegree(Math.Acos((firstPhase * firstPhase + secondPhase * secondPhase - inphase * inphase) / (2 * firstPhase * secondPhase)));
        }

        private double RadianToDegree(double angle)
        {
            return angle * (180.0 / Math.PI);
        }
    }
}
