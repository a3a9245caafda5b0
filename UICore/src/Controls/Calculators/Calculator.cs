/*
 * Eco-driving calculator state. Vehicle weight and power, with their ranges, come from the
 * configuration model. Drive type, driving mode and transmission are chosen from fixed option
 * lists whose values 0 to 2 match the switch cases in Calculate. Every setter of these five inputs
 * calls Calculate, even when SetProperty sees no change. Calculate runs only while IsExpanded is
 * true, and it then writes three scaled results into PropertyVault under the acceleration,
 * cornering and braking ids taken from the model. Setting IsExpanded does not itself recalculate,
 * so values are written on the next input change.
 */
using System;
using System.Collections.Generic;
using Configuration.Generator.Shared.XmlModels.Calculators.EcoDrivingCalculator;
using UI.Core.Factory;
using UI.Core.Factory.Controls;
using WPF.Base;

namespace UI.Core.Controls.Calculators
{
    public class Calculator : Model
    {
        /// <summary>
        /// Property ids read once from the model; Calculate writes its three results to these.
        /// </summary>
        private readonly int _accelerationId;
        private readonly int _brakingId;
        private readonly int _corneringId;
        private int _driveType;
        private int _drivingMode;
        private bool _isExpanded;
        private int _transmissionType;
        private int _vehiclePower;
        private int _vehicleWeight;

        public Calculator(CalculatorModel model)
        {
            this._accelerationId = model.AccelerationId;
            this._brakingId = model.BrakingId;
            this._corneringId = model.CorneringId;
            // These assignments go through the setters and call Calculate, but IsExpanded is still
            // false here, so nothing is written to PropertyVault during construction.
            this.VehicleWeight = model.EcoDrivingParameters.WeightParameter.Weight;
            this.MinWeight = model.EcoDrivingParameters.WeightParameter.MinWeight;
            this.MaxWeight = model.EcoDrivingParameters.WeightParameter.MaxWeight;
            this.WeightIncrement = model.EcoDrivingParameters.WeightParameter.WeightIncrement;
            this.VehiclePower = model.EcoDrivingParameters.PowerParameter.Power;
            this.MinPower = model.EcoDrivingParameters.PowerParameter.MinPower;
            this.MaxPower = model.EcoDrivingParameters.PowerParameter.MaxPower;
            this.PowerIncrement = model.EcoDrivingParameters.PowerParameter.PowerIncrement;
            this.DriveTypes = new List<LabelControl>
            {
                LabelControl.Create("FWD", 0),
                LabelControl.Create("RWD", 1),
                LabelControl.Create("AWD", 2),
            };
            this.DrivingModes = new List<LabelControl>
            {
                LabelControl.Create("Sensitive", 0),
                LabelControl.Create("Normal", 1),
                LabelControl.Create("InsensitiveClutch", 2),
            };
            this.TransmissionTypes = new List<LabelControl>
            {
                LabelControl.Create("Manual", 0),
                LabelControl.Create("Automatic", 1),
                LabelControl.Create("DualClutch", 2),
            };
        }

        public List<LabelControl> DriveTypes { get; set; }
        public List<LabelControl> DrivingModes { get; set; }
        public List<LabelControl> TransmissionTypes { get; set; }

        /// <summary>
        /// The min, max and increment values are copied from the model; Calculate does not use
        /// them, and the weight and power setters do not check against them.
        /// </summary>
        public int MinWeight { get; set; }

        public int MaxWeight { get; set; }

        public int WeightIncrement { get; set; }

        public int MinPower { get; set; }

        public int MaxPower { get; set; }

        public int PowerIncrement { get; set; }

        public int TransmissionType
        {
            get => _transmissionType;
            set
            {
                SetProperty(ref _transmissionType, value);
                Calculate();
            }
        }

        public int DrivingMode
        {
            get => _drivingMode;
            set
            {
                SetProperty(ref _drivingMode, value);
                Calculate();
            }
        }

        public int DriveType
        {
            get => _driveType;
            set
            {
                SetProperty(ref _driveType, value);
                Calculate();
            }
        }

        public int VehiclePower
        {
            get => _vehiclePower;
            set
            {
                SetProperty(ref _vehiclePower, value);
                Calculate();
            }
        }

        public int VehicleWeight
        {
            get => _vehicleWeight;
            set
            {
                SetProperty(ref _vehicleWeight, value);
                Calculate();
            }
        }

        public bool IsExpanded { get => _isExpanded; set => SetProperty(ref _isExpanded, value); }

        /// <summary>
        /// Reads all five inputs at call time, so the result reflects the latest values whichever
        /// one changed.
        /// </summary>
        private void Calculate()
        {
            // Results are computed only for an expanded calculator; while it is collapsed, input
            // changes just store the value.
            if (!IsExpanded)
            {
                return;
            }

            double driveTypeRatio, transmissionTypeRatio, weightTTratio;

            // Options 0, 1 and 2 map to factors 1, 0.9 and 0.85; any other value gives 0.
            switch (DriveType)
            {
                case 0:
                    driveTypeRatio = 1;
                    break;
                case 1:
                    driveTypeRatio = 0.9;
                    break;
                case 2:
                    driveTypeRatio = 0.85;
                    break;
                default:
                    driveTypeRatio = 0;
                    break;
            }

            switch (TransmissionType)
            {
                case 0:
                    transmissionTypeRatio = 1;
                    break;
                case 1:
                    transmissionTypeRatio = 1.1;
                    break;
                case 2:
                    transmissionTypeRatio = 0.925;
                    break;
                default:
                    transmissionTypeRatio = 0;
                    break;
            }

            // Example: weight 1500, power 100, front-wheel (factor 1), manual (factor 1) gives
            // 1500 × 2.2046 / 134.1 × 0.9 ≈ 22.19.
            weightTTratio = VehicleWeight * 2.2046 / (VehiclePower * 1.341) * driveTypeRatio * transmissionTypeRatio * 0.9;

            var tt = Math.Pow(weightTTratio, 0.75);

            // Continuing: 22.19 to the power 0.75 ≈ 10.23, and 500 / (18 × 10.23) ≈ 2.7166,
            // rounded to 2.72. Times 0.8 is 2.176, which rounds to one decimal as 2.2.
            var calculatedValue = Math.Round(Math.Round(500 / (18 * tt), 2) * 0.8, 1);

            // Mode multipliers scale the shared value; with 2.2, Normal mode writes acceleration
            // 2.42, cornering 3.08 and braking 2.64. A driving mode outside 0 to 2 writes nothing.
            switch (DrivingMode)
            {
                case 0: //Sensitive
                    PropertyVault.Default.UpdateProperty(_accelerationId, 0.9 * calculatedValue);
                    PropertyVault.Default.UpdateProperty(_corneringId, 1.2 * calculatedValue);
                    PropertyVault.Default.UpdateProperty(_brakingId, 1.0 * calculatedValue);
                    break;
                case 1: //Normal
                    PropertyVault.Default.UpdateProperty(_accelerationId, 1.1 * calculatedValue);
                    PropertyVault.Default.UpdateProperty(_corneringId, 1.4 * calculatedValue);
                    PropertyVault.Default.UpdateProperty(_brakingId, 1.2 * calculatedValue);
                    break;
                case 2: //Insensitive clutch
                    PropertyVault.Default.UpdateProperty(_accelerationId, 1.3 * calculatedValue);
                    PropertyVault.Default.UpdateProperty(_corneringId, 1.8 * calculatedValue);
                    PropertyVault.Default.UpdateProperty(_brakingId, 1.4 * calculatedValue);
                    break;
            }
        }
    }
}
