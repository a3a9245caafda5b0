using System;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Helpers.Types
{
    /// <summary>
    /// Builds the callbacks that rules attach to a source property with AddDependency.
    /// </summary>
    public interface IRuleDependencyCreator
    {
        Action<object> CreateFromLessThan(DynamicPropertyBase thanProperty);

        Action<object> CreateFromMoreThan(DynamicPropertyBase thanProperty);

        Action<object> CreateFromSum(string ruleSum, RuleDependence dependence, DynamicPropertyBase ruleProperty);

        Action<object> CreateFromValue(string ruleValue, RuleDependence dependence, DynamicPropertyBase ruleProperty);
    }
}
