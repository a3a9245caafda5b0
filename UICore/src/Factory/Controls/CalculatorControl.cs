/*
 * Wraps a Calculator built from a CalculatorModel, so the calculator can sit among the generated
 * controls. Create builds both in one step.
 */
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels.Calculators.EcoDrivingCalculator;
using UI.Core.Controls.Calculators;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Hosts the eco-driving calculator, which writes its thresholds to the property vault.
    /// </summary>
    public class CalculatorControl : ControlBase
    {
        public CalculatorControl(Calculator calculator)
        {
            Calculator = calculator;
        }

        public override ControlType ControlType => ControlType.Calculator;

        /// <summary>
        /// Set only in the constructor, so a different model needs a new control.
        /// </summary>
        public Calculator Calculator { get; }

        public static CalculatorControl Create(CalculatorModel calculatorModel)
        {
            return new CalculatorControl(new Calculator(calculatorModel));
        }
    }
}
