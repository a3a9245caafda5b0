/*
 * Console example that loads the control configuration from Controls.xml next to the executable,
 * registers the services that the control generators resolve through ResourceLocator, then prints
 * the generated controls as an indented tree. Main returns 1 after writing the error when the
 * configuration cannot be provided, and 0 after printing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Configuration.Generator;
using UI.Core;
using UI.Core.Controls.Dependencies;
using UI.Core.Factory.Controls;
using UI.Core.Localization;
using UI.Core.Services;

namespace Controls
{
    /// <summary>
    /// Loads Controls.xml, generates its controls and prints each one's kind, text and value.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            var provider = new ConfigurationProvider(Path.Combine(AppContext.BaseDirectory, "Controls.xml"));
            var configuration = provider.Provide();
            if (configuration.IsFailure)
            {
                Console.Error.WriteLine(configuration.Error);
                return 1;
            }

            // Generators reads these services when it is first used.
            ResourceLocator.Register<IConfigurationProvider>(provider);
            ResourceLocator.Register<IVisibilityDependence>(new VisibilityDependence());
            ResourceLocator.Register<IProcessService>(new ShellProcessService());

            Print(Generators.GenerateControls(configuration.Value.UiControls), string.Empty);
            return 0;
        }

        private static void Print(IEnumerable<ControlBase> controls, string indent)
        {
            foreach (var control in controls)
            {
                // Uses the control's own localized text if it has one, otherwise its label's text;
                // a null result leaves the quotes empty, as interpolation prints null as nothing.
                var text = (control as ILocalizable)?.Text ?? (control as LabeledControlBase)?.LabelControl?.Text;
                Console.WriteLine($"{indent}{control.ControlType} \"{text}\" = {control.Property?.GetValue()} ({control.Visibility})");

                // Only group boxes and CAN configuration controls are descended into, each level
                // adding two spaces of indent; every other control prints as a single line.
                switch (control)
                {
                    case GroupBoxControl groupBox:
                        Print(groupBox.Controls, indent + "  ");
                        break;
                    case CanConfigurationControl canConfiguration:
                        Print(canConfiguration.Controls, indent + "  ");
                        break;
                }
            }
        }

        /// <summary>
        /// Opens links with the shell, as a button or a group box's help link asks.
        /// </summary>
        private sealed class ShellProcessService : IProcessService
        {
            public void OpenLocation(string location)
            {
                // UseShellExecute lets the shell choose the handler for a URL or file path;
                // without it, .NET would try to start the location as an executable.
                Process.Start(new ProcessStartInfo(location) { UseShellExecute = true });
            }
        }
    }
}
